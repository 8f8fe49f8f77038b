using UnityEngine;

/// <summary>
/// An option of the build (such as the demo), set in its asset and not changed by play.
/// </summary>
public class OptionBool : ScriptableObject
{
	[SerializeField]
	protected bool m_value;

	public bool Value
	{
		get { return m_value; }
	}
}
