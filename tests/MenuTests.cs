/*
 * These tests check the settings and difficulty screens, the in-game menu, the sign-up menu
 * buttons, the rating teaser and the welcome box by clicking controls and checking what shows.
 * They use the GameTest helpers (StartWithProfile, Click, Shows, Restart, StartTitle) and the
 * EngineHost test host. EngineHost.Requests records outside calls such as LoadLevel, BFGLib and
 * alert requests, which the tests search. A Restart followed by StartTitle is the usual way to
 * prove that a choice confirmed with OK was saved and is loaded again.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Settings, difficulty, the in-game menu, the sign-up menu buttons and the welcome box.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Counts how often DifficultyChanged is called, so a test can check that the manager tells its
	/// registered listeners about a change.
	/// </summary>
	private class Listener : IDifficultyListener
	{
		public int m_heard;

		public void DifficultyChanged()
		{
			m_heard++;
		}
	}

	/// <summary>
	/// The preview sound playing now, at its volume; -1 when there is none.
	/// </summary>
	private static float PreviewVolume()
	{
		// Returns the volume of the first playing AudioSource whose clip is named "Slider". The -1
		// result lets a test assert that a slider played no preview sound.
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
		{
			if (source.clip.name == "Slider" && source.isPlaying)
			{
				return source.volume;
			}
		}

		return -1f;
	}

	#region Settings and difficulty

	[Fact]
	public void SettingsApplyAtOnceAndOkKeepsThemForTheNextStart()
	{
		StartWithProfile("Ann");
		Click("MainMenu_OptionsButton");
		Click("toggle");
		// Six seconds pass after the first toggle before the checks. No continue button showing
		// separates this case from the small-desktop notice in the next test.
		EngineHost.RunSeconds(6f);
		Assert.False(Screen.fullScreen);
		Assert.False(Shows("GenericContinue_Button"));

		Assert.True(Shows("Cursor"));
		// The second toggle turns the custom cursor off. The "Cursor" object goes and the system
		// cursor shows, and the checks after the restart show that this choice was kept.
		Click("toggle#2");
		Assert.False(Shows("Cursor"));
		Assert.True(Screen.showCursor);

		// The first slider sets both the SFX and ambience volumes and plays its preview at the new
		// value: 0.5 here, as the SFX check after the restart confirms.
		Assert.True(EngineHost.SlideTo("horizontalslider", 0.5f));
		Assert.Equal(0.5f, PreviewVolume());
		Assert.Equal(0.5f, AudioManager.AmbVolume);
		EngineHost.RunSeconds(1f);
		// After the one-second wait, the second (BGM) slider leaves no preview playing. The third
		// (voice) slider plays its preview at 0.75.
		Assert.True(EngineHost.SlideTo("horizontalslider#2", 0.25f));
		Assert.Equal(-1f, PreviewVolume());
		Assert.True(EngineHost.SlideTo("horizontalslider#3", 0.75f));
		Assert.Equal(0.75f, PreviewVolume());
		Click("General_OK_Button");
		Assert.True(Shows("MainMenu_PlayButton"));

		// The values checked after the restart can only come from what OK saved.
		Restart();
		StartTitle();
		Assert.Equal(0.5f, AudioManager.SFXVolume);
		Assert.Equal(0.25f, AudioManager.BGMVolume);
		Assert.Equal(0.75f, AudioManager.VoiceVolume);
		Assert.False(Screen.fullScreen);
		Assert.False(DifficultyManager.s_customCursor);
		Assert.True(Screen.showCursor);
		Assert.False(Shows("Cursor"));
	}

	[Fact]
	public void WindowedModeOnASmallDesktopGoesBackToFullScreenWithTheNotice()
	{
		// On a 1280x800 desktop the windowed choice is refused. The game stays full screen at
		// width 1024 and shows the notice, and Continue returns to the settings tab.
		Screen.SetDesktopResolution(1280, 800);
		StartWithProfile("Ann");
		Click("MainMenu_OptionsButton");
		Click("toggle");
		EngineHost.RunSeconds(6f);
		Assert.True(Screen.fullScreen);
		Assert.Equal(1024, Screen.width);
		Assert.True(Shows("Your current resolution does not meet the minimum requirements for windowed mode."));
		Click("GenericContinue_Button");
		Assert.True(Shows("Options_SettingsButton_AlwaysOn"));
	}

	[Fact]
	public void DifficultyChoicesAreHeardAndSavedWithTheProfile()
	{
		StartWithProfile("Ann");
		Listener listener = new Listener();
		// The listener is registered after the profile starts, so the Advanced click must notify
		// it.
		DifficultyManager.RegisterListener(listener);
		Click("MainMenu_OptionsButton");
		Click("Options_DifficultyButton");
		Click("Difficulty_AdvancedButton");
		Assert.Equal(DifficultyType.Advanced, DifficultyManager.GetDifficulty());
		Assert.True(listener.m_heard > 0);
		Assert.True(Shows("Difficulty_AdvancedButton_AlwaysOn"));

		// This toggle is what makes s_tutorialsEnabled true after the restart. Any change to hint
		// or skip recharge turns the difficulty into Custom.
		Click("toggle");
		Click("Difficulty_HintRecharge_SlowButton");
		Click("Difficulty_SkipRecharge_OffButton");
		Assert.Equal(DifficultyType.Custom, DifficultyManager.GetDifficulty());
		Assert.True(Shows("Difficulty_CustomButton_AlwaysOn"));
		Click("General_OK_Button");

		Restart();
		StartTitle();
		Assert.Equal(DifficultyType.Custom, DifficultyManager.GetDifficulty());
		Assert.True(DifficultyManager.s_tutorialsEnabled);
		Assert.Equal(DifficultyManager.s_slowHintTime, DifficultyManager.s_hintRecharge);
		// Turning skip recharge off is saved as a minigame time of 0.
		Assert.Equal(0f, DifficultyManager.s_minigameTime);

		Click("MainMenu_OptionsButton");
		Click("Options_DifficultyButton");
		// Choosing a preset again replaces the custom values, so Casual lights the fast hint
		// button.
		Click("Difficulty_CasualButton");
		Assert.Equal(DifficultyType.Casual, DifficultyManager.GetDifficulty());
		Assert.True(Shows("Difficulty_HintRecharge_FastButton_AlwaysOn"));
	}

	[Fact]
	public void AnUnreadableDifficultyValueKeepsItsDefaultAndTheRestLoads()
	{
		StartWithProfile("Ann");
		Click("MainMenu_OptionsButton");
		Click("Options_DifficultyButton");
		Click("Difficulty_HintRecharge_SlowButton");
		Click("Difficulty_SkipRecharge_OffButton");
		Click("General_OK_Button");
		string file = Path.Combine(ProfileManager.ProfilesFolder, "Ann", "difficulty");
		// This swaps a number in the saved difficulty file for a word. After the restart the hint
		// recharge falls back to the fast default, while the minigame time of 0 still loads.
		File.WriteAllText(file, File.ReadAllText(file).Replace("HintRecharge=120", "HintRecharge=slow"));

		Restart();
		StartTitle();
		Assert.Equal(DifficultyManager.s_fastHintTime, DifficultyManager.s_hintRecharge);
		Assert.Equal(0f, DifficultyManager.s_minigameTime);
	}

	#endregion

	#region In-game menu

	/// <summary>
	/// The game scene's objects the in-game menu needs: the managers, SystemGUI with its modules
	/// and the HUD's menu button.
	/// </summary>
	private static void BuildGameScene()
	{
		// Registered for kStartScene, so clicking Play builds this scene.
		Transform gui = MakeSystemGUI().transform;
		Child<InGameMenu>("In-Game Menu", gui);
		// The settings menu gets an empty m_menus array, so it holds no sign-up entries.
		EngineHost.SetField(Child<SettingsMenu>("Settings", gui), "m_menus", new SystemGUIMenuSignup[0]);
		MakePlainCamera();
		new GameObject("HUD").AddComponent<GameGUIManager>();
		GameObject menuButton = Box("Menu Button", s_menuButtonPosition, 40f);
		menuButton.AddComponent<Button3D>();
		menuButton.AddComponent<InGameMenuButton>();
	}

	/// <summary>
	/// One world position is used both for the button's box and for every ClickWorld aimed at it.
	/// </summary>
	private static Vector3 s_menuButtonPosition = new Vector3(480f, 350f, 0f);

	[Fact]
	public void TheHudButtonOpensTheInGameMenuWhoseButtonsDoTheirJobs()
	{
		StartWithProfile("Ann");
		EngineHost.RegisterScene(TitleScene.kStartScene, BuildGameScene);
		Click("MainMenu_PlayButton");
		// No GUI controls exist in the game scene until the in-game menu opens.
		Assert.Empty(EngineHost.Controls);
		bool cleanedUp = false;
		// The handler records whether exiting to the title raises the cleanup event.
		SystemGUI.OnExitToTitleCleanup += delegate { cleanedUp = true; };

		// The second click comes while the menu is open, when the HUD takes no input.
		EngineHost.ClickWorld(s_menuButtonPosition);
		EngineHost.ClickWorld(s_menuButtonPosition);
		EngineHost.RunSeconds(1f);
		Click("InGame_ResumeOver");
		Assert.Empty(EngineHost.Controls);

		EngineHost.ClickWorld(s_menuButtonPosition);
		EngineHost.RunSeconds(1f);
		Click("InGame_OptionsOver");
		Assert.True(Shows("Options_SettingsButton_AlwaysOn"));
		Click("General_OK_Button");
		Click("InGame_ExitOver");
		Assert.True(cleanedUp);
		// Exiting shows up as a LoadLevel request for the title scene, and one second later the
		// main menu is back.
		Assert.Contains("LoadLevel " + TitleScene.kName, EngineHost.Requests);
		EngineHost.RunSeconds(1f);
		Assert.True(Shows("MainMenu_PlayButton"));
	}

	#endregion

	#region Sign-up buttons

	[Fact]
	public void TheSignupMenuHoldsEveryButtonAndEachDoesItsJob()
	{
		StartWithProfile("Ann");
		Click("More");
		// Every listed label must show, and the label is also passed as the assertion message so a
		// failure names the missing button.
		foreach (string button in new string[] { "Play", "Resume Game", "Credits", "Exit to Title", "Options", "Difficulty", "Tell a Friend", "Support", "More Games", "Exit", "Back" })
		{
			Assert.True(Shows(button), button);
		}

		Assert.False(Shows("Purchase"));
		Click("Back");
		Assert.True(Shows("MainMenu_PlayButton"));
		Click("More");
		Click("Difficulty");
		Click("General_OK_Button");
		Click("Options");
		Click("General_OK_Button");

		// With a LAN connection, the three web buttons reach BFGLib instead of raising the alert
		// checked in the next test.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Click("Tell a Friend");
		Click("Support");
		Click("More Games");
		// The last three requests must be exactly these three calls, in click order.
		Assert.Equal(new string[] { "BFGLib.SendFriendTell", "BFGLib.ShowSupport", "BFGLib.ShowMoreGames" }, EngineHost.Requests.GetRange(EngineHost.Requests.Count - 3, 3).ToArray());

		Click("Resume Game");
		Assert.True(Shows("MainMenu_PlayButton"));
		Click("More");
		Click("Credits");
		Assert.Contains("LoadLevel " + TitleScene.kCreditsScene, EngineHost.Requests);
		Click("More");
		Click("Play");
		Assert.Contains("LoadLevel " + TitleScene.kStartScene, EngineHost.Requests);

		// Play loaded the start scene, so the title is started again before the remaining buttons
		// are tried.
		StartTitle();
		Click("More");
		Click("Exit to Title");
		Assert.Contains("LoadLevel " + TitleScene.kName, EngineHost.Requests);
		EngineHost.RunSeconds(1f);
		Click("More");
		Click("Exit");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void WithoutInternetMoreGamesShowsTheAlertInstead()
	{
		StartWithProfile("Ann");
		Click("More");
		Click("More Games");
		// With the test's default reachability, More Games raises this alert and never calls
		// BFGLib.ShowMoreGames.
		Assert.Contains("EtceteraBinding.showAlert Unable to open page | You have to enable an internet connection in order to open this webpage. | Ok", EngineHost.Requests);
		Assert.DoesNotContain("BFGLib.ShowMoreGames", EngineHost.Requests);
	}

	[Fact]
	public void AFlaggedButtonIsInTheMenuOnlyWhenShownOnDesktop()
	{
		// The profile is set directly because this test builds its own minimal menu scene.
		ProfileManager.CurrentProfile = ProfileManager.CreateProfile("Ann");
		EngineHost.BuildScene(delegate
		{
			SystemGUIMenuSignup signup = new SystemGUIMenuSignup();
			signup.menu = MakeSystemGUI().AddComponent<SystemGUIMenu>();
			EngineHost.SetField(signup.menu, "m_menuName", "main");
			EngineHost.SetField(signup.menu, "m_area", ScriptableObject.CreateInstance<ScriptableRect>());
			// Each button is flagged for a single platform and BFG only. Under this host only the
			// Desktop button ends up in the menu.
			foreach (string platform in new string[] { "Desktop", "IOS" })
			{
				StateChangeButtonWithFlags button = new GameObject(platform).AddComponent<StateChangeButtonWithFlags>();
				TaggedText label = ScriptableObject.CreateInstance<TaggedText>();
				label.text = platform;
				EngineHost.SetField(button, "m_buttonLabel", label);
				EngineHost.SetField(button, "m_menu", signup);
				EngineHost.SetField(button, "m_showOn" + platform, true);
				EngineHost.SetField(button, "m_BFGOnly", true);
			}
		});
		// Pushing "main" opens the menu whose m_menuName was set to that name.
		SystemGUI.PushState("main");
		EngineHost.RunSeconds(1f);
		Assert.True(Shows("Desktop"));
		Assert.False(Shows("IOS"));
	}

	[Fact]
	public void TheRatingTeaserReplacesTheMenuAndNotNowBringsItBack()
	{
		StartWithProfile("Ann");
		// The publisher's SDK calls this back when it wants the teaser shown.
		RatingTeaser.ShowTeaser(string.Empty);
		EngineHost.RunSeconds(1f);
		Assert.False(Shows("MainMenu_PlayButton"));
		Assert.True(Shows("Would you like to rate this game?"));
		// The teaser's own picture is drawn while the main menu is hidden, and showing it logs an
		// analytics event.
		Assert.True(GameObject.Find("Rating Teaser").renderer.enabled);
		Assert.Contains("BFGLib.FlurryEvent Rating teaser", EngineHost.Requests);
		// Rate leaves the teaser showing; only Not Now closes it and brings the main menu back.
		Click("Rate");
		Assert.True(Shows("Would you like to rate this game?"));
		Click("Not Now");
		Assert.False(Shows("Would you like to rate this game?"));
		Assert.True(Shows("MainMenu_PlayButton"));
	}

	#endregion

	[Fact]
	public void TheWelcomeBoxNamesThePlayerAndNotYouOpensTheProfiles()
	{
		StartWithProfile("Ann");
		// The added profile becomes the one the welcome box names; "Bob#2" matches the second
		// control with that text.
		AddProfile("Bob");
		Assert.True(Shows("Welcome,"));
		Assert.True(Shows("Bob#2"));
		Click("Not you?");
		// Picking Ann in the profile list and confirming makes the welcome box name her instead.
		Click("Ann");
		Click("General_OK_Button");
		Assert.True(Shows("Welcome,"));
		Assert.True(Shows("Ann#2"));
	}
}
