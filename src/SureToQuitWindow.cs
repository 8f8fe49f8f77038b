/*
 * Shows a yes/no quit confirmation while the "SureToQuit" state is active. The question text sits
 * in a centered window sized from the GenericYesNo_Window style, and the two buttons are placed at
 * fixed screen pixels outside that area.
 */
using UnityEngine;

public class SureToQuitWindow : SystemGUIModule
{
	[Localizable]
	public const string kQuitQueryKey = "Are you sure you want to quit?";

	public override string[] ActiveModes
	{
		get{ return new string[] {"SureToQuit"}; }
	}

	public override void DrawGUI()
	{
		GUISkin skin = SystemGUI.GetGUISkin();


		GUILayout.BeginArea(
			SystemGUI.CenteredRectFromSize(
				new Vector2(
					skin.GetStyle("GenericYesNo_Window").fixedWidth,
					skin.GetStyle("GenericYesNo_Window").fixedHeight)));

		GUILayout.BeginVertical(skin.GetStyle("GenericYesNo_Window"));
		// Pushes the question text 140 pixels down inside the window background.
		GUILayout.Space(140);

		GUILayout.Label(LocalText.Get(kQuitQueryKey), skin.GetStyle("GenericYesNo_Text"), GUILayout.Width(skin.GetStyle("GenericYesNo_Window").fixedWidth));

		GUILayout.EndVertical();
		GUILayout.EndArea();



		// Yes: plays the click sound and quits the application.
		if(GUI.Button(	// yes button
			new Rect(
				439,
				493,
				skin.GetStyle("GenericYesNo_YesOver").fixedWidth,
				skin.GetStyle("GenericYesNo_YesOver").fixedHeight),
			string.Empty, 
			skin.GetStyle("GenericYesNo_YesOver")))
		{
			SystemGUI.PlayButtonSound();
			Application.Quit();
		}
		if(GUI.Button(	// no button
			new Rect(
				511,
				493,
				skin.GetStyle("GenericYesNo_NoOver").fixedWidth,
				skin.GetStyle("GenericYesNo_NoOver").fixedHeight),
			string.Empty, 
			skin.GetStyle("GenericYesNo_NoOver")))
		{
			// No: returns to the previous state without a click sound.
			SystemGUI.PopState();
		}
	}
}
