/*
 * Drives whole scenes through the engine host to check scene changes, node badges and the logo
 * parade, credits and extras scenes. Each test registers or builds scenes, advances simulated time
 * with RunSeconds or RunFrames, clicks at world positions, and reads the results from the host's
 * Log and its Requests list, such as the LoadLevel lines. The private builders share the camera,
 * fader and SystemGUI setup. Cover finds the scene's fader with FindObjectOfType, so any scene it
 * is used on has to have gone through MakeFader.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Scene changes, nodes and the scenes the example does not write (logo parade, credits, extras),
/// built as those scenes hold their objects: a camera showing one world unit a pixel.
/// </summary>
public class SceneFlowTests : GameTest
{
	/// <summary>
	/// Click points shared by the buttons BuildExtras places and the clicks the tests send. Back
	/// and Next serve both the gallery and the wallpapers, so a click there reaches only the button
	/// whose set is showing.
	/// </summary>
	private static readonly Vector3 kBack = new Vector3(-300f, -300f, 0f);
	private static readonly Vector3 kNext = new Vector3(300f, -300f, 0f);
	private static readonly Vector3 kThumb = new Vector3(0f, 100f, 0f);
	private static readonly Vector3 kGalleryTab = new Vector3(-450f, 300f, 0f);
	private static readonly Vector3 kWallpaperTab = new Vector3(-450f, 150f, 0f);
	private static readonly Vector3 kBonus = new Vector3(-450f, 0f, 0f);
	private static readonly Vector3 kMainMenu = new Vector3(-450f, -150f, 0f);

	#region Scenes

	/// <summary>
	/// The 0.25 s fade time is what the scene change test's timing rests on: at 0.1 s into a change
	/// no level is requested yet, and by 0.35 s it is.
	/// </summary>
	private static void MakeFader()
	{
		GameObject fader = new GameObject("Fader", typeof(MeshRenderer));
		fader.renderer.sharedMaterial = new Material(Shader.Find("Fader"));
		fader.AddComponent<FullscreenFader>().m_fadeTime = 0.25f;
	}

	/// <summary>
	/// What a game scene holds: camera, managers, SystemGUI, the cover; with a node, the node.
	/// </summary>
	private static GameObject BuildGameScene(bool node)
	{
		MakePlainCamera();
		MakeFader();
		MakeSystemGUI();
		// With false the result is null, and the extras and end scene builders ignore it.
		return node ? new GameObject("Node", typeof(Node)) : null;
	}

	/// <summary>
	/// The colour of the scene's cover, without its alpha.
	/// </summary>
	private static Color Cover()
	{
		// renderer.material is read rather than sharedMaterial because that is the instance whose
		// colour the checks expect to change.
		Color colour = ((FullscreenFader)Object.FindObjectOfType(typeof(FullscreenFader))).renderer.material.color;
		// Dropping alpha lets a check match the cover's hue at any point of its fade, since this
		// constructor sets alpha to 1. For example, white at alpha 0.4, (1,1,1,0.4), becomes
		// (1,1,1,1) and equals Color.white.
		return new Color(colour.r, colour.g, colour.b);
	}

	private static string LastRequest()
	{
		// When nothing has been requested yet, the index here is -1.
		return EngineHost.Requests[EngineHost.Requests.Count - 1];
	}

	#endregion

	[Fact]
	public void TheLogoParadeShowsEachLogoAndAClickSkipsOneOnlyAfterItsMinimumTime()
	{
		// Without its animation the parade says so and goes straight on.
		EngineHost.BuildScene(delegate
		{
			// Only the next scene is set and there is no animation, so the parade takes its
			// missing-animation path and, within 0.1 s, both logs and requests the next level.
			EngineHost.SetField(new GameObject("Broken Parade").AddComponent<DynamicLogoParade>(), "m_nextScene", "Broken");
		});
		EngineHost.RunSeconds(0.1f);
		Assert.Contains("Error: Missing animation; skipping logo parade", EngineHost.Log);
		Assert.Contains("LoadLevel Broken", EngineHost.Requests);

		Renderer screen = null;
		EngineHost.BuildScene(delegate
		{
			MakePlainCamera();
			MakeFader();
			new GameObject("Input").AddComponent<HybridInput>();
			// The 700-unit box is centred on the origin, so the later clicks at Vector3.zero fall
			// inside it.
			GameObject logo = Box("Logo", Vector3.zero, 700f);
			screen = logo.renderer;
			screen.sharedMaterial = new Material(Shader.Find("Logo"));
			// Each logo runs on this 2 s clip. Timeline: the click at 0.2 s comes before the 0.5 s
			// minimum, the click at 0.7 s moves to the next logo, and the title is requested
			// between the checks at 2.2 s and 3.2 s.
			logo.AddComponent<Animation>().clip = EngineHost.CreateAnimationClip("LogoFade", 2f);
			DynamicLogoParade parade = logo.AddComponent<DynamicLogoParade>();
			EngineHost.SetField(parade, "m_animation", logo.animation);
			EngineHost.SetField(parade, "m_renderer", screen);
			EngineHost.SetField(parade, "m_nextScene", TitleScene.kName);
			EngineHost.SetField(parade, "m_minShowTime", 0.5f);
		});
		EngineHost.RunSeconds(0.2f);
		Assert.Contains("Found 2 logos to display.", EngineHost.Log);
		// first is taken from the same renderer.material that is compared later, so Same and
		// NotSame show whether the parade changed the texture.
		Texture first = screen.material.mainTexture;
		Assert.NotNull(first);

		// Too early: the click is dropped, not kept for later.
		EngineHost.ClickWorld(Vector3.zero);
		EngineHost.RunSeconds(0.5f);
		Assert.Same(first, screen.material.mainTexture);
		EngineHost.ClickWorld(Vector3.zero);
		// The second click acts at once, with no time run in between.
		Assert.NotSame(first, screen.material.mainTexture);

		EngineHost.RunSeconds(1.5f);
		Assert.DoesNotContain("LoadLevel " + TitleScene.kName, EngineHost.Requests);
		EngineHost.RunSeconds(1f);
		Assert.Contains("LoadLevel " + TitleScene.kName, EngineHost.Requests);
	}

	[Fact]
	public void ScenesChangeThroughBlackOrWhiteAndAGameSceneBecomesWherePlayResumes()
	{
		StartWithProfile("Ann");
		// Both scenes are game scenes with a node, and the current location var follows each load,
		// as the checks after Play and after the white change show.
		EngineHost.RegisterScene(TitleScene.kStartScene, delegate { BuildGameScene(true); });
		EngineHost.RegisterScene("Lighthouse", delegate { BuildGameScene(true); });
		Click("MainMenu_PlayButton");
		Assert.Equal(TitleScene.kStartScene, StateManager.CurrentLocationVar().Value);
		Assert.False(FullscreenFader.Visible);

		// A change through white puts the cover up first and asks for the level only once the fade
		// has run, not at 0.1 s but by 0.35 s.
		SceneLoader.LoadSceneThroughWhite("Lighthouse");
		EngineHost.RunSeconds(0.1f);
		Assert.True(FullscreenFader.Visible);
		Assert.DoesNotContain("LoadLevel Lighthouse", EngineHost.Requests);
		EngineHost.RunSeconds(0.25f);
		Assert.Contains("LoadLevel Lighthouse", EngineHost.Requests);
		Assert.Equal("Lighthouse", StateManager.CurrentLocationVar().Value);
		Assert.Equal(Color.white, Cover());
		Assert.True(FullscreenFader.Visible);
		// After the load the cover is still up and has faded out again within 0.5 s.
		EngineHost.RunSeconds(0.5f);
		Assert.False(FullscreenFader.Visible);

		// Back at the title through black, Play goes to Lighthouse, the last location stored, and
		// not to the start scene.
		SceneLoader.LoadSceneThroughBlack(TitleScene.kName);
		EngineHost.RunSeconds(0.1f);
		Assert.Equal(Color.black, Cover());
		EngineHost.RunSeconds(2.5f);
		Click("MainMenu_PlayButton");
		Assert.Equal("LoadLevel Lighthouse", LastRequest());
	}

	[Fact]
	public void CreditsPageThroughWithSpoilersHiddenUntilTheGameIsDoneThenLeaveThroughWhite()
	{
		// Credits reads this flag when the scene starts. It is false on the first pass and is set
		// before the second load.
		StateBool spoilers = Asset<StateBool>("GameComplete");
		EngineHost.RegisterScene(TitleScene.kCreditsScene, delegate
		{
			MakePlainCamera();
			MakeFader();
			new GameObject("Lockout").AddComponent<SkippableLockout>();
			Credits credits = new GameObject("Credits").AddComponent<Credits>();
			// These short waits put the first page up by 0.3 s and the next by 0.6 s. Ten seconds
			// later the credits have ended and left for Outro.
			credits.m_exitToLevel = "Outro";
			credits.m_initialWait = 0.1f;
			credits.m_fadeTime = 0.1f;
			credits.m_baseDelay = 0.1f;
			credits.m_perNameDelay = 0.01f;
			credits.m_skin = ScriptableObject.CreateInstance<GUISkin>();
			credits.m_headingStyle = "CreditsHeading";
			credits.m_nameStyle = "CreditsName";
			credits.m_showSpoilerCreditsVar = spoilers;
		});
		Application.LoadLevel(TitleScene.kCreditsScene);
		EngineHost.RunSeconds(0.3f);
		Assert.True(Shows("The Chronicles of Scarlett Frost:"));
		Assert.True(Shows("Theatre of the Absurd"));
		Assert.False(Shows("To Be Continued..."));
		EngineHost.RunSeconds(0.3f);
		Assert.True(Shows("Example Games"));
		Assert.False(Shows("Theatre of the Absurd"));
		EngineHost.RunSeconds(10f);
		Assert.Contains("LoadLevel Outro", EngineHost.Requests);
		Assert.Equal(Color.white, Cover());

		// Once the game is done the spoiler page comes first; a held lockout keeps the scene.
		spoilers.Value = true;
		Application.LoadLevel(TitleScene.kCreditsScene);
		EngineHost.RunSeconds(0.3f);
		Assert.True(Shows("To Be Continued..."));
		Assert.False(Shows("The Chronicles of Scarlett Frost:"));
		// With the lockout held through 10 s, the newest request is still this second credits load
		// and not Outro.
		SkippableLockout.Add();
		EngineHost.RunSeconds(10f);
		Assert.Equal("LoadLevel " + TitleScene.kCreditsScene, LastRequest());
	}

	[Fact]
	public void ANodesBadgeShowsOnceAllItsStatesAreSetAnimatedWhenThatHappensInPlay()
	{
		StartTitle();
		StateBool crate = Asset<StateBool>("CrateOpened");
		StateBool key = Asset<StateBool>("KeyFound");
		// The registered builder captures this variable, so setting it before a later load changes
		// only how that load's node is set up.
		bool titleInitOnly = false;
		// Each load reassigns this to the new scene's badge animation.
		Animation badge = null;
		EngineHost.RegisterScene("Dock", delegate
		{
			GameObject node = BuildGameScene(true);
			node.GetComponent<Node>().m_titleInitOnly = titleInitOnly;
			node.AddComponent<NodeComplete>().m_checks = new StateVariableChecker[] { new StateVariableChecker(crate), new StateVariableChecker(key) };
			GameObject badgeObject = new GameObject("Badge", typeof(MeshRenderer), typeof(Animation));
			badgeObject.renderer.sharedMaterial = new Material(Shader.Find("Badge"));
			badge = badgeObject.animation;
			badge.playAutomatically = false;
			badge.clip = EngineHost.CreateAnimationClip("BadgeShine", 1f);
			badgeObject.AddComponent<NodeCompleteBadge>();
		});
		Application.LoadLevel("Dock");
		EngineHost.RunSeconds(0.1f);
		// Right after loading with neither state set, the badge is posed at the start of its clip
		// and not played.
		Assert.Same(badge.clip, EngineHost.GetField(badge, "m_sampledClip"));
		Assert.Equal(0f, EngineHost.GetField(badge, "m_sampledTime"));
		crate.Value = true;
		// With only one of the node's two checks met, nothing plays.
		Assert.False(badge.isPlaying);
		// Disabled and enabled again, the node still hears its states.
		Behaviour complete = (Behaviour)Object.FindObjectOfType(typeof(NodeComplete));
		complete.enabled = false;
		complete.enabled = true;
		key.Value = true;
		// The second state completes the set, and the badge plays within the same call, with no
		// time run.
		Assert.True(badge.isPlaying);

		Application.LoadLevel("Dock");
		EngineHost.RunSeconds(0.1f);
		Assert.False(badge.isPlaying);
		// Loading again with both states already set poses the badge at 1 s, the end of its clip,
		// and does not play it.
		Assert.Equal(1f, EngineHost.GetField(badge, "m_sampledTime"));

		titleInitOnly = true;
		Application.LoadLevel("Dock");
		EngineHost.RunSeconds(0.1f);
		// The states persist between loads, so the only difference on this load is the flag, and
		// with it nothing samples the badge.
		Assert.Null(EngineHost.GetField(badge, "m_sampledClip"));
	}

	[Fact]
	public void FinishingUnlocksTheExtrasWhoseGalleryWallpapersAndBonusChapterDoTheirJobs()
	{
		StartWithProfile("Ann");
		EngineHost.RegisterScene(TitleScene.kStandardEndScene, delegate
		{
			BuildGameScene(false);
			// The end scene needs no node, only the component that unlocks the extras.
			new GameObject("Unlock").AddComponent<UnlockExtras>();
		});
		((StateBool)StateManager.FindVariable("StandardEditionComplete")).Value = true;
		ProfileManager.CurrentProfile.Save();
		Click("MainMenu_PlayButton");
		Assert.Equal("LoadLevel " + TitleScene.kStandardEndScene, LastRequest());

		Restart();
		StateBool started = Asset<StateBool>("BonusStarted");
		StateBool complete = Asset<StateBool>("BonusComplete");
		EngineHost.RegisterScene(TitleScene.kExtrasScene, delegate { BuildExtras(started, complete); });
		EngineHost.RegisterScene("Bonus1", delegate { BuildGameScene(true); });
		EngineHost.RegisterScene("Bonus2", delegate { BuildGameScene(true); });
		StartTitle();
		Click("MainMenu_ExtrasButton");
		Assert.Equal("LoadLevel " + TitleScene.kExtrasScene, LastRequest());

		// The test keeps the gallery's pages and blocker to watch which of them are active.
		GameObject[] pages = ((PhotoGallery)Object.FindObjectOfType(typeof(PhotoGallery))).m_pages;
		GameObject blocker = ((PhotoGallery)Object.FindObjectOfType(typeof(PhotoGallery))).m_fullBlocker;
		Transform display = GameObject.Find("Display").transform;
		Assert.True(pages[0].active);
		// GameObject.Find returns only active objects, and UnityEngine.Object turns null into
		// false, so this checks that Back is hidden on the first page.
		Assert.False(GameObject.Find("Gallery Back"));
		EngineHost.ClickWorld(kNext);
		Assert.True(pages[1].active && !pages[0].active);
		Assert.False(GameObject.Find("Gallery Next"));
		// The hidden Next button takes no click.
		EngineHost.ClickWorld(kNext);
		Assert.True(pages[1].active);

		// Page 1's thumb has index 1, so it instantiates a clone of Art 1 under Display and raises
		// the blocker.
		EngineHost.ClickWorld(kThumb);
		Assert.Equal("Art 1(Clone)", display.GetChild(0).name);
		Assert.True(blocker.active);
		// While the art shows, a click anywhere only closes it.
		EngineHost.ClickWorld(kBack);
		Assert.Equal(0, display.childCount);
		Assert.False(blocker.active);
		Assert.True(pages[1].active);

		// The wallpaper tab hides the gallery page. The thumb spot then belongs to the wallpaper
		// page and requests SetWallpapers with that page's file name.
		EngineHost.ClickWorld(kWallpaperTab);
		Assert.False(pages[1].active);
		EngineHost.ClickWorld(kThumb);
		Assert.Equal("SetWallpapers.Set Wallpaper0.jpg", LastRequest());
		EngineHost.ClickWorld(kNext);
		EngineHost.ClickWorld(kThumb);
		Assert.Equal("SetWallpapers.Set Wallpaper1.jpg", LastRequest());
		EngineHost.ClickWorld(kGalleryTab);
		// Back on the gallery tab, the gallery is still on page 1 and the wallpaper pages are
		// hidden again.
		Assert.True(pages[1].active);
		Assert.False(GameObject.Find("Wallpaper 1"));

		// The bonus chapter: its start, then where it was left, then its end.
		EngineHost.ClickWorld(kBonus);
		EngineHost.RunSeconds(1f);
		// Before the chapter is started, the bonus button loads its start scene and records it as
		// the location.
		Assert.Equal("LoadLevel Bonus1", LastRequest());
		Assert.Equal("Bonus1", StateManager.CurrentLocationVar().Value);
		started.Value = true;
		Node.LoadNode("Bonus2");
		EngineHost.RunSeconds(1f);
		Assert.Equal("Bonus2", StateManager.CurrentLocationVar().Value);
		SceneLoader.LoadSceneThroughBlack(TitleScene.kExtrasScene);
		EngineHost.RunSeconds(1f);
		EngineHost.ClickWorld(kBonus);
		EngineHost.RunSeconds(1f);
		// Once started, the button returns to the stored location, Bonus2, which was reached
		// through Node.LoadNode.
		Assert.Equal("LoadLevel Bonus2", LastRequest());
		complete.Value = true;
		SceneLoader.LoadSceneThroughBlack(TitleScene.kExtrasScene);
		EngineHost.RunSeconds(1f);
		EngineHost.ClickWorld(kBonus);
		EngineHost.RunSeconds(1f);
		// Once the chapter is complete, the end scene is loaded in place of the stored location.
		Assert.Equal("LoadLevel BonusEnd", LastRequest());

		EngineHost.ClickWorld(kMainMenu);
		EngineHost.RunSeconds(2.5f);
		// Main Menu loads the title, and its Play button shows by 2.5 s.
		Assert.True(Shows("MainMenu_PlayButton"));
	}

	/// <summary>
	/// The extras scene: tabs for the gallery and the wallpapers, their pages and page buttons,
	/// the bonus chapter's button and the way back to the main menu.
	/// </summary>
	private static void BuildExtras(StateBool started, StateBool complete)
	{
		BuildGameScene(false);
		PhotoGallery gallery = new GameObject("Gallery").AddComponent<PhotoGallery>();
		gallery.m_galleryOn = true;
		gallery.m_pages = new GameObject[] { new GameObject("Gallery 0"), new GameObject("Gallery 1") };
		gallery.m_conceptArtPrefabs = new GameObject[] { new GameObject("Art 0"), new GameObject("Art 1") };
		gallery.m_displayObject = new GameObject("Display");
		// While shown, this 2000-unit box takes the click at kBack, as the gallery checks show, so
		// it only closes the art.
		gallery.m_fullBlocker = Box("Photo Blocker", new Vector3(0f, 0f, -1f), 2000f);
		gallery.m_fullBlocker.AddComponent<PhotoGalleryBlocker>();
		// Only the second button is set to Next. The first keeps its default type and acts as
		// Back.
		gallery.m_navButtons = new PhotoGalleryNavButton[] { Box("Gallery Back", kBack, 100f).AddComponent<PhotoGalleryNavButton>(), Box("Gallery Next", kNext, 100f).AddComponent<PhotoGalleryNavButton>() };
		gallery.m_navButtons[1].m_navType = PhotoGalleryNavButton.NavType.Next;
		Wallpapers wallpapers = new GameObject("Wallpapers").AddComponent<Wallpapers>();
		wallpapers.m_pages = new GameObject[] { new GameObject("Wallpapers 0"), new GameObject("Wallpapers 1") };
		wallpapers.m_navButtons = new WallpapersNavButton[] { Box("Wallpaper Back", kBack, 100f).AddComponent<WallpapersNavButton>(), Box("Wallpaper Next", kNext, 100f).AddComponent<WallpapersNavButton>() };
		wallpapers.m_navButtons[1].m_navType = WallpapersNavButton.NavType.Next;
		// Each page gets its own thumb at kThumb, so only the shown page's thumb answers a click
		// there. Gallery thumbs carry the art index, and wallpaper buttons carry the file name.
		for (int i = 0; i < 2; i++)
		{
			Box("Thumb " + i, kThumb, 100f, gallery.m_pages[i].transform).AddComponent<PhotoGalleryThumb>().m_photoIndex = i;
			Box("Wallpaper " + i, kThumb, 100f, wallpapers.m_pages[i].transform).AddComponent<WallpapersButton>().m_fileName = "Wallpaper" + i + ".jpg";
		}

		Box("Concept Art Tab", kGalleryTab, 100f).AddComponent<ExtrasConceptArtButton>();
		Box("Wallpaper Tab", kWallpaperTab, 100f).AddComponent<ExtrasWallpaperButton>();
		ExtrasBonusChapterButton bonus = Box("Bonus Chapter", kBonus, 100f).AddComponent<ExtrasBonusChapterButton>();
		bonus.m_CEHasBeenStarted = started;
		bonus.m_CECompleteVar = complete;
		bonus.m_CEStartSceneName = "Bonus1";
		bonus.m_CEEndSceneName = "BonusEnd";
		// The bonus button reads this var to resume a started chapter where it was left.
		bonus.m_locationStateVar = StateManager.CurrentLocationVar();
		Box("Main Menu", kMainMenu, 100f).AddComponent<ExtrasMainMenuButton>().m_mainMenuScene = TitleScene.kName;
	}
}
