/*
 * Confirmation dialog for the "profiles/confirmDelete" state. It acts on the static
 * ProfileToDelete, which ProfileMenu sets before pushing that state. It shows the profile's name
 * and pops the state after either answer; Yes first deletes the profile.
 */
using UnityEngine;

public class ProfileDeleteWindow : SystemGUIModule
{
	[Localizable]
	public const string kDeleteQueryKey = "Are you sure you want to delete this profile?";
	[Localizable]
	public const string kDeleteConfirmKey = "Yes, delete";
	[Localizable]
	public const string kDeleteCancelKey = "No, don't delete";

	[SerializeField]
	protected float m_width;

	public static UserProfile ProfileToDelete { get; set; }

	public override string[] ActiveModes
	{
		get { return new string[] { "profiles/confirmDelete" }; }
	}

	public override void DrawGUI()
	{
		// With nothing to delete, the dialog closes itself on its first pass.
		if (ProfileToDelete == null)
		{
			SystemGUI.PopState();
			return;
		}

		GUISkin skin = SystemGUI.GetGUISkin();

		GUILayout.BeginArea(SystemGUI.CenteredRectFromSize(new Vector2(skin.GetStyle("GenericYesNo_Window").fixedWidth, skin.GetStyle("GenericYesNo_Window").fixedHeight)));
		GUILayout.BeginVertical(skin.GetStyle("GenericYesNo_Window"));
		GUILayout.Space(140.0f);
		GUILayout.Label(LocalText.Get(kDeleteQueryKey), GUILayout.Width(skin.GetStyle("GenericYesNo_Window").fixedWidth));
		GUILayout.Label(ProfileToDelete.Name, skin.GetStyle("GenericYesNo_Text"), GUILayout.Width(skin.GetStyle("GenericYesNo_Window").fixedWidth));
		GUILayout.EndVertical();
		GUILayout.EndArea();

		if (GUI.Button(new Rect(439.0f, 493.0f, skin.GetStyle("GenericYesNo_YesOver").fixedWidth, skin.GetStyle("GenericYesNo_YesOver").fixedHeight), string.Empty, skin.GetStyle("GenericYesNo_YesOver")))
		{
			ProfileToDelete.Delete();

			UserProfile[] profiles = ProfileManager.Profiles;
			// Picks the first non-null entry as the new current profile. If every entry is null or
			// the array is empty, CurrentProfile is left as it was.
			foreach (UserProfile profile in profiles)
			{
				if (profile != null)
				{
					ProfileManager.CurrentProfile = profile;
					break;
				}
			}

			SystemGUI.PopState();
		}
		if (GUI.Button(new Rect(511.0f, 493.0f, skin.GetStyle("GenericYesNo_NoOver").fixedWidth, skin.GetStyle("GenericYesNo_NoOver").fixedHeight), string.Empty, skin.GetStyle("GenericYesNo_NoOver")))
		{
			SystemGUI.PopState();
		}
	}
}
