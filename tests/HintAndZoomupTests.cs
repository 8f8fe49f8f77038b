using UnityEngine;
using Xunit;

/// <summary>
/// The hint meter and button, hints from the challenge graph and the world map, skipping puzzles,
/// zoom-ups and the task display, built as a game scene's HUD holds them.
/// </summary>
public class HintAndZoomupTests : GameTest
{
	private static readonly Vector3 kHintButton = new Vector3(400f, -300f, 0f);
	private static readonly Vector3 kSkipButton = new Vector3(300f, -300f, 0f);

	private HintButtonController m_controller;
	private GameObject m_hintButton;
	private GameObject m_skipButton;
	private HintClock m_clock;
	private Sprite m_arm;
	private SpriteUV[] m_armFrames;
	private HintPuppetHead m_head;
	private HintPuppetMouth m_mouth;
	private GameObject m_hintAnimation;
	private MinigameHelp m_help;
	private StateBool m_gateOpen;
	private StateBool m_bridgeFixed;

	#region Scene

	/// <summary>
	/// A game scene: the game state the world map and challenges name, the HUD, then its objects.
	/// </summary>
	private void BuildScene(System.Action objects)
	{
		EngineHost.BuildScene(delegate
		{
			Asset<StateString>(StateManager.kCurrentLocationName);
			m_gateOpen = Asset<StateBool>("GateOpen");
			m_bridgeFixed = Asset<StateBool>("BridgeFixed");
			BuildHud();
			if (objects != null)
			{
				objects();
			}
		});
		EngineHost.RunFrames(1, 1f / 30f);
	}

	/// <summary>
	/// The camera and the HUD (difficulty, hint meter, finder and handler, subtitles, the inventory
	/// bar, the hint button with its puppet, the clock, the skip button and the minigame help).
	/// </summary>
	private void BuildHud()
	{
		GameObject hud = MakeHud(kSkipButton);
		hud.AddComponent<HintFinder>();
		hud.AddComponent<Subtitles>();
		m_skipButton = GameObject.Find("Skip");
		m_hintAnimation = Animated("Hint Animation", 3).gameObject;
		hud.AddComponent<HintHandler>().m_animation = m_hintAnimation;

		m_hintButton = Box("Hint Button", kHintButton, 50f);
		m_hintButton.AddComponent<HintButton>();
		m_head = Picture("Puppet Head", Vector3.zero, m_hintButton.transform).AddComponent<HintPuppetHead>();
		m_mouth = Picture("Puppet Mouth", Vector3.zero, m_hintButton.transform).AddComponent<HintPuppetMouth>();
		m_clock = Box("Clock", new Vector3(450f, -300f, 0f), 10f).AddComponent<HintClock>();
		m_arm = Picture("Clock Arm", Vector3.zero).AddComponent<Sprite>();
		m_armFrames = Frames("Arm", 9);
		EngineHost.SetField(m_clock, "m_clockArmSprite", m_arm);
		EngineHost.SetField(m_clock, "m_clockArmSpriteFrames", m_armFrames);
		EngineHost.SetField(m_clock, "m_clockChargedAnim", Animated("Charged", 3));
		EngineHost.SetField(m_clock, "m_clockLoopAnim", Animated("Loop", 3));
		EngineHost.SetField(m_clock, "m_clockUsedAnim", Animated("Used", 3));
		MakeInventoryBar(Vector3.zero, 0);
		m_help = Picture("Minigame Help", Vector3.zero).AddComponent<TextMesh>().gameObject.AddComponent<MinigameHelp>();
		m_help.m_textMesh = m_help.GetComponent<TextMesh>();
		EngineHost.SetField(m_help, "m_renderer", new Renderer[] { m_help.renderer });
		EngineHost.SetField(m_help, "m_fadeSpeedInSeconds", 0.5f);
		m_controller = new GameObject("Hint Controller").AddComponent<HintButtonController>();
		EngineHost.SetField(m_controller, "m_observers", new HintButtonObserver[] { m_hintButton.GetComponent<HintButton>(), m_clock, m_skipButton.GetComponent<SkipMinigameButton>(), m_help });
	}

	private static SpriteUV[] Frames(string name, int count)
	{
		SpriteUV[] frames = new SpriteUV[count];
		for (int i = 0; i < count; i++)
		{
			frames[i] = Asset<SpriteUV>(name + i);
		}

		return frames;
	}

	/// <summary>
	/// A sprite animation of count frames of 0.1 s.
	/// </summary>
	private static SpriteAnimation Animated(string name, int count)
	{
		SpriteAnimation animation = Picture(name, Vector3.zero).AddComponent<Sprite>().gameObject.AddComponent<SpriteAnimation>();
		animation.m_sequence = Asset<SpriteSequence>(name);
		animation.m_sequence.sprites = Frames(name, count);
		return animation;
	}

	/// <summary>
	/// An object hints can point at.
	/// </summary>
	private static void HintPosition(string name, Vector3 position)
	{
		GameObject target = new GameObject(name);
		target.tag = "HintPositions";
		target.transform.position = position;
	}

	private static string Location
	{
		set { StateManager.CurrentLocationVar().Value = value; }
	}

	private static float Alpha(Component c)
	{
		return c.renderer.material.color.a;
	}

	private bool ClockShows(string animation)
	{
		return ((SpriteAnimation)EngineHost.GetField(m_clock, "m_clock" + animation + "Anim")).gameObject.active;
	}

	/// <summary>
	/// A puzzle under the parent that plays m_completed on completion.
	/// </summary>
	private StarLockPuzzle MakePuzzle(Transform parent)
	{
		StarLockPuzzle puzzle = Child<StarLockPuzzle>("Puzzle", parent);
		m_completed = Queue("Open", 1f);
		EngineHost.SetField(puzzle, "m_actionQueueOnCompleted", m_completed);
		return puzzle;
	}

	#endregion

	[Fact]
	public void TheMeterFillsOverTheRechargeTimeAndTheButtonClockAndPuppetShowIt()
	{
		BuildScene(null);
		Vector3 mouth = m_mouth.transform.position;
		EngineHost.RunSeconds(16f);

		// Half way (30 s on the casual difficulty): charging, dim, the arm half round.
		Assert.Equal(16f / 30f, HintStatus.Fullness, 2);
		Assert.Equal(HintButtonState.ChargingHint, m_controller.State);
		Assert.Equal(0.1f, Alpha(m_hintButton.transform), 3);
		Assert.Same(m_armFrames[4], m_arm.GetSpriteUV());
		Assert.Equal(0.25f, Alpha(m_head), 3);
		Assert.False(m_skipButton.active);

		// Pressed before it is full, it gives nothing.
		EngineHost.ClickWorld(kHintButton);
		Assert.False(m_hintAnimation.renderer.enabled);
		Assert.True(HintStatus.Fullness > 0.5f);

		EngineHost.RunSeconds(15f);
		Assert.Equal(1f, HintStatus.Fullness);
		Assert.Equal(HintButtonState.HintReady, m_controller.State);
		Assert.Equal(0.5f, Alpha(m_hintButton.transform), 3);
		Assert.True(ClockShows("Loop"));
		Assert.False(ClockShows("Charged"));
		Assert.Equal(1f, Alpha(m_head), 3);
		Assert.Equal(mouth + new Vector3(0f, -10f, 0f), m_mouth.transform.position);
		NoErrors();
	}

	[Fact]
	public void AHintShowsTheChallengeHereElseTheWayOnToTheEnd()
	{
		BuildScene(delegate
		{
			HintPosition("GateLock", new Vector3(200f, 100f, 0f));
			HintPosition("hint-House", new Vector3(-200f, 0f, 0f));
			HintPosition("hint-Lighthouse", new Vector3(0f, 250f, 0f));
		});
		Vector3 mouth = m_mouth.transform.position;

		// No challenge here: the next place on the way to the end, round by the house while the
		// bridge is broken, with nothing said; such a hint refills in 5 s.
		Location = "Garden";
		EngineHost.RunSeconds(31f);
		EngineHost.ClickWorld(kHintButton);
		Assert.Equal(new Vector3(-200f, 0f, -2250f), m_hintAnimation.transform.position);
		Assert.True(m_hintAnimation.renderer.enabled);
		Assert.True(HintStatus.Fullness < 0.01f);
		Assert.True(ClockShows("Used"));
		Assert.Equal(mouth, m_mouth.transform.position);
		EngineHost.RunSeconds(5.5f);
		Assert.False(m_hintAnimation.renderer.enabled);
		Assert.Equal(HintButtonState.HintReady, m_controller.State);
		m_bridgeFixed.Value = true;
		EngineHost.ClickWorld(kHintButton);
		Assert.Equal(new Vector3(0f, 250f, -2250f), m_hintAnimation.transform.position);
		EngineHost.RunSeconds(5.5f);

		// The gate's challenge: the animation on its object and its hint said; the meter is back
		// to 30 s.
		Location = "Gate";
		EngineHost.ClickWorld(kHintButton);
		Assert.Equal(new Vector3(200f, 100f, -2250f), m_hintAnimation.transform.position);
		Assert.True(Shows("The lock needs a key."));
		EngineHost.RunSeconds(6f);
		Assert.Equal(0.2f, HintStatus.Fullness, 1);

		// A hint suppressor in the scene disables the button while it lives.
		GameObject suppressor = new GameObject("Suppressor", typeof(HintSuppressor));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(HintButtonState.Disabled, m_controller.State);
		Assert.False(m_hintButton.active);
		Assert.Equal(0.2f, Alpha(m_clock), 3);
		Object.Destroy(suppressor);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(HintButtonState.ChargingHint, m_controller.State);
		Assert.True(m_hintButton.active);
		NoErrors();
	}

	[Fact]
	public void AFreeHintFromAQueueShowsWhereThePlayerIsAndHintsGoOnInTheNextLocation()
	{
		EngineHost.RegisterScene("Gate", delegate
		{
			BuildHud();
			new GameObject("Node", typeof(Node));
			HintPosition("GateLock", new Vector3(200f, 100f, 0f));
		});
		BuildScene(delegate { HintPosition("hint-House", new Vector3(-200f, 0f, 0f)); });
		Location = "Garden";

		// Played before any press of the button: the way on from here.
		ActionQueue queue = MakeQueue("Free Hint");
		AddStep<GiveDagHintAction>(queue);
		queue.StartActionQueue();
		Assert.Equal(new Vector3(-200f, 0f, -2250f), m_hintAnimation.transform.position);
		Assert.True(m_hintAnimation.renderer.enabled);

		// Leaving while it shows: skipped there, a free hint shows the gate's challenge on the new
		// scene's clock.
		Node.LoadNode("Gate");
		EngineHost.RunFrames(2, 1f / 30f);
		queue = MakeQueue("Free Hint");
		AddStep<GiveDagHintAction>(queue);
		queue.Skip();
		Assert.Equal(new Vector3(200f, 100f, -2250f), m_hintAnimation.transform.position);
		Assert.True(m_hintAnimation.renderer.enabled);
		Assert.True(ClockShows("Used"));
		NoErrors();
	}

	[Fact]
	public void InAPuzzleTheButtonSkipsItOnceSkippingHasCharged()
	{
		StarLockPuzzle puzzle = null;
		Local3dText label = null;
		BuildScene(delegate
		{
			puzzle = MakePuzzle(null);
			SimpleHintButton simple = new GameObject("Simple Hint Button").AddComponent<SimpleHintButton>();
			label = Picture("Label", Vector3.zero).AddComponent<TextMesh>().gameObject.AddComponent<Local3dText>();
			EngineHost.SetField(simple, "m_label", label);
			EngineHost.SetField(simple, "m_emitter", new ParticleEmitter[0]);
			foreach (string text in new string[] { "Hint", "Skip", "SkipCharging" })
			{
				TaggedText tagged = Asset<TaggedText>(text);
				tagged.text = text;
				EngineHost.SetField(simple, "m_" + char.ToLower(text[0]) + text.Substring(1) + "Text", tagged);
			}
		});
		puzzle.m_helpPopup = Asset<TaggedText>("StarLockHelp");
		puzzle.m_helpPopup.text = "Swap the tiles.\\nTwo taps swap two.";
		puzzle.Active = true;
		EngineHost.RunSeconds(1f);
		Assert.Equal("SkipCharging", label.GetComponent<TextMesh>().text);

		// The help shows the puzzle's text, with the inventory bar off.
		Assert.Equal("Swap the tiles.\nTwo taps swap two.", m_help.m_textMesh.text);
		Assert.True(Alpha(m_help) > 0.9f);
		Assert.True(InventoryDisplay.Hidden);
		Assert.Equal(HintButtonState.ChargingSkip, m_controller.State);
		Assert.False(m_hintButton.active);
		Assert.True(m_skipButton.active);
		Assert.Equal(0.1f, Alpha(m_skipButton.transform), 3);

		// Pressed while charging, it does nothing.
		EngineHost.ClickWorld(kSkipButton);
		Assert.True(puzzle.Active);

		// It charges over the minigame time (45 s on casual), on its own meter.
		EngineHost.RunSeconds(40f);
		Assert.Equal(41f / 45f, HintStatus.Fullness, 1);
		EngineHost.RunSeconds(5f);
		Assert.Equal(HintButtonState.SkipReady, m_controller.State);
		Assert.Equal(0.5f, Alpha(m_skipButton.transform), 3);
		Assert.Equal("Skip", label.GetComponent<TextMesh>().text);
		EngineHost.ClickWorld(kSkipButton);
		EngineHost.RunSeconds(0.1f);
		Assert.False(puzzle.Active);
		Assert.True(Plays(m_completed));
		Assert.Null(HintStatus.RegisteredHintUser);
		Assert.Equal(HintButtonState.ChargingHint, m_controller.State);
		Assert.True(m_hintButton.active);
		Assert.False(m_skipButton.active);
		EngineHost.RunSeconds(1f);
		Assert.Equal(0f, Alpha(m_help));
		Assert.False(InventoryDisplay.Hidden);
		NoErrors();
	}

	[Fact]
	public void WithSkippingOffAPuzzleNeverCharges()
	{
		StarLockPuzzle puzzle = null;
		BuildScene(delegate { puzzle = MakePuzzle(null); });
		DifficultyManager.s_minigameTime = 0f;
		puzzle.Active = true;
		EngineHost.RunSeconds(60f);
		Assert.Equal(0f, HintStatus.Fullness);
		Assert.Equal(HintButtonState.ChargingSkip, m_controller.State);
		Assert.False(m_skipButton.active);
		Assert.Equal(0.2f, Alpha(m_clock), 3);
	}

	[Fact]
	public void GlintsPlayAtRandomOnTheirObjectsWhileOnAndNotWhileSuppressed()
	{
		StateBool lit = null;
		StateBool taken = null;
		SpriteAnimation[] glints = new SpriteAnimation[2];
		BuildScene(delegate
		{
			lit = Asset<StateBool>("LampLit");
			taken = Asset<StateBool>("KeyTaken");
			new GameObject("Glint Controller").AddComponent<GlintController>().m_glintDelay = 2f;
			for (int i = 0; i < glints.Length; i++)
			{
				MetaState place = new GameObject("Place " + i).AddComponent<MetaState>();
				place.m_states = new MetaStateInfo[] { new MetaStateInfo(), new MetaStateInfo() };
				place.m_states[1].id = 1;
				place.m_states[1].m_statevars = new StateVariableChecker[] { new StateVariableChecker(taken) };
				glints[i] = Animated("Glint " + i, 3);
				glints[i].transform.parent = place.transform;
				Glint glint = glints[i].gameObject.AddComponent<Glint>();
				glint.m_endOffset = new Vector3(0f, 20f, 0f);
				glint.m_glintInfo = new GlintInfo[] { new GlintInfo(), new GlintInfo() };
				glint.m_glintInfo[1].msiID = 1;
				glint.m_glintInfo[1].enabled = i == 1;
			}

			GlintSuppressor suppressor = new GameObject("Glint Suppressor").AddComponent<GlintSuppressor>();
			EngineHost.SetField(suppressor, "m_suppressUntilTrue", new StateBool[] { lit });
			EngineHost.SetField(suppressor, "m_allowUnlessTrue", new StateBool[0]);
		});
		Random.seed = 8;

		// Suppressed until the lamp is lit (from the first frame's end): hidden, none plays.
		int plays = Plays(glints[0]) + Plays(glints[1]);
		EngineHost.RunSeconds(5f);
		Assert.False(glints[0].gameObject.active);
		Assert.Equal(plays, Plays(glints[0]) + Plays(glints[1]));

		// Then each plays on being shown, and one at random every 2 s, floating up.
		lit.Value = true;
		EngineHost.RunSeconds(19.9f);
		Assert.True(glints[1].gameObject.active);
		Assert.Equal(plays + 2 + 10, Plays(glints[0]) + Plays(glints[1]));
		Assert.True(Plays(glints[0]) > 2 && Plays(glints[1]) > 2);
		Assert.True(glints[0].transform.localPosition.y > 10f);

		// A glint whose object's state turns it off is dropped.
		taken.Value = true;
		plays = Plays(glints[0]);
		EngineHost.RunSeconds(10f);
		Assert.Equal(plays, Plays(glints[0]));
		// Its state turned back on, it is taken back.
		taken.Value = false;
		EngineHost.RunSeconds(10f);
		Assert.True(Plays(glints[0]) > plays);
		plays = Plays(glints[0]);
		plays += Plays(glints[1]);

		// None plays with glints off in the difficulty.
		DifficultyManager.s_glintsEnabled = false;
		EngineHost.RunSeconds(10f);
		Assert.Equal(plays, Plays(glints[0]) + Plays(glints[1]));
		NoErrors();
	}

	/// <summary>
	/// How many times the animation was started.
	/// </summary>
	private static int Plays(SpriteAnimation animation)
	{
		return (int)EngineHost.GetField(animation, "m_playID");
	}

	[Fact]
	public void AHotspotOpensAZoomupThatTakesInputInsideAndClosesFromItsBlockerOrButton()
	{
		Zoomup zoomup = null;
		InputRecorder inside = null;
		StarLockPuzzle puzzle = null;
		BuildScene(delegate
		{
			zoomup = MakeZoomup(new Vector3(-400f, 300f, 0f));
			inside = Box("Inside", new Vector3(50f, 50f, 0f), 50f, zoomup.m_root).AddComponent<InputRecorder>();
			puzzle = MakePuzzle(zoomup.m_root);
		});
		puzzle.Active = true;
		Assert.Null(HintStatus.RegisteredHintUser);

		EngineHost.ClickWorld(new Vector3(-400f, 300f, 0f));
		// A click while it opens does not close it.
		EngineHost.ClickWorld(new Vector3(-400f, -300f, 0f));
		EngineHost.RunSeconds(1f);
		Assert.Same(zoomup, Zoomup.Current);
		Assert.True(zoomup.camera.enabled);
		Assert.Equal(new Rect(192f, 144f, 640f, 480f), zoomup.camera.pixelRect);
		Assert.Equal(Layer.kZoomup, inside.gameObject.layer);
		Assert.Equal(0.5f, zoomup.m_blackout.material.color.a, 1);

		// The puzzle inside heard it open and is the one the player is in.
		Assert.Same(puzzle, Puzzle.ActivePuzzle);
		Assert.Equal(HintButtonState.ChargingSkip, m_controller.State);
		EngineHost.ClickScreen(new Vector2(512f + 50f, 384f + 50f));
		Assert.Equal(new string[] { "Down 50,50", "Up 50,50" }, inside.m_messages);

		// A click outside the box, on the blocker, closes it.
		EngineHost.ClickWorld(new Vector3(-400f, -300f, 0f));
		EngineHost.RunSeconds(1f);
		Assert.Null(Zoomup.Current);
		Assert.False(zoomup.camera.enabled);
		Assert.Equal(Layer.kZoomupClosed, inside.gameObject.layer);
		Assert.True(puzzle.Active);
		Assert.Null(Puzzle.ActivePuzzle);
		Assert.Equal(HintButtonState.ChargingHint, m_controller.State);

		// Opened again, the close button on its frame closes it.
		EngineHost.ClickWorld(new Vector3(-400f, 300f, 0f));
		EngineHost.RunSeconds(1f);
		Assert.Equal(HintButtonState.ChargingSkip, m_controller.State);
		EngineHost.ClickWorld(zoomup.m_closeButton.transform.position);
		EngineHost.RunSeconds(1f);
		Assert.Null(Zoomup.Current);
		Assert.Equal(2, inside.m_messages.Count);
		NoErrors();
	}

	[Fact]
	public void TheTaskDisplayFadesInTheCurrentTask()
	{
		TaskDisplay task = null;
		BuildScene(delegate
		{
			task = Box("Task", new Vector3(0f, 350f, 0f), 10f).AddComponent<TaskDisplay>();
			task.m_text = new GameObject("Task Text").AddComponent<TextMesh>();
			task.m_fadeTime = 1f;
		});
		EngineHost.RunSeconds(0.5f);
		Assert.Equal("Open the gate", task.m_text.text);
		Assert.Equal(0.5f, Alpha(task), 1);
		EngineHost.RunSeconds(1f);
		Assert.Equal(1f, Alpha(task), 3);

		m_gateOpen.Value = true;
		EngineHost.RunSeconds(0.1f);
		Assert.Equal("Mend the bridge", task.m_text.text);

		// Hidden GUI shows no task; with every challenge done there is none.
		GameGUIManager.Visible = false;
		EngineHost.RunSeconds(0.1f);
		Assert.Equal(string.Empty, task.m_text.text);
		GameGUIManager.Visible = true;
		m_bridgeFixed.Value = true;
		EngineHost.RunSeconds(0.1f);
		Assert.Equal(string.Empty, task.m_text.text);
	}
}
