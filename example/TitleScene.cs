/*
 * Builds the title scene's objects in code and registers that builder under the name "Title". Load
 * registers the builder and asks for the level. Build first makes the shared assets once, then the
 * camera and managers. It then adds the SystemGUI with each menu module on its own child object,
 * and finally the cursor, rating teaser, fader and launcher. Fields the components do not expose
 * publicly are set by name through EngineHost.SetField. Sign-up buttons join a menu through a
 * SystemGUIMenuSignup that carries their draw order.
 */
using UnityEngine;

/// <summary>
/// The title scene as the Unity player loads it: its objects with the game's own components and
/// their serialized fields. Other scenes are not written here.
/// </summary>
public static class TitleScene
{
	/// <summary>
	/// Both the registered scene name and the title scene name given to the SystemGUI.
	/// </summary>
	public const string kName = "Title";
	/// <summary>
	/// The main menu and the Play button both start this scene.
	/// </summary>
	public const string kStartScene = "Intro";
	public const string kExtrasScene = "Extras";
	public const string kStandardEndScene = "StandardEnd";
	public const string kDemoEndScene = "DemoEnd";
	public const string kCreditsScene = "Credits";

	/// <summary>
	/// These assets are static, so a later build of the scene reuses the same objects instead of
	/// making new ones.
	/// </summary>
	private static StateString s_locationVar;
	private static StateBool s_standardEditionComplete;
	private static StateBool s_demoComplete;
	private static OptionBool s_demoOption;
	private static OptionBool s_extrasOption;
	private static OptionBool s_fullVersionOption;
	private static ScriptableRect s_menuArea;

	/// <summary>
	/// Registers the scene and asks for it, as the player does at start; it loads at the frame's end.
	/// </summary>
	public static void Load()
	{
		EngineHost.RegisterScene(kName, Build);
		Application.LoadLevel(kName);
	}

	/// <summary>
	/// The assets the menus read, made once for the run with their default values: not a demo,
	/// no edition completed, and the edition that has extras.
	/// </summary>
	private static void MakeAssets()
	{
		// Only the first asset is checked, because all of them are created together below.
		if (s_locationVar != null)
		{
			return;
		}

		// Named after StateManager.kCurrentLocationName; the main menu and the Play button both
		// read this one variable.
		s_locationVar = MakeAsset<StateString>(StateManager.kCurrentLocationName);
		s_standardEditionComplete = MakeAsset<StateBool>("StandardEditionComplete");
		s_demoComplete = MakeAsset<StateBool>("DemoComplete");
		s_demoOption = MakeAsset<OptionBool>("DemoOption");
		s_extrasOption = MakeAsset<OptionBool>("ExtrasOption");
		// The main menu's OptionControlled component is bound to this option.
		EngineHost.SetField(s_extrasOption, "m_value", true);
		s_fullVersionOption = MakeAsset<OptionBool>("FullVersionOption");
		s_menuArea = MakeAsset<ScriptableRect>("MenuArea");
		// The 300 by 768 area is shared by the "main" and "more" sign-up menus, the newsletter
		// button and the rating button.
		s_menuArea.width = 300f;
		s_menuArea.height = 768f;
	}

	public static T MakeAsset<T>(string name) where T : ScriptableObject
	{
		T asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		return asset;
	}

	public static void Build()
	{
		MakeAssets();

		// The MainCamera tag makes this Camera.main, which HybridInput falls back to when nothing
		// is hit.
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.camera.orthographic = true;
		// An orthographic size is half the view height, so 384 shows 768 units, matching the
		// 768-high menu area and the blocker.
		camera.camera.orthographicSize = 384f;
		camera.transform.position = new Vector3(0f, 0f, -10f);

		GameObject managers = new GameObject("Managers");
		DifficultyManager difficulty = managers.AddComponent<DifficultyManager>();
		// Glint values stay inside their range: 10 ≤ 20 (default) ≤ 40 (advanced) ≤ 60.
		difficulty.m_glintMin = 10f;
		difficulty.m_glintMax = 60f;
		difficulty.m_glintDefault = 20f;
		difficulty.m_glintAdvanced = 40f;
		difficulty.m_textCluesDefault = true;
		difficulty.m_customCursorDefault = true;
		difficulty.m_customCursorAdvanced = true;
		// An empty array, not null.
		difficulty.m_altSubtitles = new SubtitledAudio[0];
		// The audio manager and the input layer keep their own objects across loads; the difficulty
		// manager is the scene's.
		new GameObject("Audio Manager").AddComponent<AudioManager>();
		new GameObject("Input").AddComponent<HybridInput>();

		// A 1024 by 768 collider over the whole view, handed to the GUI as its input blocker.
		GameObject blocker = new GameObject("Input Blocker", typeof(BoxCollider));
		((BoxCollider)blocker.collider).size = new Vector3(1024f, 768f, 1f);

		GameObject guiObject = new GameObject("SystemGUI");
		SystemGUI gui = guiObject.AddComponent<SystemGUI>();
		// A fresh, empty skin; the rating teaser is given the same skin.
		gui.m_guiSkin = ScriptableObject.CreateInstance<GUISkin>();
		gui.m_guiTransitionDuration = 0.25f;
		gui.m_inputBlocker = blocker.collider;
		gui.m_titleSceneName = kName;
		// 4410 mono samples at 44100 Hz make a 0.1-second click.
		gui.m_buttonClickSounds = new AudioClip[] { AudioClip.Create("Click", 4410, 1, 44100, false, false) };

		// Named "main", the same menu name as the sign-up flexbox menu, so both draw in that menu.
		PuppetSystemGUIMenu mainMenu = AddModule<PuppetSystemGUIMenu>(guiObject, "Main Menu");
		EngineHost.SetField(mainMenu, "m_menuName", "main");
		EngineHost.SetField(mainMenu, "m_startScene", kStartScene);
		mainMenu.m_profileLocationVar = s_locationVar;
		mainMenu.m_CEMenuScene = kExtrasScene;
		mainMenu.m_standardEditionCompleteStateVar = s_standardEditionComplete;
		mainMenu.m_standardEditionEndScene = kStandardEndScene;
		mainMenu.m_creditsSceneName = kCreditsScene;
		mainMenu.m_demoOption = s_demoOption;
		mainMenu.m_demoCompleteStateVar = s_demoComplete;
		mainMenu.m_demoEndScene = kDemoEndScene;
		// Taken from the main menu module's own object, which was given no other component here.
		EngineHost.SetField(mainMenu.GetComponent<OptionControlled>(), "m_option", s_extrasOption);

		ProfileMenu profiles = AddModule<ProfileMenu>(guiObject, "Profiles");
		// At most five profiles, and names up to 16 characters in the create window.
		EngineHost.SetField(profiles, "m_maxProfiles", 5);
		ProfileCreateWindow create = AddModule<ProfileCreateWindow>(guiObject, "New Profile");
		EngineHost.SetField(create, "m_maxNameLength", 16);
		AddModule<ProfileDeleteWindow>(guiObject, "Delete Profile");
		WelcomeBox welcome = AddModule<WelcomeBox>(guiObject, "Welcome");
		EngineHost.SetField(welcome, "m_welcomeWindowStyle", "WelcomeBox");
		// A fresh rect left at its default values, unlike the shared 300 by 768 menu area.
		EngineHost.SetField(welcome, "m_area", MakeAsset<ScriptableRect>("WelcomeArea"));
		AddModule<SureToQuitWindow>(guiObject, "Sure To Quit");
		AddModule<CELockedWindow>(guiObject, "Extras Locked");
		AddModule<CorruptProfileWindow>(guiObject, "Corrupt Profile");
		AddModule<DifficultyMenu>(guiObject, "Difficulty");
		AddModule<InGameMenu>(guiObject, "In-Game Menu");
		AddModule<NoWindowedMode>(guiObject, "No Windowed Mode");
		BuildSignupMenus(guiObject);

		GameObject cursor = new GameObject("Cursor");
		CursorController cursorController = cursor.AddComponent<CursorController>();
		// The texture and the cursor dimensions are both 32 by 32.
		cursorController.m_graphic = new Texture2D(32, 32);
		cursorController.m_graphic.name = "Cursor";
		cursorController.m_dimensions = new Vector2(32f, 32f);

		GameObject teaser = new GameObject("Rating Teaser", typeof(MeshRenderer));
		// Found by shader name; the teaser starts with its renderer off.
		teaser.renderer.sharedMaterial = new Material(Shader.Find("Teaser"));
		teaser.renderer.enabled = false;
		RatingTeaser rating = teaser.AddComponent<RatingTeaser>();
		rating.m_teaserText = MakeAsset<TaggedText>("TeaserText");
		rating.m_teaserText.text = "Would you like to rate this game?";
		rating.m_skin = gui.m_guiSkin;
		// Centres a 400 by 200 box in 1024 by 768: (1024 − 400) / 2 = 312 and (768 − 200) / 2 =
		// 284.
		rating.m_boxRect = new Rect(312f, 284f, 400f, 200f);

		GameObject cover = new GameObject("Fullscreen Fader", typeof(MeshRenderer));
		cover.renderer.sharedMaterial = new Material(Shader.Find("Unlit"));
		// The same 0.25 seconds as the GUI transition.
		cover.AddComponent<FullscreenFader>().m_fadeTime = 0.25f;

		GameObject title = new GameObject("Title Screen");
		// The menu waits one second; Program runs two seconds after loading, so the first print
		// comes after this delay.
		EngineHost.SetField(title.AddComponent<TitleScreenLauncher>(), "m_delayBeforeMenuAppears", 1f);
	}

	/// <summary>
	/// The sign-up buttons: "More" on the main menu opens the menu that holds the others.
	/// </summary>
	private static void BuildSignupMenus(GameObject gui)
	{
		SystemGUIFlexBoxMenu main = AddModule<SystemGUIFlexBoxMenu>(gui, "Main Sign-ups");
		EngineHost.SetField(main, "m_menuName", "main");
		EngineHost.SetField(main, "m_area", s_menuArea);
		SystemGUIMenu more = AddModule<SystemGUIMenu>(gui, "More Menu");
		EngineHost.SetField(more, "m_menuName", "more");
		EngineHost.SetField(more, "m_area", s_menuArea);

		// The pushed state matches a menu name: "More" pushes "more", and "Back" pushes an empty
		// string.
		AddStateButton<StateChangeButton>(gui, main, 0f, "More", "more");
		// Draw orders 0 to 11 set the order of the buttons in the "more" menu.
		PlayButton play = AddSignup<PlayButton>(gui, more, 0f);
		EngineHost.SetField(play, "m_startScene", kStartScene);
		EngineHost.SetField(play, "m_profileLocationVar", s_locationVar);
		AddSignup<ResumeButton>(gui, more, 1f);
		EngineHost.SetField(AddSignup<CreditsButton>(gui, more, 2f), "m_creditsScene", kCreditsScene);
		AddSignup<ToTitleButton>(gui, more, 3f);
		SettingsMenu settings = AddModule<SettingsMenu>(gui, "Settings");
		// Settings takes an array of sign-ups (m_menus) rather than one m_menu, so it is added as
		// a plain module with its sign-up built directly; order 4 places it between Quit-to-title
		// and Difficulty.
		EngineHost.SetField(settings, "m_menus", new SystemGUIMenuSignup[] { Signup(more, 4f) });
		EngineHost.SetField(settings, "m_sliderSound", AudioClip.Create("Slider", 4410, 1, 44100, false, false));
		StateChangeButtonWithFlags difficulty = AddStateButton<StateChangeButtonWithFlags>(gui, more, 5f, "Difficulty", "difficulty");
		EngineHost.SetField(difficulty, "m_showOnDesktop", true);
		EngineHost.SetField(difficulty, "m_BFGOnly", true);
		AddSignup<TellFriendButton>(gui, more, 6f);
		AddSignup<SupportButton>(gui, more, 7f);
		AddSignup<MoreGamesButton>(gui, more, 8f);
		EngineHost.SetField(AddSignup<PurchaseButton>(gui, more, 9f), "m_fullVersionOption", s_fullVersionOption);
		AddSignup<QuitButton>(gui, more, 10f);
		AddStateButton<StateChangeButton>(gui, more, 11f, "Back", string.Empty);
		// The newsletter and rating buttons join no menu; they are active in the "more" mode and
		// use the shared area.
		NewsletterButton newsletter = AddModule<NewsletterButton>(gui, "Newsletter");
		EngineHost.SetField(newsletter, "m_activeModes", new string[] { "more" });
		EngineHost.SetField(newsletter, "m_area", s_menuArea);
		RatingTeaserButton rate = AddModule<RatingTeaserButton>(gui, "Rating Teaser Button");
		EngineHost.SetField(rate, "m_activeModes", new string[] { "more" });
		EngineHost.SetField(rate, "m_area", s_menuArea);
	}

	private static SystemGUIMenuSignup Signup(SystemGUIMenu menu, float drawOrder)
	{
		SystemGUIMenuSignup signup = new SystemGUIMenuSignup();
		signup.menu = menu;
		signup.drawOrder = drawOrder;
		return signup;
	}

	/// <summary>
	/// Names the object after the type, so the More and Back buttons are both objects named
	/// "StateChangeButton".
	/// </summary>
	private static T AddSignup<T>(GameObject gui, SystemGUIMenu menu, float drawOrder) where T : Component
	{
		T button = AddModule<T>(gui, typeof(T).Name);
		EngineHost.SetField(button, "m_menu", Signup(menu, drawOrder));
		return button;
	}

	/// <summary>
	/// The label asset is named from the label, for example "MoreLabel" or "BackLabel".
	/// </summary>
	private static T AddStateButton<T>(GameObject gui, SystemGUIMenu menu, float drawOrder, string label, string state) where T : StateChangeButton
	{
		T button = AddSignup<T>(gui, menu, drawOrder);
		TaggedText text = MakeAsset<TaggedText>(label + "Label");
		text.text = label;
		EngineHost.SetField(button, "m_buttonLabel", text);
		EngineHost.SetField(button, "m_statePushed", state);
		return button;
	}

	/// <summary>
	/// Each module gets its own child object under the GUI object, named as given.
	/// </summary>
	private static T AddModule<T>(GameObject gui, string name) where T : Component
	{
		GameObject module = new GameObject(name);
		module.transform.parent = gui.transform;
		return module.AddComponent<T>();
	}
}
