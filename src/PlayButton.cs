/*
 * Adds a localized Play entry to a shared menu during Awake. Pressing it repairs profiles when the
 * current one is corrupted. Otherwise it resets the GUI state stack and loads the scene held in
 * m_profileLocationVar, or m_startScene when that value is empty.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{
	[Localizable]
	public const string kPlayButtonKey = "Play";
	
	[SerializeField]
	protected SystemGUIMenuSignup m_menu;
	[SerializeField]
	protected string m_startScene;
	[SerializeField]
	protected StateString m_profileLocationVar;

	protected virtual void Button()
	{
		if (GUILayout.Button(LocalText.Get(kPlayButtonKey)))
		{
			ProfileManager.CurrentProfile = ProfileManager.CurrentProfile;
			if (ProfileManager.CurrentProfile.Corrupted)
			{
				ProfileManager.EnsureProfilesValid();
			}
			else
			{
				SystemGUI.SetStateStack();
				string nextLevel = m_profileLocationVar.Value;
				if (nextLevel == string.Empty) {
					SceneLoader.LoadSceneThroughBlack(m_startScene);
				}
				else {
					SceneLoader.LoadSceneThroughBlack(nextLevel);
				}
			}
		}
	}

	protected void Awake()
	{
		m_menu.menu.AddButton(this.Button, m_menu.drawOrder);
	}
}
