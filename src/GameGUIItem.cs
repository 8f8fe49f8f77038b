using UnityEngine;

/// <summary>
/// A part of the game's HUD: its renderer shows while the game GUI is visible.
/// </summary>
[AddComponentMenu("GUI/Game GUI Item")]
public class GameGUIItem : MonoBehaviour
{
	protected virtual void Update()
	{
		if (renderer)
		{
			renderer.enabled = GameGUIManager.Visible;
		}
	}
}
