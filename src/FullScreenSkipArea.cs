using UnityEngine;

/// <summary>
/// This is a little collider that fits right on top of the InputPanel.
/// It middlemans to prevent direct access to InputPanel not needing
/// collider functionality sending bogus input.
/// </summary>
public class FullScreenSkipArea : MonoBehaviour
{
	/// <summary>
	/// Receives the input-up message in place of the panel, so the panel itself never gets the
	/// release and every release here starts a skip.
	/// </summary>
	void	OnInputUp()
	{
		SkipManager.TriggerSkip();
	}
}
