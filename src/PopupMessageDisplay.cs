using UnityEngine;

/// <summary>
/// Shows a popup message in a box in the middle of the screen for m_showTime seconds, one at a
/// time; a later message replaces the one shown. The scene's HUD holds the display.
/// </summary>
[AddComponentMenu("GUI/Popup Message Display")]
public class PopupMessageDisplay : MonoBehaviour
{
	public float m_showTime = 5f;

	private static PopupMessage s_message;
	private static float s_shownAt;

	/// <summary>
	/// context is not used (callers pass null).
	/// </summary>
	public static void ShowMessage(PopupMessage message, object context)
	{
		s_message = message;
		s_shownAt = Time.time;
	}

	protected void OnGUI()
	{
		if (s_message != null && Time.time - s_shownAt < m_showTime)
		{
			GUI.matrix = Screenx.AdjustedMatrix;
			GUI.Box(SystemGUI.CenteredRectFromSize(new Vector2(400f, 100f)), LocalText.Get(s_message.key));
		}
	}
}
