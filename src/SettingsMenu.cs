/*
 * Draws the options window for the "settings" GUI state and, in Awake, adds an Options button to
 * every menu listed in m_menus. Each DrawGUI pass lays out a tab row, fullscreen and custom-cursor
 * toggles, three volume sliders and two labels inside a centered area sized from the
 * Options_Window style, then a fixed-position OK button that saves and closes. Leaving fullscreen
 * starts _WindowedCheck, which waits through _WaitForResolutionChange and returns to 1024x768
 * fullscreen if the resulting window is too small.
 */
using System.Collections;
using UnityEngine;

public class SettingsMenu : SystemGUIModule
{
	[Localizable]
	public const string kOptionsKey = "Options";
	[Localizable]
	public const string kMusicVolumeKey = "Music Volume";
	[Localizable]
	public const string kVoiceVolumeKey = "Voice Volume";
	[Localizable]
	public const string kEffectsVolumeKey = "Effects Volume";
	[Localizable]
	public const string kFullscreenKey = "Fullscreen";
	[Localizable]
	public const string kCopyrightKey = "© 2012 Veltalia Games";
	[Localizable]
	public const string kBigFishCopyrightKey = "Big Fish Games and the Big Fish Games logo are trademarks of Big Fish Games, Inc.";
	[Localizable]
	public const string kLefthandedKey = "Left-handed Mode";

	[Localizable]
	public const string kOkKey = "Ok";

	[Localizable]
	public const string kSupportKey = "Support";
	public const string kAndroidSupportURL = "http://www.dalrivel.com/help/index.html?rn=1873";

	[SerializeField]
	protected float m_width;

	[SerializeField]
	protected ScriptableRect m_versionRect;

	[SerializeField]
	protected SystemGUIMenuSignup[] m_menus;
	
	[SerializeField]
	protected AudioClip m_sliderSound;


	protected string m_versionString;

	public override string[] ActiveModes
	{
		get{ return new string[] {"settings"}; }
	}

	protected string VersionString
	{
		get
		{
			if(m_versionString == null)
			{
				// Built on the first read and cached after that: the product name on one line,
				// then the target name and the revision (prefixed with r) in parentheses on the
				// next.
				m_versionString = string.Format("{0}\n({1} r{2})", VersionInfo.ProductName, VersionInfo.TargetName, VersionInfo.Revision);
			}

			return m_versionString;
		}
	}

	public void Button()
	{
		if(GUILayout.Button(LocalText.Get(kOptionsKey)))
		{
			// Pushes the same "settings" name that ActiveModes reports for this module.
			SystemGUI.PushState("settings");
		}
	}

	/// <summary>
	/// Baseline width for _WaitForResolutionChange. It is set only in Awake, to 1024x768.
	/// </summary>
	private Resolution m_prevResolution;

	private IEnumerator _WindowedCheck()
	{
		// in Windows, it takes a few frames to go to windowed mode
		yield return _WaitForResolutionChange();

		// Does nothing if the window switch never took effect.
		if(!Screen.fullScreen)
		{
			// 768 = screen height + button height
			if(Screen.width < 1024 || Screen.height < 768 || Screen.currentResolution.height <= 864)
			{
				// Any window narrower than 1024 or shorter than 768, or a desktop height of 864 or
				// less, is forced back to fullscreen. For example, a 1366x768 desktop fails
				// because 768 <= 864. NoWindowedMode is then pushed on top.
				Screen.SetResolution(1024, 768, true);
				SystemGUI.PushState("NoWindowedMode");
			}
		}
	}

	private IEnumerator _WaitForResolutionChange()
	{
		float timeElapsed = 0;
		// Ends as soon as the width differs from the baseline. It gives up once more than 5
		// seconds of frame time have passed, so _WindowedCheck still runs if the width never
		// changes.
		while(Screen.width == m_prevResolution.width)
		{
			if(timeElapsed > 5f)
			{
				yield break;
			}

			timeElapsed += Time.deltaTime;
			yield return null;
		}
	}

	public override void DrawGUI()
	{
		GUISkin skin = SystemGUI.GetGUISkin();
		
		/* OPTIONS SPECIFIC */
		GUILayout.BeginArea(
			SystemGUI.CenteredRectFromSize(
				new Vector2(
					skin.GetStyle("Options_Window").fixedWidth,
					skin.GetStyle("Options_Window").fixedHeight)));		
		
		// Uses the same Options_Window style whose fixed size set the surrounding area, so the
		// group and the area match.
		GUILayout.BeginVertical(skin.GetStyle("Options_Window"));

		GUILayout.BeginHorizontal();
		


		// draw a button, don't have it actually do anything
		GUILayout.Button(string.Empty, skin.GetStyle("Options_SettingsButton_AlwaysOn"));
		// Difficulty tab. Popping before pushing replaces the settings state rather than stacking
		// on top of it.
		if(GUILayout.Button(string.Empty, skin.GetStyle("Options_DifficultyButton")))
		{
			SystemGUI.PlayButtonSound();
			
			SystemGUI.PopState();
			SystemGUI.PushState("difficulty");
		}

		GUILayout.EndHorizontal();		
		/* END OPTIONS SPECIFIC */
		
		GUILayout.Space(42);
		
		/* OPTIONS SPECIFIC */
		GUILayout.BeginHorizontal();
			GUILayout.Space(330);
			bool fullscreen = Screen.fullScreen;
			// Toggle returns the new value, so a mismatch with the current mode means the box was
			// clicked this frame.
			if(Screen.fullScreen != GUILayout.Toggle(Screen.fullScreen, string.Empty))
			{
				SystemGUI.PlayButtonSound();
				// Branches on the value captured before the toggle, not on the toggle's result.
				if(fullscreen)
				{
					Screen.fullScreen = false;
					StartCoroutine(_WindowedCheck());
				}
				else
				{
					// Going fullscreen always uses 1024x768.
					Screen.SetResolution(1024, 768, true);
				}
			}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(15);
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(330);
		// The same click-detection pattern as the fullscreen toggle; the flag is flipped by hand.
		if(DifficultyManager.s_customCursor != GUILayout.Toggle(DifficultyManager.s_customCursor, string.Empty))
		{
			SystemGUI.PlayButtonSound();
			DifficultyManager.s_customCursor = !DifficultyManager.s_customCursor;
			// The system cursor is hidden while the custom cursor is on.
			Screen.showCursor = !DifficultyManager.s_customCursor;
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(61);
		
		GUILayout.BeginHorizontal();
			GUILayout.Space(226f);
			float prevSFXVol = AudioManager.SFXVolume;
			AudioManager.SFXVolume = GUILayout.HorizontalSlider(AudioManager.SFXVolume, 0f, 1f, GUILayout.Width(156));
			// Ambient volume is tied to the effects slider rather than having a slider of its own.
			AudioManager.AmbVolume = AudioManager.SFXVolume;
			// Plays a preview at the new volume only on frames where the slider moved.
			if(prevSFXVol != AudioManager.SFXVolume)
			{
				AudioManager.PlayNoise(m_sliderSound, AudioManager.SFXVolume);
			}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Space(226f);
			// Music volume gets no preview sound.
			AudioManager.BGMVolume = GUILayout.HorizontalSlider(AudioManager.BGMVolume, 0f, 1f, GUILayout.Width(156));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Space(226f);
			float prevVoiceVol = AudioManager.VoiceVolume;
			AudioManager.VoiceVolume = GUILayout.HorizontalSlider(AudioManager.VoiceVolume, 0f, 1f, GUILayout.Width(156));
			if(prevVoiceVol != AudioManager.VoiceVolume)
			{
				AudioManager.PlayNoise(m_sliderSound, AudioManager.VoiceVolume);
			}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(190f);
		GUILayout.Label(LocalText.Get(kCopyrightKey), "BusinessLabel");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Space(90f);
		GUILayout.Label(LocalText.Get(kBigFishCopyrightKey), "BusinessLabel", GUILayout.Width(300f));
		GUILayout.EndHorizontal();		
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		/* END OPTIONS SPECIFIC */		
		
		if(GUI.Button(	// ok button
			new Rect(
				647,
				492,
				skin.GetStyle("General_OK_Button").fixedWidth,
				skin.GetStyle("General_OK_Button").fixedHeight),			
			string.Empty, 
			skin.GetStyle("General_OK_Button")))
		{
			SystemGUI.PlayButtonSound();
			// Settings and the current profile are both saved before the window closes.
			GameSettings.SaveSettings();
			ProfileManager.CurrentProfile.Save();
			SystemGUI.PopState();
		}
	}

	protected void Awake()
	{
		// Sets the width the resolution-change wait compares against.
		m_prevResolution.width = 1024;
		m_prevResolution.height = 768;

		foreach(SystemGUIMenuSignup s in m_menus)
		{
			// Each menu inserts the button by draw order; a button with an equal order goes after
			// those already there.
			s.menu.AddButton(Button, s.drawOrder);
		}
	}
}
