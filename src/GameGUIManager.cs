/// <summary>
/// Whether the in-game HUD shows, and whether it takes input: not while a system menu is open.
/// </summary>
public static class GameGUIManager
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
}
