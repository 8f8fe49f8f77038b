/*
 * While the "main" state is active, draws a welcome box showing the current profile's name and a
 * button that opens the profile screen.
 */
using UnityEngine;

public class WelcomeBox : SystemGUIModule
{
	[Localizable]
	public const string kWelcomeKey = "Welcome,";

	[Localizable]
	public const string kChangeProfileKey = "Not you?";
	

	[SerializeField]
	protected string m_welcomeWindowStyle;

	[SerializeField]
	protected ScriptableRect m_area;

	public override string[] ActiveModes
	{
		get{ return new string[] {"main"}; }
	}

	public override void DrawGUI()
	{
		
		// Start of the window container
		GUILayout.BeginArea(m_area, GUI.skin.GetStyle(m_welcomeWindowStyle));
		
		// Label/welcome text
		GUILayout.Label(LocalText.Get(kWelcomeKey));
		
		// Player name
		if(ProfileManager.CurrentProfile != null)
		{
			GUILayout.Label(ProfileManager.CurrentProfile.Name);
		}
		else
		{
			// Falls back to the literal "Player" when there is no current profile.
			GUILayout.Label("Player");
		}
		
		// Aka: if you're not Bob
		if(GUILayout.Button(LocalText.Get(kChangeProfileKey)))
    {
            // Pushes the "profiles" state on top of main.
            SystemGUI.PushState("profiles");
  	}
		
		// End of container
		GUILayout.EndArea();
	}
}
