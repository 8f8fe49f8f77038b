using UnityEngine;

/// <summary>
/// A piece of game state kept as an asset, known to StateManager by its unique name (the asset's
/// name) and saved with the profile as text.
/// </summary>
public abstract class StateVariable : ScriptableObject
{
	public abstract string Serialize();

	public abstract void Deserialize(string s);

	/// <summary>
	/// Back to the value of a new profile.
	/// </summary>
	public abstract void Reset();

	protected void OnEnable()
	{
		StateManager.Register(this);
	}

	protected void OnDestroy()
	{
		StateManager.Unregister(this);
	}
}
