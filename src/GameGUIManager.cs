using UnityEngine;

/// <summary>
/// Whether the in-game HUD shows, and whether it takes input: not while a system menu is open.
/// A game scene's HUD holds one, which shows the HUD when the scene loads; the title screen hides
/// it.
/// </summary>
[AddComponentMenu("GUI/Game GUI Manager")]
public class GameGUIManager : MonoBehaviour
{
	private static bool s_visible = true;

	public static bool Visible
	{
		get { return s_visible; }
		set { s_visible = value; }
	}

	public static bool Interactive
	{
		get { return s_visible && !SystemGUI.IsOpen; }
	}

	protected void Awake()
	{
		s_visible = true;
	}
}
