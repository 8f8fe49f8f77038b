/*
 * Draws a skinned main menu in the state named by m_menuName. Start caches one GUIStyle per
 * control. Each control takes its position from the style's contentOffset and its size from
 * fixedWidth and fixedHeight, so the layout lives in the skin. DrawGUI draws every control each
 * pass. Play, Credits and unlocked Extras load scenes through SceneLoader after resetting the
 * state stack, while the other controls push named menu states.
 */
using UnityEngine;

/// <summary>
/// ExtrasButton reads OptionControlled from this object, so the attribute guarantees the component
/// is present.
/// </summary>
[RequireComponent(typeof(OptionControlled))]
public class PuppetSystemGUIMenu : SystemGUIModule
{
	[SerializeField]
	protected string m_menuName;
	[SerializeField]
	protected string m_startScene;
	/// <summary>
	/// Scene to resume in; Play falls back to m_startScene when its value is empty.
	/// </summary>
	public StateString m_profileLocationVar;
	public string m_CEMenuScene;
	public StateBool m_standardEditionCompleteStateVar;
	public string m_standardEditionEndScene;
	public string m_creditsSceneName;

	/// <summary>
	/// Play sends the player to m_demoEndScene only when both this option and
	/// m_demoCompleteStateVar are true.
	/// </summary>
	public OptionBool m_demoOption;
	public StateBool m_demoCompleteStateVar;
	public string m_demoEndScene;

	//GUIStyles
	private GUIStyle m_playButtonGUIStyle;
	private GUIStyle m_optionsButtonGUIStyle;
	private GUIStyle m_profilesButtonGUIStyle;
	private GUIStyle m_extrasButtonGUIStyle;
	private GUIStyle m_creditsButtonGUIStyle;
	private GUIStyle m_quitButtonGUIStyle;
	private GUIStyle m_currentPlayerGUIStyle;
	private GUIStyle m_currentPlayerLabelGUIStyle;

	public delegate void MenuButtonDrawFunction();

	public override string[] ActiveModes
	{
		get { return new string[]{ m_menuName }; }
	}

	protected void Start()
	{
		m_playButtonGUIStyle = SystemGUI.GetGUISkin().GetStyle("MainMenu_PlayButton");
		m_optionsButtonGUIStyle = SystemGUI.GetGUISkin().GetStyle("MainMenu_OptionsButton");
		m_profilesButtonGUIStyle = SystemGUI.GetGUISkin().GetStyle("MainMenu_ProfilesButton");
		m_extrasButtonGUIStyle = SystemGUI.GetGUISkin().GetStyle("MainMenu_ExtrasButton");
		m_creditsButtonGUIStyle = SystemGUI.GetGUISkin().GetStyle("MainMenu_CreditsButton");
		m_quitButtonGUIStyle = SystemGUI.GetGUISkin().GetStyle("MainMenu_QuitButton");

		m_currentPlayerGUIStyle = SystemGUI.GetGUISkin().GetStyle("MainMenu_CurrentPlayer");
		m_currentPlayerLabelGUIStyle = SystemGUI.GetGUISkin().GetStyle("MainMenu_CurrentPlayerLabel");
	}

	public override void DrawGUI() {

		PlayButton();
		OptionsButton();
		ProfilesButton();
		CreditsButton();
		ExtrasButton();
		QuitButton();
		WelcomeWindow();
	}

	//_________________
	//PLAY BUTTON
	
	void PlayButton()
	{
		// Pressing Play with a corrupted current profile only calls EnsureProfilesValid and loads
		// no scene on that press.
		if (GUI.Button(new Rect(m_playButtonGUIStyle.contentOffset.x, 
								m_playButtonGUIStyle.contentOffset.y,
								m_playButtonGUIStyle.fixedWidth,
								m_playButtonGUIStyle.fixedHeight ),
						string.Empty, m_playButtonGUIStyle))
		{
			ProfileManager.CurrentProfile = ProfileManager.CurrentProfile;
			if (ProfileManager.CurrentProfile.Corrupted)
			{
				ProfileManager.EnsureProfilesValid();
			}
			else
			{
				SystemGUI.PlayButtonSound();
				SystemGUI.SetStateStack();
				// Priority order: a finished demo while the demo option is on goes to
				// m_demoEndScene, then a finished standard edition goes to
				// m_standardEditionEndScene. Only otherwise is the saved location used, or
				// m_startScene when it is empty.
				if (m_demoCompleteStateVar.Value && m_demoOption.Value)
				{
					SceneLoader.LoadSceneThroughBlack(m_demoEndScene);
				}
				else if (m_standardEditionCompleteStateVar.Value)
				{
					SceneLoader.LoadSceneThroughBlack(m_standardEditionEndScene);
				}
				else {
					string nextLevel = m_profileLocationVar.Value;
					Debug.Log("Scene to start in: " + nextLevel);
					if (nextLevel == string.Empty) {
						SceneLoader.LoadSceneThroughBlack(m_startScene);
					}	
					else {
						SceneLoader.LoadSceneThroughBlack(nextLevel);
					}
				}
			}
		}
	}

	//_________________
	//OPTIONS BUTTON
	void OptionsButton()
	{
		if (GUI.Button(new Rect(m_optionsButtonGUIStyle.contentOffset.x, 
								m_optionsButtonGUIStyle.contentOffset.y,
								m_optionsButtonGUIStyle.fixedWidth,
								m_optionsButtonGUIStyle.fixedHeight ),
						string.Empty, m_optionsButtonGUIStyle))
		{
			SystemGUI.PlayButtonSound();
			SystemGUI.PushState("settings");
		}
	}

	//_________________
	//PROFILES BUTTON
	void ProfilesButton()
	{
		if (GUI.Button(new Rect(m_profilesButtonGUIStyle.contentOffset.x, 
								m_profilesButtonGUIStyle.contentOffset.y,
								m_profilesButtonGUIStyle.fixedWidth,
								m_profilesButtonGUIStyle.fixedHeight ),
						string.Empty, m_profilesButtonGUIStyle))
		{
			SystemGUI.PlayButtonSound();
			// "profiles" is the state that ProfileMenu draws in.
			SystemGUI.PushState("profiles");
		}
	}

	//_________________
	//EXTRAS BUTTON
	void ExtrasButton()
	{
		// When the OptionControlled component reports disabled, the Extras button is not drawn at
		// all.
		if (!this.GetComponent<OptionControlled>().Enabled)
		{
			return;
		}
		if (GUI.Button(new Rect(m_extrasButtonGUIStyle.contentOffset.x, 
								m_extrasButtonGUIStyle.contentOffset.y,
								m_extrasButtonGUIStyle.fixedWidth,
								m_extrasButtonGUIStyle.fixedHeight ),
						string.Empty, m_extrasButtonGUIStyle))
		{
			SystemGUI.PlayButtonSound();
			// Locked extras push the "CELocked" state instead of leaving the menu.
			if (DifficultyManager.s_unlockedExtras)
			{
				SystemGUI.SetStateStack();
				SceneLoader.LoadSceneThroughBlack(m_CEMenuScene);
			}
			else
			{
				SystemGUI.PushState("CELocked");
			}
		}
	}

	//_________________
	//CREDITS BUTTON
	void CreditsButton()
	{
		if (GUI.Button(new Rect(m_creditsButtonGUIStyle.contentOffset.x, 
								m_creditsButtonGUIStyle.contentOffset.y,
								m_creditsButtonGUIStyle.fixedWidth,
								m_creditsButtonGUIStyle.fixedHeight ),
						string.Empty, m_creditsButtonGUIStyle))
		{
			SystemGUI.SetStateStack();
			SystemGUI.PlayButtonSound();
			SceneLoader.LoadSceneThroughBlack(m_creditsSceneName);
		}
	}

	//_________________
	//QUIT BUTTON
	void QuitButton()
	{
		if (GUI.Button(new Rect(m_quitButtonGUIStyle.contentOffset.x, 
								m_quitButtonGUIStyle.contentOffset.y,
								m_quitButtonGUIStyle.fixedWidth,
								m_quitButtonGUIStyle.fixedHeight ),
						string.Empty, m_quitButtonGUIStyle))
		{
			SystemGUI.PlayButtonSound();
			// Quitting goes through a "SureToQuit" state instead of closing directly.
			SystemGUI.PushState("SureToQuit");
		}
	}


	//welcome window
	void WelcomeWindow()
	{

		// The current-player box doubles as a shortcut to the profiles menu.
		if (GUI.Button(new Rect(m_currentPlayerGUIStyle.contentOffset.x, 
								m_currentPlayerGUIStyle.contentOffset.y,
								m_currentPlayerGUIStyle.fixedWidth,
								m_currentPlayerGUIStyle.fixedHeight ),
						string.Empty, m_currentPlayerGUIStyle))
		{
			SystemGUI.PlayButtonSound();
			SystemGUI.PushState("profiles");
		}

		// Falls back to "Player" when no profile is selected.
		string playerName = ProfileManager.CurrentProfile != null ? ProfileManager.CurrentProfile.Name : "Player";
		GUI.Label(new Rect(m_currentPlayerLabelGUIStyle.contentOffset.x, 
							m_currentPlayerLabelGUIStyle.contentOffset.y,
							m_currentPlayerLabelGUIStyle.fixedWidth,
							m_currentPlayerLabelGUIStyle.fixedHeight ), 
							playerName, m_currentPlayerLabelGUIStyle);
	}	



}
