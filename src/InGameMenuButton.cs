using UnityEngine;

/// <summary>
/// The game scene's menu button: pressing it opens the in-game menu.
/// </summary>
[AddComponentMenu("GUI/In-Game Menu Button")]
public class InGameMenuButton : MonoBehaviour
{
	private void OnButtonPressed()
	{
		SystemGUI.StartInGameMenu();
	}
}
