using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Game state kept with the profile, action queues, skipping and the queue actions.
/// </summary>
public class StateAndQueueTests : GameTest
{
	/// <summary>
	/// A game scene's clock hand following its state int, as the scene loads it after the profile.
	/// </summary>
	private static ClockHandMainScene BuildHand()
	{
		ClockHandMainScene hand = null;
		EngineHost.BuildScene(delegate
		{
			hand = new GameObject("Clock Hand").AddComponent<ClockHandMainScene>();
			hand.m_rotationStateVar = Asset<StateInt>("ClockAngle");
			EngineHost.SetField(new GameObject("Ring").AddComponent<RingAngleSync>(), "m_ringAngleStateVar", hand.m_rotationStateVar);
		});
		EngineHost.RunFrames(1, 1f / 30f);
		return hand;
	}

	private string SavedState(string profile)
	{
		return File.ReadAllText(Path.Combine(ProfileManager.ProfilesFolder, profile, "state"));
	}

	private static SpriteUV MakeUV(string name, float x)
	{
		SpriteUV uv = Asset<SpriteUV>(name);
		uv.m_rect = new Rect(x, 0f, 0.5f, 1f);
		return uv;
	}

	[Fact]
	public void StateReachesItsSubscribersAndIsKeptWithItsProfileOnly()
	{
		StartWithProfile("Ann");
		ClockHandMainScene hand = BuildHand();
		hand.m_rotationStateVar.Value = 90;
		Assert.Equal(90f, hand.transform.localEulerAngles.z, 2);
		EngineHost.RunFrames(1, 1f / 30f);
		Assert.Equal(90f, GameObject.Find("Ring").transform.localEulerAngles.z, 2);
		int seed = StateManager.HOSeed();
		StateManager.CurrentLocationVar().Value = "Lighthouse";

		SaveAndRestart();
		StartTitle();
		Assert.Equal(90f, BuildHand().transform.localEulerAngles.z, 2);
		Assert.Equal(seed, StateManager.HOSeed());

		Restart();
		StartTitle();
		AddProfile("Bob");
		hand = BuildHand();
		Assert.Equal(0f, hand.transform.localEulerAngles.z, 2);
		Assert.Equal(string.Empty, StateManager.CurrentLocationVar().Value);
		Click("MainMenu_ProfilesButton");
		Click("Ann");
		Assert.Equal(90f, hand.transform.localEulerAngles.z, 2);
		Click("General_OK_Button");
		Click("MainMenu_PlayButton");
		Assert.Contains("LoadLevel Lighthouse", EngineHost.Requests);
	}

	[Fact]
	public void AMatchingCombinationStartsItsCriticalQueueOnlyThenAndItsEndSavesTheProfile()
	{
		StartWithProfile("Ann");
		ActionQueue queue = MakeQueue("Opened");
		queue.m_requiresCritical = true;
		PlayAnimationAction open = AddAnimation(queue, "Open", 1f);
		IntCombinationChecker checker = null;
		EngineHost.BuildScene(delegate
		{
			checker = new GameObject("Lock").AddComponent<IntCombinationChecker>();
			checker.m_stateVars = new StateInt[] { Asset<StateInt>("Dial1"), Asset<StateInt>("Dial2") };
			checker.m_combination = new int[] { 3, 5 };
			checker.m_actionQueueOnCompleted = queue;
		});
		EngineHost.RunSeconds(0.1f);

		queue.StartActionQueue();
		EngineHost.RunSeconds(0.1f);
		Assert.False(Plays(open));
		Assert.Contains("Error: Critical-Requiring Action Queue Opened started without being Critical. Aborting.", EngineHost.Log);

		checker.m_stateVars[0].Value = 3;
		EngineHost.RunSeconds(0.1f);
		Assert.False(Plays(open));
		checker.m_stateVars[1].Value = 5;
		EngineHost.RunSeconds(0.5f);
		Assert.True(Plays(open));
		Assert.True(queue.IsCritical);
		Assert.DoesNotContain("Dial2=5", SavedState("Ann"));
		EngineHost.RunSeconds(1f);
		Assert.False(queue.IsCritical);
		Assert.Contains("Dial2=5", SavedState("Ann"));

		checker.m_combination = new int[] { 3 };
		checker.m_stateVars[1].Value = 5;
		EngineHost.RunSeconds(0.5f);
		Assert.False(Plays(open));
		Assert.Contains("IntCombinationChecker::OnStateChange - number of state ints doesn't match the length of the combination", EngineHost.Log);
	}

	[Fact]
	public void StepsPlayInOrderAWaitingStepHoldsTheQueueAndTheEndKeepsOrResetsClips()
	{
		StartWithProfile("Ann");
		ActionQueue queue = MakeQueue("Door");
		PlayAnimationAction open = AddAnimation(queue, "Open", 1f);
		open.m_persistIfNotSkipped = false;
		PlayAnimationAction swing = AddAnimation(queue, "Swing", 2f);
		swing.m_wait = false;
		PlayAnimationAction light = AddAnimation(queue, "Light", 1f);
		queue.StartActionQueue();

		EngineHost.RunSeconds(0.5f);
		Assert.True(Plays(open));
		Assert.False(Plays(swing));
		EngineHost.RunSeconds(0.7f);
		Assert.True(Plays(swing));
		Assert.True(Plays(light));
		EngineHost.RunSeconds(1f);
		Assert.False(Plays(light));
		Assert.True(Plays(swing));
		Assert.Equal("Open@0", Posed(open.m_animation));
		Assert.Null(Posed(light.m_animation));
	}

	[Fact]
	public void ALaunchedQueuePlaysBeforeItsParentGoesOnAndIsMadeCriticalWhenItNeedsIt()
	{
		StartWithProfile("Ann");
		ActionQueue child = MakeQueue("Child");
		child.m_requiresCritical = true;
		PlayAnimationAction first = AddAnimation(child, "First", 1f);
		ActionQueue parent = MakeQueue("Parent");
		AddStep<LaunchActionAction>(parent).m_actionQueueToLaunch = child;
		PlayAnimationAction after = AddAnimation(parent, "After", 1f);
		StateManager.CurrentLocationVar().Value = "Garden";
		parent.StartActionQueue();

		EngineHost.RunSeconds(0.5f);
		Assert.True(Plays(first));
		Assert.True(child.IsCritical);
		Assert.False(Plays(after));
		EngineHost.RunSeconds(0.7f);
		Assert.True(Plays(after));
		Assert.Contains("CurrentLocation=Garden", SavedState("Ann"));

		// A critical queue launching one that needs no criticality saves once that has played.
		ActionQueue door = MakeQueue("Door");
		door.m_requiresCritical = true;
		AddStep<LaunchActionAction>(door).m_actionQueueToLaunch = Queue("Creak", 1f);
		AddAnimation(door, "Swing", 5f);
		StateManager.CurrentLocationVar().Value = "Hall";
		door.MakeCritical();
		door.StartActionQueue();
		EngineHost.RunSeconds(1.5f);
		Assert.Contains("CurrentLocation=Hall", SavedState("Ann"));
	}

	[Fact]
	public void ACinematicFadesInAndHoldsTheQueueUntilTheMovieEnds()
	{
		StartWithProfile("Ann");
		ActionQueue queue = MakeQueue("Intro");
		CinematicAction movie = AddStep<CinematicAction>(queue);
		movie.m_movieClip = EngineHost.CreateMovieTexture("Intro", 2f);
		movie.m_renderTarget = new GameObject("Screen").AddComponent<MeshRenderer>();
		movie.m_renderTarget.sharedMaterial = new Material(Shader.Find("x"));
		PlayAnimationAction after = AddAnimation(queue, "After", 1f);
		EngineHost.RunSeconds(0.1f);
		Assert.Equal(0f, movie.m_renderTarget.material.color.a);

		queue.StartActionQueue();
		EngineHost.RunSeconds(0.5f);
		Assert.True(movie.m_movieClip.isPlaying);
		Assert.Same(movie.m_movieClip, movie.m_renderTarget.material.mainTexture);
		Assert.InRange(movie.m_renderTarget.material.color.a, 0.3f, 0.7f);
		Assert.False(Plays(after));
		EngineHost.RunSeconds(1.7f);
		Assert.False(movie.m_movieClip.isPlaying);
		Assert.Equal(1f, movie.m_renderTarget.material.color.a);
		Assert.True(Plays(after));
	}

	[Fact]
	public void TurningTutorialsOffIsSavedAndThenTheTutorialSkipQueuePlays()
	{
		StartWithProfile("Ann");
		Assert.False(Plays(StartTutorial()));

		ActionQueue choice = MakeQueue("No Tutorials");
		AddStep<TutorialEnablerAction>(choice).m_enable = false;
		choice.StartActionQueue();
		EngineHost.RunSeconds(0.5f);
		Restart();
		StartTitle();
		Assert.False(DifficultyManager.s_tutorialsEnabled);

		Assert.True(Plays(StartTutorial()));
	}

	/// <summary>
	/// Plays a tutorial whose skipper starts its skip queue, which is returned.
	/// </summary>
	private static ActionQueue StartTutorial()
	{
		ActionQueue skipTutorial = Queue("Hide", 1f);
		ActionQueue tutorial = MakeQueue("Tutorial");
		AddStep<TutorialSkipperAction>(tutorial).m_skipTutorialAQ = skipTutorial;
		tutorial.StartActionQueue();
		EngineHost.RunSeconds(0.5f);
		return skipTutorial;
	}

	[Fact]
	public void GoingToTheQuitUrlOpensItAndQuitsButNotForAnAddressThatIsNotWeb()
	{
		StartWithProfile("Ann");
		string file = Path.Combine(Application.streamingAssetsPath, GoToURLAction.kUrlFilePath);
		string shipped = File.ReadAllText(file);
		ActionQueue queue = MakeQueue("Quit");
		AddStep<GoToURLAction>(queue);
		try
		{
			File.WriteAllText(file, "ftp://example.com/\n");
			queue.StartActionQueue();
			EngineHost.RunSeconds(0.1f);
			Assert.False(EngineHost.QuitRequested);
			Assert.Empty(EngineHost.Requests.FindAll(delegate(string r) { return r.StartsWith("OpenURL"); }));
		}
		finally
		{
			File.WriteAllText(file, shipped);
		}

		queue.StartActionQueue();
		EngineHost.RunSeconds(0.1f);
		Assert.Contains("OpenURL " + shipped.Trim(), EngineHost.Requests);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void TheSkipButtonShowsWhileASkippableQueuePlaysAndASkipEndsItInItsEndState()
	{
		SkipButton skip = null;
		InputRecorder hotspot = null;
		SkippableLockout lockout = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			skip = Box("Skip", new Vector3(450f, -330f, -2f), 100f).AddComponent<SkipButton>();
			skip.m_fadeTime = 0.2f;
			Sprite sprite = skip.gameObject.AddComponent<Sprite>();
			sprite.m_spriteUV = MakeUV("SkipUV", 0f);
			hotspot = Box("Hotspot", Vector3.zero, 100f).AddComponent<InputRecorder>();
			lockout = Box("Lockout", new Vector3(0f, 0f, -1f), 1024f).AddComponent<SkippableLockout>();
			lockout.gameObject.AddComponent<FullScreenSkipArea>();
			lockout.gameObject.layer = Layer.kIgnore;
		});
		Sprite picture = Box("Picture", new Vector3(-300f, 0f, 0f), 100f).AddComponent<Sprite>();
		ActionQueue queue = MakeQueue("Scene");
		queue.m_skippable = true;
		CinematicAction movie = AddStep<CinematicAction>(queue);
		movie.m_movieClip = EngineHost.CreateMovieTexture("Intro", 5f);
		movie.m_renderTarget = (MeshRenderer)picture.renderer;
		SetSpriteUVAction show = AddStep<SetSpriteUVAction>(queue);
		show.m_target = picture;
		show.m_uv = MakeUV("Shown", 0.5f);
		show.m_time = 2f;
		PlayAnimationAction open = AddAnimation(queue, "Open", 3f);
		EngineHost.RunSeconds(0.5f);
		Assert.False(skip.renderer.enabled);
		EngineHost.ClickWorld(skip.transform.position);
		EngineHost.RunSeconds(0.5f);

		queue.StartActionQueue();
		EngineHost.RunSeconds(0.5f);
		Assert.True(skip.renderer.enabled);
		Assert.Equal(Layer.kDefault, skip.gameObject.layer);
		EngineHost.ClickWorld(skip.transform.position);
		EngineHost.RunSeconds(0.5f);
		Assert.False(movie.m_movieClip.isPlaying);
		Assert.Same(show.m_uv, picture.GetSpriteUV());
		Assert.Equal("Open@3", Posed(open.m_animation));
		Assert.False(skip.renderer.enabled);
		Assert.Equal(Layer.kIgnore, skip.gameObject.layer);

		// A hotspot's queue under the lockout: the click that starts it does not skip it.
		ActionQueue locked = MakeQueue("Locked");
		locked.m_skippable = true;
		locked.m_lockout = true;
		PlayAnimationAction close = AddAnimation(locked, "Close", 3f);
		MultiItemHotspot door = Box("Door", new Vector3(-300f, 200f, 0f), 100f).AddComponent<MultiItemHotspot>();
		door.m_inventoryItems = new InventoryItem[] { Asset<InventoryItem>("Key") };
		door.m_inventoryItems[0].m_disablers = new StateBool[] { Asset<StateBool>("KeyUsed") };
		door.m_onClickedActionQueue = locked;
		EngineHost.ClickWorld(door.transform.position);
		EngineHost.RunSeconds(0.5f);
		Assert.True(SkippableLockout.Active);
		Assert.Null(Posed(close.m_animation));
		EngineHost.ClickWorld(hotspot.transform.position);
		EngineHost.RunSeconds(0.5f);
		Assert.Empty(hotspot.m_messages);
		Assert.Equal("Close@3", Posed(close.m_animation));
		Assert.False(SkippableLockout.Active);
		EngineHost.ClickWorld(hotspot.transform.position);
		EngineHost.RunSeconds(0.5f);
		Assert.Contains("Up 0,0", hotspot.m_messages);

		// Played again, the skipped step holds its queue.
		EngineHost.ClickWorld(door.transform.position);
		EngineHost.RunSeconds(0.5f);
		Assert.True(SkippableLockout.Active);
	}

	[Fact]
	public void ASpriteStepSetsOrFadesAndAFadeThatWaitsHoldsTheQueue()
	{
		EngineHost.BuildScene(MakeCamera);
		Sprite picture = Box("Picture", Vector3.zero, 100f).AddComponent<Sprite>();
		ActionQueue queue = MakeQueue("Pictures");
		SetSpriteUVAction set = AddStep<SetSpriteUVAction>(queue);
		set.m_target = picture;
		set.m_uv = MakeUV("First", 0f);
		SetSpriteUVAction fade = AddStep<SetSpriteUVAction>(queue);
		fade.m_target = picture;
		fade.m_uv = MakeUV("Second", 0.5f);
		fade.m_time = 1f;
		PlayAnimationAction after = AddAnimation(queue, "After", 1f);
		queue.StartActionQueue();

		EngineHost.RunSeconds(0.2f);
		Assert.Same(set.m_uv, picture.GetSpriteUV());
		Assert.True(picture.renderer.material.color.a < 1f);
		Assert.False(Plays(after));
		EngineHost.RunSeconds(1f);
		Assert.Same(fade.m_uv, picture.GetSpriteUV());
		Assert.Equal(new Vector2(0.5f, 0f), picture.renderer.material.mainTextureOffset);
		Assert.Equal(1f, picture.renderer.material.color.a);
		Assert.True(Plays(after));
	}

	[Fact]
	public void LightningFlashesWithThunderWhenToldAndAutoFlashesOnlyWhileAllowed()
	{
		EngineHost.BuildScene(MakeCamera);
		Lightning lightning = null;
		AudioClip thunder = Clip("Thunder", 1f);
		EngineHost.BuildScene(delegate
		{
			lightning = Box("Lightning", Vector3.zero, 1024f).AddComponent<Lightning>();
			lightning.m_thunderSFX = new AudioClip[] { thunder };
		});
		ActionQueue calm = MakeQueue("Calm");
		LightningControlAction stop = AddStep<LightningControlAction>(calm);
		stop.m_lightning = lightning;
		stop.m_autoFlash = false;
		stop.m_flashImmediate = true;
		EngineHost.RunSeconds(0.5f);
		calm.StartActionQueue();
		EngineHost.RunSeconds(0.1f);
		Assert.True(lightning.renderer.enabled);
		Assert.InRange(lightning.renderer.material.color.a, 0.2f, 0.5f);
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), delegate(Object o) { return ((AudioSource)o).clip == thunder; });
		EngineHost.RunSeconds(1f);
		Assert.False(lightning.renderer.enabled);
		EngineHost.RunSeconds(20f);
		Assert.InRange((float)EngineHost.GetField(lightning, "m_lastFlashTime"), 0.4f, 0.7f);

		ActionQueue storm = MakeQueue("Storm");
		LightningControlAction start = AddStep<LightningControlAction>(storm);
		start.m_lightning = lightning;
		start.m_autoFlash = true;
		storm.StartActionQueue();
		EngineHost.RunSeconds(20f);
		Assert.True((float)EngineHost.GetField(lightning, "m_lastFlashTime") > 21f);
	}
}
