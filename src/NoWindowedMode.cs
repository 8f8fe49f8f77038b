/*
 * A modal notice for the "NoWindowedMode" state. It centres a window sized by the
 * GenericContinue_Window style, prints the localized resolution message, and pops the state when
 * its continue button is pressed.
 */
using UnityEngine;

public class NoWindowedMode : SystemGUIModule
{
	[Localizable]
	public const string kNoWindowedModeKey = "Your current resolution does not meet the minimum requirements for windowed mode.";

	public override string[] ActiveModes
	{
		get { return new string[] { "NoWindowedMode" }; }
	}

	public override void DrawGUI()
	{
		GUISkin skin = SystemGUI.GetGUISkin();

		GUILayout.BeginArea(SystemGUI.CenteredRectFromSize(new Vector2(skin.GetStyle("GenericContinue_Window").fixedWidth, skin.GetStyle("GenericContinue_Window").fixedHeight)));
		GUILayout.BeginVertical(skin.GetStyle("GenericContinue_Window"));
		GUILayout.Space(140.0f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20.0f);
		// The label is the window width less 50; for example, a 500-wide window gives a 450-wide
		// label after the 20-pixel indent, keeping the text narrower than the frame.
		GUILayout.Label(LocalText.Get(kNoWindowedModeKey), skin.GetStyle("GenericContinue_Text"), GUILayout.Width(skin.GetStyle("GenericContinue_Window").fixedWidth - 50.0f));
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		if (GUI.Button(new Rect(435.0f, 487.0f, skin.GetStyle("GenericContinue_Button").fixedWidth, skin.GetStyle("GenericContinue_Button").fixedHeight), string.Empty, skin.GetStyle("GenericContinue_Button")))
		{
			SystemGUI.PopState();
		}
	}
}
