using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Puzzles, part three: shelf lights, Simon says, the slider, the stable door, the star lock and
/// its slider, the steam clock, each built as its scene holds it (inside a closed zoom-up where it
/// expects one) and played through the mouse (one world unit a pixel, in and out of the zoom-up).
/// </summary>
public class PuzzleTests3 : GameTest
{
	private static readonly Vector3 kSlot = new Vector3(-100f, -330f, -1500f);

	#region Scene

	private static string Lit(Component[] parts)
	{
		string lit = string.Empty;
		foreach (Component part in parts)
		{
			lit += part.renderer.enabled ? "1" : "0";
		}

		return lit;
	}

	private void NewProfile()
	{
		Restart();
		ProfileManager.CurrentProfile = ProfileManager.CreateProfile("Bob");
	}

	private static Vector3 Across(int i, float step)
	{
		return new Vector3(step * (i % 4) - 1.5f * step, 1.5f * step - step * (i / 4), -1f);
	}

	#endregion

	#region Shelf lights

	/// <summary>
	/// Three lights over three buttons: the first flips the first two lights, the second the last
	/// two, the third the last.
	/// </summary>
	private ShelfPuzzleLight[] BuildShelf()
	{
		ShelfPuzzleLight[] lights = new ShelfPuzzleLight[3];
		BuildPuzzleScene(delegate(Transform root)
		{
			ShelfPuzzle shelf = Child<ShelfPuzzle>("Shelf", root);
			ShelfPuzzleButton[] buttons = new ShelfPuzzleButton[3];
			for (int i = 2; i >= 0; i--)
			{
				lights[i] = Picture("Light " + i, new Vector3(100f * i - 100f, 100f, 0f), root).AddComponent<ShelfPuzzleLight>();
				EngineHost.SetField(lights[i], "m_lightIndex", i);
				buttons[i] = Box("Button " + i, new Vector3(100f * i - 100f, -100f, 0f), 50f, root).AddComponent<ShelfPuzzleButton>();
				EngineHost.SetField(buttons[i], "m_parentPuzzle", shelf);
				EngineHost.SetField(buttons[i], "m_attachedLights", i == 2 ? new ShelfPuzzleLight[] { lights[2] } : new ShelfPuzzleLight[] { lights[i], lights[i + 1] });
			}

			EngineHost.SetField(shelf, "m_buttons", buttons);
			EngineHost.SetField(shelf, "m_lights", lights);
			EngineHost.SetField(shelf, "m_lightStates", Asset<StateBoolArray>("ShelfLights"));
			EngineHost.SetField(shelf, "m_solvedState", Asset<StateBool>("ShelfSolved"));
			EngineHost.SetField(shelf, "m_gemState", Asset<StateBool>("GemPlaced"));
			EngineHost.SetField(shelf, "m_actionQueueOnCompleted", m_completed);
		}, false);
		return lights;
	}

	[Fact]
	public void ShelfButtonsFlipTheirLightsOnceTheGemIsPlacedAndAllLitCompletes()
	{
		ShelfPuzzleLight[] lights = BuildShelf();
		OpenZoomup();
		Vector3 first = new Vector3(-100f, -100f, 0f);

		// Without the gem the buttons do nothing.
		EngineHost.ClickWorld(first);
		Assert.Equal("000", Lit(lights));
		Bool("GemPlaced").Value = true;
		Assert.NotNull(Puzzle.ActivePuzzle);
		EngineHost.ClickWorld(first);
		Assert.Equal("110", Lit(lights));

		// Each press is saved: the lights come back lit, and the third button completes it.
		Restart();
		lights = BuildShelf();
		Assert.Equal("110", Lit(lights));
		OpenZoomup();
		Press(new Vector3(100f, -100f, 0f), 1);
		Assert.Equal("111", Lit(lights));
		Assert.True(Plays(m_completed));
		Assert.Null(Puzzle.ActivePuzzle);
		EngineHost.ClickWorld(first);
		Assert.Equal("111", Lit(lights));

		// Skipped, every light shows lit.
		NewProfile();
		lights = BuildShelf();
		Bool("GemPlaced").Value = true;
		OpenZoomup();
		SkipPuzzle();
		Assert.Equal("111", Lit(lights));
		Assert.True(Plays(m_completed));
		SaveAndRestart();
		lights = BuildShelf();
		Assert.Equal("111", Lit(lights));
		OpenZoomup();
		Assert.Null(Puzzle.ActivePuzzle);
		NoErrors();
	}

	#endregion

	#region Simon says

	/// <summary>
	/// Five lights in a row, the puppeteer's eyes over them, the eagle, two puppets to drop (two
	/// rounds), and a camera that shakes.
	/// </summary>
	private SimonSaysLight[] BuildSimon()
	{
		SimonSaysLight[] lights = new SimonSaysLight[5];
		BuildPuzzleScene(delegate(Transform root)
		{
			Camera.main.gameObject.AddComponent<Animation>().clip = EngineHost.CreateAnimationClip("Shake", 0.5f);
			SimonSaysPuzzle simon = Child<SimonSaysPuzzle>("Simon", root);
			for (int i = 0; i < lights.Length; i++)
			{
				lights[i] = Box("Light " + i, new Vector3(100f * i - 200f, 0f, 0f), 50f, root).AddComponent<SimonSaysLight>();
				lights[i].m_puzzle = simon;
			}

			Picture("Puppeteer", new Vector3(0f, 200f, 0f), root).AddComponent<SimonSaysPuppeteerPart>();
			EngineHost.SetField(simon, "m_lights", lights);
			EngineHost.SetField(simon, "m_successStateVars", new StateBool[] { Asset<StateBool>("Puppet1"), Asset<StateBool>("Puppet2") });
			EngineHost.SetField(simon, "m_puppeteerEyes", Picture("Eyes", new Vector3(0f, 150f, 0f), root));
			EngineHost.SetField(simon, "m_evilEagle", Picture("Eagle", Vector3.zero, root).AddComponent<SimonSaysEvilEagle>());
			EngineHost.SetField(simon, "m_preSequenceSound", Clip("Ready", 0.5f));
			EngineHost.SetField(simon, "m_sequenceSounds", Sounds("Note", 5));
			EngineHost.SetField(simon, "m_successSound", Sounds("Success", 1));
			EngineHost.SetField(simon, "m_failSound", Sounds("Fail", 1));
			EngineHost.SetField(simon, "m_puzzleDisableState", Asset<StateBool>("SimonDone"));
			EngineHost.SetField(simon, "m_actionQueueOnCompleted", m_completed);
		}, false);
		return lights;
	}

	private static bool Lit(string name)
	{
		return GameObject.Find(name).renderer.enabled;
	}

	/// <summary>
	/// What the lights show while the puppeteer's eyes are open: after the five steps of the
	/// opening flourish, the sequence, one light at a time.
	/// </summary>
	private static List<int> Watch(SimonSaysLight[] lights)
	{
		for (int frame = 0; !Lit("Eyes") && frame < 300; frame++)
		{
			EngineHost.RunFrames(1, 1f / 30f);
		}

		List<int> shown = new List<int>();
		string last = string.Empty;
		for (int frame = 0; Lit("Eyes") && frame < 300; frame++)
		{
			EngineHost.RunFrames(1, 1f / 30f);
			string lit = Lit(lights);
			if (lit != last && lit.Contains("1"))
			{
				shown.Add(lit.IndexOf('1'));
			}

			last = lit;
		}

		return shown.GetRange(5, shown.Count - 5);
	}

	private static void Repeat(SimonSaysLight[] lights, int length)
	{
		List<int> sequence = Watch(lights);
		Assert.Equal(length, sequence.Count);
		foreach (int i in sequence)
		{
			EngineHost.ClickWorld(lights[i].transform.position);
		}

		EngineHost.RunSeconds(0.5f);
	}

	[Fact]
	public void SimonSaysDropsAPuppetARoundResetsOnAWrongPressAndCompletesAfterTheLastRound()
	{
		SimonSaysLight[] lights = BuildSimon();
		Vector3 puppeteer = GameObject.Find("Puppeteer").transform.position;
		OpenZoomup();
		Repeat(lights, 4);
		Assert.True(Bool("Puppet1").Value);
		Assert.False(Bool("Puppet2").Value);
		Assert.NotEqual(puppeteer, GameObject.Find("Puppeteer").transform.position);

		// The dropped puppet is kept; a wrong press revives it, with the eagle's flash and the
		// camera shaking, and starts again from four lights.
		SaveAndRestart();
		lights = BuildSimon();
		Assert.True(Bool("Puppet1").Value);
		OpenZoomup();
		EngineHost.ClickWorld(lights[(Watch(lights)[0] + 1) % 5].transform.position);
		Assert.False(Bool("Puppet1").Value);
		Assert.True(Lit("Eagle"));
		Assert.True(Camera.main.animation.IsPlaying("Shake"));
		EngineHost.RunSeconds(1.1f);
		Assert.False(Lit("Eagle"));
		Repeat(lights, 4);
		Repeat(lights, 5);
		Assert.True(Bool("Puppet2").Value);
		Assert.True(Plays(m_completed));

		// Skipped, it completes and shows no more.
		NewProfile();
		lights = BuildSimon();
		OpenZoomup();
		SkipPuzzle();
		Assert.True(Plays(m_completed));
		EngineHost.RunSeconds(3f);
		Assert.Equal("00000", Lit(lights));
		Assert.False(Lit("Eyes"));
		NoErrors();
	}

	#endregion

	#region Slider

	/// <summary>
	/// The tiles to click, one after another, to solve the slider's starting layout.
	/// </summary>
	private static readonly int[] kSolution = { 3, 2, 6, 5, 9, 10, 14, 15, 11, 10, 14, 13, 9, 8, 12, 13, 9, 8, 4, 5, 9, 10, 6, 5, 1, 0 };
	private const string kSolved = "0 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15";

	/// <summary>
	/// The board in the zoom-up with its 16 tiles, and the inventory bar with one slot for the
	/// tile pieces (two, sought by a count the game sets).
	/// </summary>
	private SliderPuzzle BuildSlider()
	{
		SliderPuzzle slider = null;
		BuildPuzzleScene(delegate(Transform root)
		{
			InventoryItem item = Asset<InventoryItem>("TilePieces");
			item.m_icon = Asset<SpriteUV>("TilePiecesIcon");
			item.m_enablers = new StateBool[] { Asset<StateBool>("TilePiece1"), Asset<StateBool>("TilePiece2") };
			item.m_intSeekers = new StateInt[] { Asset<StateInt>("TilePiecesSought") };
			item.m_intDisablers = new StateInt[] { Asset<StateInt>("TilePiecesUsed") };
			MakeInventoryBar(kSlot, 1, item);
			slider = Box("Board", Vector3.zero, 300f, root).AddComponent<SliderPuzzle>();
			slider.m_tilePieces = item;
			slider.m_tiles = new SliderTile[16];
			slider.m_tileStates = new StateInt[16];
			for (int i = 0; i < 16; i++)
			{
				slider.m_tiles[i] = Box("Tile " + i, Across(i, 60f), 60f, root).AddComponent<SliderTile>();
				slider.m_tiles[i].m_puzzle = slider;
				slider.m_tiles[i].gameObject.AddComponent<Sprite>().m_spriteUV = Asset<SpriteUV>("Tile" + i);
				slider.m_tileStates[i] = Asset<StateInt>("SliderTile" + i);
			}

			slider.m_puzzleEnableState = Asset<StateBool>("SliderEnabled");
			slider.m_slideSounds = Sounds("Slide", 1);
			EngineHost.SetField(slider, "m_actionQueueOnCompleted", m_completed);
		}, false);
		return slider;
	}

	/// <summary>
	/// The picture on each tile (0: the hole).
	/// </summary>
	private static string Layout(SliderPuzzle slider)
	{
		List<string> layout = new List<string>();
		foreach (SliderTile tile in slider.m_tiles)
		{
			SpriteUV uv = tile.GetComponent<Sprite>().GetSpriteUV();
			layout.Add(uv == null ? "0" : uv.name.Substring(4));
		}

		return string.Join(" ", layout.ToArray());
	}

	private static void Slide(SliderPuzzle slider, int from, int to)
	{
		for (int i = from; i < to; i++)
		{
			EngineHost.ClickWorld(slider.m_tiles[kSolution[i]].transform.position);
		}
	}

	private static void UsePieces()
	{
		EngineHost.ClickWorld(kSlot);
		EngineHost.ClickWorld(Vector3.zero);
	}

	[Fact]
	public void SliderTilesComeWithTheirPiecesSlideIntoTheHoleAndTheSolvedOrderCompletes()
	{
		SliderPuzzle slider = BuildSlider();
		InventoryItem pieces = slider.m_tilePieces;
		pieces.m_intSeekers[0].Value = 2;
		pieces.m_enablers[0].Value = true;
		OpenZoomup();
		Assert.False(slider.m_tiles[3].collider.enabled);

		// One piece of two is not enough; with both the tiles come on the board.
		UsePieces();
		Assert.False(slider.m_puzzleEnableState.Value);
		pieces.m_enablers[1].Value = true;
		EngineHost.ClickWorld(Vector3.zero);
		EngineHost.RunSeconds(0.1f);
		Assert.True(pieces.Used);
		Assert.Null(InventoryDisplay.CurrentlySelectedItem);
		Assert.Same(slider, Puzzle.ActivePuzzle);
		string start = Layout(slider);
		Assert.Equal("1 5 3 7 8 10 2 0 13 4 12 15 6 14 11 9", start);

		// The tile after the hole is on the next row: it does not slide.
		EngineHost.ClickWorld(slider.m_tiles[8].transform.position);
		Assert.Equal(start, Layout(slider));
		Slide(slider, 0, 10);
		Assert.Equal("1 5 2 3 8 4 10 7 13 12 0 11 6 14 9 15", Layout(slider));

		SaveAndRestart();
		slider = BuildSlider();
		OpenZoomup();
		Assert.Equal("1 5 2 3 8 4 10 7 13 12 0 11 6 14 9 15", Layout(slider));
		Slide(slider, 10, kSolution.Length - 1);
		Assert.False(Plays(m_completed));
		Slide(slider, kSolution.Length - 1, kSolution.Length);
		Assert.Equal(kSolved, Layout(slider));
		Assert.True(Plays(m_completed));

		// Skipped, the tiles go in order.
		NewProfile();
		slider = BuildSlider();
		slider.m_tilePieces.m_intSeekers[0].Value = 1;
		slider.m_tilePieces.m_enablers[0].Value = true;
		OpenZoomup();
		UsePieces();
		SkipPuzzle();
		Assert.Equal(kSolved, Layout(slider));
		Assert.True(Plays(m_completed));
		NoErrors();
	}

	#endregion

	#region Stable door

	/// <summary>
	/// Two dials to place, turning 60 degrees a click, that open the door at -120 and -300.
	/// </summary>
	private ActionQueue BuildDoor()
	{
		ActionQueue placed = null;
		BuildPuzzleScene(delegate(Transform root)
		{
			StableDoorPuzzle door = Child<StableDoorPuzzle>("Stable Door", root);
			StableDoorDial[] dials = new StableDoorDial[2];
			for (int i = 0; i < 2; i++)
			{
				dials[i] = Box("Dial " + i, new Vector3(200f * i - 100f, 0f, 0f), 80f, root).AddComponent<StableDoorDial>();
				EngineHost.SetField(dials[i], "m_angle", Asset<StateInt>("Dial" + i + "Angle"));
				EngineHost.SetField(dials[i], "m_parentPuzzle", door);
				EngineHost.SetField(dials[i], "m_victoryAngle", -120 - 180 * i);
				EngineHost.SetField(dials[i], "m_rotateSpeedInSeconds", 0.25f);
			}

			placed = door.m_dialPlacedAQ = Queue("Dials Placed", 1f);
			EngineHost.SetField(door, "m_dialStates", new StateBool[] { Asset<StateBool>("Dial0Placed"), Asset<StateBool>("Dial1Placed") });
			EngineHost.SetField(door, "m_dials", dials);
			EngineHost.SetField(door, "m_actionQueueOnCompleted", m_completed);
		}, false);
		return placed;
	}

	private static float Turned(int dial)
	{
		return GameObject.Find("Dial " + dial).transform.localEulerAngles.z;
	}

	[Fact]
	public void StableDoorDialsTurnOnceBothArePlacedAndBothAtTheirAnglesOpenIt()
	{
		ActionQueue placed = BuildDoor();
		Vector3 left = new Vector3(-100f, 0f, 0f);
		OpenZoomup();

		// With one dial placed they do not turn; with both, a click turns one a step.
		Bool("Dial0Placed").Value = true;
		Press(left, 1);
		Assert.Equal(0f, Turned(0));
		Bool("Dial1Placed").Value = true;
		Assert.True(Plays(placed));
		Press(left, 2);
		Assert.Equal(240f, Turned(0), 2);
		Assert.False(Plays(m_completed));

		SaveAndRestart();
		BuildDoor();
		Assert.Equal(240f, Turned(0), 2);
		OpenZoomup();
		Press(new Vector3(100f, 0f, 0f), 4);
		Assert.False(Plays(m_completed));
		Press(new Vector3(100f, 0f, 0f), 1);
		Assert.Equal(60f, Turned(1), 2);
		Assert.True(Plays(m_completed));
		Assert.Null(Puzzle.ActivePuzzle);
		NoErrors();
	}

	#endregion

	#region Star lock

	/// <summary>
	/// The star lock in the zoom-up under its MetaState: state 1 (the lock found) plays it, state 2
	/// (the lock opened) has it done; its 16 tiles start on their spots.
	/// </summary>
	private StarLockTile[] BuildStarLock()
	{
		StarLockTile[] tiles = new StarLockTile[16];
		BuildPuzzleScene(delegate(Transform root)
		{
			StateBool[] needs = new StateBool[] { null, Asset<StateBool>("LockFound"), Asset<StateBool>("LockOpened") };
			MetaState meta = Child<MetaState>("Star Lock", root);
			StarLockGame game = Child<StarLockGame>("Game", meta.transform);
			meta.m_states = new MetaStateInfo[3];
			game.m_stateInfo = new MinigameInfo[3];
			for (int i = 0; i < 3; i++)
			{
				meta.m_states[i] = new MetaStateInfo();
				meta.m_states[i].id = i;
				meta.m_states[i].m_statevars = i == 0 ? new StateVariableChecker[0] : new StateVariableChecker[] { new StateVariableChecker(needs[i]) };
				game.m_stateInfo[i] = new MinigameInfo();
				game.m_stateInfo[i].msiID = i;
				game.m_stateInfo[i].enabled = i > 0;
				game.m_stateInfo[i].completed = i == 2;
			}

			game.m_tiles = Child<StarLockTiles>("Tiles", game.transform);
			for (int i = 0; i < 16; i++)
			{
				tiles[i] = Box("Tile " + i, Across(i, 80f), 70f, game.m_tiles.transform).AddComponent<StarLockTile>();
				EngineHost.SetField(tiles[i], "m_tileIndex", i);
			}

			EngineHost.SetField(game.m_tiles, "m_tiles", tiles);
			game.m_tileStates = Asset<StateBoolArray>("StarLockTiles");
			game.m_successfulPlacementSFX = Sounds("Placed", 1);
			EngineHost.SetField(game, "m_actionQueueOnCompleted", m_completed);
		}, false);
		return tiles;
	}

	private static StarLockTile At(StarLockTile[] tiles, int spot)
	{
		Vector3 at = Across(spot, 80f);
		foreach (StarLockTile tile in tiles)
		{
			if (tile.transform.localPosition.x == at.x && tile.transform.localPosition.y == at.y)
			{
				return tile;
			}
		}

		return null;
	}

	private static string Order(StarLockTile[] tiles)
	{
		string order = string.Empty;
		foreach (StarLockTile tile in tiles)
		{
			order += tile.transform.localPosition;
		}

		return order;
	}

	private static string Placed(StarLockTile[] tiles)
	{
		string placed = string.Empty;
		for (int i = 0; i < tiles.Length; i++)
		{
			placed += At(tiles, i) == tiles[i] ? "1" : "0";
		}

		return placed;
	}

	private static void Place(StarLockTile[] tiles, int i)
	{
		EngineHost.ClickWorld(tiles[i].transform.position);
		EngineHost.ClickWorld(At(tiles, i).transform.position);
	}

	[Fact]
	public void StarLockTilesShuffledByTheSeedSwapInPairsAndKeepThoseInPlaceUntilAllOpenIt()
	{
		StarLockTile[] tiles = BuildStarLock();
		string shuffled = Order(tiles);
		Assert.Equal("0000000000001000", Placed(tiles));
		OpenZoomup();

		// Until the lock is found its tiles take no clicks.
		Place(tiles, 0);
		Assert.Equal(shuffled, Order(tiles));
		Bool("LockFound").Value = true;
		Assert.NotNull(Puzzle.ActivePuzzle);

		// A tile in place is not picked up; the others swap.
		EngineHost.ClickWorld(tiles[12].transform.position);
		Place(tiles, 0);
		Place(tiles, 1);
		string placed = Placed(tiles);
		Assert.StartsWith("11", placed);
		Assert.Equal('1', placed[12]);

		// Those in place are kept; the rest are shuffled again, the same way for the same profile.
		Restart();
		tiles = BuildStarLock();
		Assert.Equal(placed, Placed(tiles));
		string reshuffled = Order(tiles);
		Restart();
		tiles = BuildStarLock();
		Assert.Equal(reshuffled, Order(tiles));
		OpenZoomup();
		for (int i = 0; i < tiles.Length; i++)
		{
			if (Placed(tiles)[i] == '0')
			{
				Place(tiles, i);
			}
		}

		Assert.Equal("1111111111111111", Placed(tiles));
		Assert.True(Plays(m_completed));

		// Another profile shuffles otherwise; the lock opened by the story puts every tile in place.
		NewProfile();
		tiles = BuildStarLock();
		Assert.NotEqual(shuffled, Order(tiles));
		OpenZoomup();
		Bool("LockFound").Value = true;
		Bool("LockOpened").Value = true;
		Assert.Equal("1111111111111111", Placed(tiles));
		Assert.Null(Puzzle.ActivePuzzle);

		// Saved with one tile left out (a swap can place one of its two tiles), that tile is home.
		NewProfile();
		BuildStarLock();
		bool[] states = new bool[16];
		for (int i = 0; i < 16; i++)
		{
			states[i] = i != 3;
		}

		((StateBoolArray)StateManager.FindVariable("StarLockTiles")).Value = states;
		SaveAndRestart();
		Assert.Equal("1111111111111111", Placed(BuildStarLock()));
		NoErrors();
	}

	[Fact]
	public void TheStarLockSliderDragsAlongAnAxisUntilItHitsSomethingAndReportsIt()
	{
		StarLockSlider slider = null;
		BuildPuzzleScene(delegate(Transform root)
		{
			slider = Child<Rigidbody>("Slider", root).gameObject.AddComponent<StarLockSlider>();
			slider.m_rigidbody = slider.rigidbody;
			slider.rigidbody.isKinematic = true;
			slider.rigidbody.useGravity = false;
			Box("Grip", Vector3.zero, 40f, slider.transform).AddComponent<StarLockCollider>().m_slider = slider.gameObject;
			Box("Wall", new Vector3(150f, 0f, 0f), 40f, root);
			slider.m_ignoreColliders = new Collider[] { Box("Peg", new Vector3(70f, 0f, 0f), 20f, root).collider };
			slider.gameObject.AddComponent<SliderRecorder>();
		}, true);
		List<string> heard = slider.GetComponent<SliderRecorder>().m_heard;

		// Pulled at 45 degrees it does not move.
		MoveMouseTo(Vector3.zero, 0f);
		EngineHost.PressMouse(0);
		MoveMouseTo(new Vector3(100f, 100f, 0f), 0.5f);
		Assert.True(slider.Dragging);
		Assert.Equal(Vector3.zero, slider.transform.position);

		// Pulled right it passes the peg it ignores and stops against the wall, which it is told of.
		MoveMouseTo(new Vector3(300f, 0f, 0f), 1f);
		Assert.Equal(new Vector3(110f, 0f, 0f), slider.transform.position);
		Assert.Equal(new string[] { "Hit Wall" }, heard);

		// Pulled back it leaves the wall; let go, the drag ends and the body is held.
		MoveMouseTo(new Vector3(-100f, 0f, 0f), 1.5f);
		EngineHost.ReleaseMouse(0);
		EngineHost.RunFrames(2, 1f / 30f);
		Assert.True(slider.transform.position.x < 0f);
		Assert.Equal(new string[] { "Hit Wall", "Left Wall", "Ended" }, heard);
		Assert.True(slider.rigidbody.isKinematic);
		NoErrors();
	}

	#endregion

	#region Steam clock

	/// <summary>
	/// Three levers over three valves: the first turns the first valve, the second the first two,
	/// the third the last two. The clock needs power.
	/// </summary>
	private SteamClockLever[] BuildClock()
	{
		SteamClockLever[] levers = new SteamClockLever[3];
		BuildPuzzleScene(delegate(Transform root)
		{
			SteamClockPuzzle clock = new GameObject("Steam Clock").AddComponent<SteamClockPuzzle>();
			clock.m_prerequisiteStates = new StateBool[] { Asset<StateBool>("ClockPowered") };
			clock.m_initState = Asset<StateBool>("SteamClockStarted");
			clock.m_victoryState = Asset<StateBool>("SteamClockDone");
			clock.m_steamStates = new StateBool[] { Asset<StateBool>("Steam0"), Asset<StateBool>("Steam1"), Asset<StateBool>("Steam2") };
			clock.m_leverStates = new StateBool[3];
			clock.m_onCompleteActionQueue = m_completed;
			ActionQueue early = Queue("Locked", 1f);
			for (int i = 0; i < 3; i++)
			{
				levers[i] = Box("Lever " + i, new Vector3(100f * i - 100f, 0f, 0f), 50f).AddComponent<SteamClockLever>();
				levers[i].m_puzzle = clock;
				levers[i].m_leverState = clock.m_leverStates[i] = Asset<StateBool>("Lever" + i);
				levers[i].m_leverSounds = Sounds("Lever", 1);
				levers[i].m_clickBeforeEnabledActionQueue = early;
				levers[i].m_steamStates = i == 0 ? new StateBool[] { clock.m_steamStates[0] } : new StateBool[] { clock.m_steamStates[i - 1], clock.m_steamStates[i] };
			}
		}, false);
		return levers;
	}

	private static string Steam()
	{
		return (Bool("Steam0").Value ? "1" : "0") + (Bool("Steam1").Value ? "1" : "0") + (Bool("Steam2").Value ? "1" : "0");
	}

	[Fact]
	public void SteamClockLeversToggleTheirSteamOnceEnabledAndAllSteamOnCompletes()
	{
		SteamClockLever[] levers = BuildClock();

		// Before its power a lever only runs the early-click queue.
		EngineHost.ClickWorld(levers[2].transform.position);
		Assert.True(Plays(levers[2].m_clickBeforeEnabledActionQueue));
		Assert.False(levers[2].m_leverState.Value);
		Bool("ClockPowered").Value = true;

		// Powered, the clock starts with its steam off; each pull is saved.
		SaveAndRestart();
		levers = BuildClock();
		Assert.Equal("000", Steam());
		EngineHost.ClickWorld(levers[2].transform.position);
		Assert.Equal("011", Steam());
		Assert.True(levers[2].m_leverState.Value);
		Restart();
		levers = BuildClock();
		Assert.Equal("011", Steam());
		EngineHost.ClickWorld(levers[0].transform.position);
		Assert.Equal("111", Steam());
		Assert.True(Plays(m_completed));
		Assert.True(levers[1].m_leverState.Value);

		// Done, the levers take no more pulls.
		EngineHost.ClickWorld(levers[1].transform.position);
		Assert.Equal("111", Steam());
		Assert.False(Plays(levers[1].m_clickBeforeEnabledActionQueue));
		NoErrors();
	}

	#endregion
}

/// <summary>
/// Notes what the star-lock slider is told.
/// </summary>
public class SliderRecorder : MonoBehaviour
{
	public List<string> m_heard = new List<string>();

	private void OnHitSomething(Collision other) { m_heard.Add("Hit " + other.gameObject.name); }
	private void OnStoppedHittingSomething(Collision other) { m_heard.Add("Left " + other.gameObject.name); }
	private void OnDragEnded() { m_heard.Add("Ended"); }
}
