/*
 * Draws the profile chooser for the "profiles" state. It shows one button per profile up to
 * m_maxProfiles and, when there is room, a blank button that pushes the create dialog. A delete
 * button hands the current profile to ProfileDeleteWindow, and OK pops the state.
 */
using UnityEngine;

public class ProfileMenu : SystemGUIModule
{
	[Localizable]
	public const string kChooseProfileInstructionsKey = "Choose a Profile";
	[Localizable]
	public const string kNewProfileKey = "New Profile";
	[Localizable]
	public const string kCancelKey = "Cancel";
	[Localizable]
	public const string kAddNewProfile = "";

	[SerializeField]
	protected float m_profilesWidth;
	[SerializeField]
	protected int m_maxProfiles;

	public override string[] ActiveModes
	{
		get { return new string[] { "profiles" }; }
	}

	public override void DrawGUI()
	{
		GUISkin skin = SystemGUI.GetGUISkin();

		GUILayout.BeginArea(SystemGUI.CenteredRectFromSize(new Vector2(skin.GetStyle("Profiles_Window").fixedWidth, skin.GetStyle("Profiles_Window").fixedHeight)));
		GUILayout.BeginVertical(skin.GetStyle("Profiles_Window"));
		GUILayout.Space(72.0f);
		UserProfile[] profiles = ProfileManager.Profiles;
		// Shows at most m_maxProfiles rows; for example, with a limit of 4 and 5 profiles, the
		// fifth is not listed.
		for (int i = 0; i < Mathf.Min(profiles.Length, m_maxProfiles); ++i)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Space(84.0f);
			if (profiles[i] == ProfileManager.CurrentProfile)
			{
				// The current profile's button uses the selected style, and its click result is
				// ignored.
				GUILayout.Button(profiles[i].Name, skin.GetStyle("Profiles_ProfileButton_Selected"));
			}
			else if (GUILayout.Button(profiles[i].Name, skin.GetStyle("Profiles_ProfileButton")))
			{
				SystemGUI.PlayButtonSound();
				ProfileManager.CurrentProfile = profiles[i];
			}
			GUILayout.EndHorizontal();
		}
		// Room for a new profile is judged on the full count. With a limit of 4, three profiles
		// give three rows plus the blank add row, while four or more give none.
		if (profiles.Length < m_maxProfiles)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Space(84.0f);
			if (GUILayout.Button(string.Empty, skin.GetStyle("Profiles_ProfileButton")))
			{
				SystemGUI.PlayButtonSound();
				SystemGUI.PushState("profiles/createNew");
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();

		if (GUI.Button(new Rect(453.0f, 532.0f, skin.GetStyle("Profiles_DeleteButton").fixedWidth, skin.GetStyle("Profiles_DeleteButton").fixedHeight), string.Empty, skin.GetStyle("Profiles_DeleteButton")))
		{
			SystemGUI.PlayButtonSound();
			// If there is no current profile, ProfileToDelete is null and the delete dialog pops
			// itself straight away.
			ProfileDeleteWindow.ProfileToDelete = ProfileManager.CurrentProfile;
			SystemGUI.PushState("profiles/confirmDelete");
		}

		//accept button
		if (GUI.Button(new Rect(647.0f, 492.0f, skin.GetStyle("General_OK_Button").fixedWidth, skin.GetStyle("General_OK_Button").fixedHeight), string.Empty, skin.GetStyle("General_OK_Button")))
		{
			SystemGUI.PlayButtonSound();
			SystemGUI.PopState();
		}
	}
}
