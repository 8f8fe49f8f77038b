using UnityEngine;

/// <summary>
/// The title scene as the Unity player loads it: its objects with the game's own components and
/// their serialized fields. Other scenes are not written here.
/// </summary>
public static class TitleScene
{
	public const string kName = "Title";
	public const string kStartScene = "Intro";
	public const string kExtrasScene = "Extras";
	public const string kStandardEndScene = "StandardEnd";
	public const string kDemoEndScene = "DemoEnd";
	public const string kCreditsScene = "Credits";

	private static StateString s_locationVar;
	private static StateBool s_standardEditionComplete;
	private static StateBool s_demoComplete;
	private static OptionBool s_demoOption;
	private static OptionBool s_extrasOption;

	public static void Register()
	{
		EngineHost.RegisterScene(kName, Build);
	}

	/// <summary>
	/// The assets the menus read, made once for the run with their default values: not a demo,
	/// no edition completed, and the edition that has extras.
	/// </summary>
	private static void MakeAssets()
	{
		if (s_locationVar != null)
		{
			return;
		}

		s_locationVar = MakeAsset<StateString>("CurrentLocation");
		s_standardEditionComplete = MakeAsset<StateBool>("StandardEditionComplete");
		s_demoComplete = MakeAsset<StateBool>("DemoComplete");
		s_demoOption = MakeAsset<OptionBool>("DemoOption");
		s_extrasOption = MakeAsset<OptionBool>("ExtrasOption");
		EngineHost.SetField(s_extrasOption, "m_value", true);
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

		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.camera.orthographic = true;
		camera.camera.orthographicSize = 384f;
		camera.transform.position = new Vector3(0f, 0f, -10f);

		GameObject managers = new GameObject("Managers");
		DifficultyManager difficulty = managers.AddComponent<DifficultyManager>();
		difficulty.m_glintMin = 10f;
		difficulty.m_glintMax = 60f;
		difficulty.m_glintDefault = 20f;
		difficulty.m_glintAdvanced = 40f;
		difficulty.m_textCluesDefault = true;
		difficulty.m_customCursorDefault = true;
		difficulty.m_customCursorAdvanced = true;
		difficulty.m_altSubtitles = new SubtitledAudio[0];
		managers.AddComponent<AudioManager>();
		managers.AddComponent<HybridInput>();

		GameObject blocker = new GameObject("Input Blocker", typeof(BoxCollider));
		((BoxCollider)blocker.collider).size = new Vector3(1024f, 768f, 1f);

		GameObject guiObject = new GameObject("SystemGUI");
		SystemGUI gui = guiObject.AddComponent<SystemGUI>();
		gui.m_guiSkin = ScriptableObject.CreateInstance<GUISkin>();
		gui.m_guiTransitionDuration = 0.25f;
		gui.m_inputBlocker = blocker.collider;
		gui.m_titleSceneName = kName;
		gui.m_buttonClickSounds = new AudioClip[] { AudioClip.Create("Click", 4410, 1, 44100, false, false) };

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
		EngineHost.SetField(mainMenu.GetComponent<OptionControlled>(), "m_option", s_extrasOption);

		ProfileMenu profiles = AddModule<ProfileMenu>(guiObject, "Profiles");
		EngineHost.SetField(profiles, "m_maxProfiles", 5);
		ProfileCreateWindow create = AddModule<ProfileCreateWindow>(guiObject, "New Profile");
		EngineHost.SetField(create, "m_maxNameLength", 16);
		AddModule<ProfileDeleteWindow>(guiObject, "Delete Profile");
		WelcomeBox welcome = AddModule<WelcomeBox>(guiObject, "Welcome");
		EngineHost.SetField(welcome, "m_welcomeWindowStyle", "WelcomeBox");
		EngineHost.SetField(welcome, "m_area", MakeAsset<ScriptableRect>("WelcomeArea"));
		AddModule<SureToQuitWindow>(guiObject, "Sure To Quit");
		AddModule<CELockedWindow>(guiObject, "Extras Locked");
		AddModule<CorruptProfileWindow>(guiObject, "Corrupt Profile");
		AddModule<DifficultyMenu>(guiObject, "Difficulty");
		AddModule<InGameMenu>(guiObject, "In-Game Menu");
		AddModule<NoWindowedMode>(guiObject, "No Windowed Mode");

		GameObject title = new GameObject("Title Screen");
		EngineHost.SetField(title.AddComponent<TitleScreenLauncher>(), "m_delayBeforeMenuAppears", 1f);
	}

	private static T AddModule<T>(GameObject gui, string name) where T : Component
	{
		GameObject module = new GameObject(name);
		module.transform.parent = gui.transform;
		return module.AddComponent<T>();
	}
}
