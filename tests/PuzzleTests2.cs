/*
 * Tests six puzzles, each through a build delegate handed to BuildPuzzleScene. The delegate makes
 * the pieces at fixed world points, and the test then plays them with ClickWorld, DragWorld or
 * MoveMouseTo at those points and asserts on renderers, positions, shown sprites and state assets.
 * SaveAndRestart followed by a second BuildPuzzleScene with the same delegate checks what the
 * profile kept. That delegate runs again on each build, so the locals it captures and the fields
 * below are refilled and point at the new scene's objects. m_rewards must be set before the
 * Pottery build, because Pottery copies it into the puzzle.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Puzzles, part two: jigsaw, lighthouse, marble match, painting, pottery and sewer valves, each
/// built inside a zoom-up of a game scene (one world unit a pixel in both cameras) and played with
/// the mouse; a reload builds the scene again on the saved profile.
/// </summary>
public class PuzzleTests2 : GameTest
{
	/// <summary>
	/// Set by Jigsaw on every build; the jigsaw tests read it only after BuildPuzzleScene.
	/// </summary>
	private JigsawPuzzle m_jigsaw;
	/// <summary>
	/// Jigsaw assigns this same array to the puzzle and refills its three entries on each build, so
	/// the indices here match the puzzle's own.
	/// </summary>
	private JigsawPiece[] m_pieces = new JigsawPiece[3];
	private InventoryItem m_item;
	private JigsawAppearance m_look;
	private PotteryDraggablePiece[] m_shards = new PotteryDraggablePiece[2];
	private PotteryTargetPiece[] m_targets = new PotteryTargetPiece[2];
	/// <summary>
	/// Empty unless a test replaces it before building; with no reward the pottery completes on
	/// placing, as the first pottery test expects.
	/// </summary>
	private InventoryItem[] m_rewards = new InventoryItem[0];

	#region Scene

	/// <summary>
	/// A sprite showing the picture of its name.
	/// </summary>
	private static Sprite UV(string name)
	{
		// The SpriteUV asset bears the same name as the picture, so Shown later returns that name
		// while this sprite is displayed.
		Sprite sprite = Picture(name, Vector3.zero).AddComponent<Sprite>();
		sprite.m_spriteUV = Asset<SpriteUV>(name);
		return sprite;
	}

	/// <summary>
	/// Returns the name of the SpriteUV the sprite currently shows, or null when it shows none, as
	/// the jigsaw look does before any piece is placed.
	/// </summary>
	private static string Shown(Component c)
	{
		SpriteUV uv = c.GetComponent<Sprite>().GetSpriteUV();
		return uv != null ? uv.name : null;
	}

	/// <summary>
	/// A clickable sprite of size 80 inside the zoom-up.
	/// </summary>
	private static GameObject Piece(Transform root, string name, Vector3 at)
	{
		GameObject piece = Box(name, at, 80f, root);
		piece.AddComponent<Sprite>();
		return piece;
	}

	/// <summary>
	/// Only checks that some GameObject of that name exists; the tests pass the same name they gave
	/// to Sounds.
	/// </summary>
	private static bool Sounding(string name)
	{
		return GameObject.Find(name) != null;
	}

	/// <summary>
	/// The 0.1 second run after the drag lets whatever the drop starts, such as a snap, play out
	/// before the asserts.
	/// </summary>
	private static void Drag(Vector3 from, Vector3 to)
	{
		EngineHost.DragWorld(from, to, 4);
		EngineHost.RunSeconds(0.1f);
	}

	/// <summary>
	/// The implicit Vector3 to Vector2 conversion drops z, so the position asserts compare x and y
	/// only.
	/// </summary>
	private static Vector2 At(Component c)
	{
		return c.transform.position;
	}

	#endregion

	[Fact]
	public void SewerValvesLightInTheWinningOrderAndAWrongValveStartsAgain()
	{
		// Captured by the build delegate and reassigned on each build, so after the restart they
		// refer to the rebuilt objects.
		Sewer3Controller sewer = null;
		ActionQueue wrong = null;
		Sewer3Light[] lights = new Sewer3Light[3];
		System.Action<Transform> build = delegate(Transform root)
		{
			sewer = new GameObject("Sewer").AddComponent<Sewer3Controller>();
			sewer.m_actionQueueOnCompleted = m_completed;
			sewer.m_actionQueueIncorrectSequence = wrong = Queue("Wrong", 100f);
			Sewer3Valve[] valves = new Sewer3Valve[3];
			for (int i = 0; i < 3; i++)
			{
				lights[i] = Picture("Light " + i, Vector3.zero).AddComponent<Sewer3Light>();
				// Valves sit at x 0, 100 and 200 with ids 1, 2 and 3, so a click at x 100 presses
				// id 2.
				valves[i] = Piece(root, "Valve " + i, new Vector3(100f * i, 0f, 0f)).AddComponent<Sewer3Valve>();
				EngineHost.SetField(valves[i], "m_parent", sewer);
				EngineHost.SetField(valves[i], "m_valveId", i + 1);
				EngineHost.SetField(valves[i], "m_light", lights[i]);
				EngineHost.SetField(valves[i], "m_lightActive", Asset<StateBool>("ValveLit" + i));
			}

			StateBool handle = Asset<StateBool>("HandleFitted");
			handle.Value = true;
			EngineHost.SetField(sewer, "m_missingStates", new StateBool[] { handle });
			// The winning clicks are therefore x 100 (id 2), x 200 (id 3), then x 0 (id 1).
			EngineHost.SetField(sewer, "m_winOrder", new int[] { 2, 3, 1 });
			EngineHost.SetField(sewer, "m_winIndexStateVar", Asset<StateInt>("ValveStep"));
			EngineHost.SetField(sewer, "m_valves", valves);
		};
		BuildPuzzleScene(build, true);

		// Valve 2 is first; valve 1 then is wrong: the lights go out and the wrong queue runs.
		EngineHost.ClickWorld(new Vector3(100f, 0f, 0f));
		// This is the light of valve id 2, because lights[i] belongs to valve id i + 1.
		Assert.True(lights[1].renderer.enabled);
		EngineHost.ClickWorld(Vector3.zero);
		Assert.False(lights[1].renderer.enabled || lights[0].renderer.enabled);
		Assert.True(Plays(wrong));
		// After the reset these two clicks are the first two correct steps, and they are what the
		// restart must keep.
		EngineHost.ClickWorld(new Vector3(100f, 0f, 0f));
		EngineHost.ClickWorld(new Vector3(200f, 0f, 0f));

		SaveAndRestart();
		BuildPuzzleScene(build, true);
		// Valves 2 and 3 come back lit from the saved state, with the sequence waiting on valve 1.
		Assert.True(lights[1].renderer.enabled && lights[2].renderer.enabled);
		Assert.False(lights[0].renderer.enabled);
		EngineHost.ClickWorld(Vector3.zero);
		Assert.True(lights[0].renderer.enabled);
		Assert.True(Plays(m_completed));

		// Finished, the valves take no clicks, and the sequence no more valves.
		EngineHost.ClickWorld(new Vector3(200f, 0f, 0f));
		Assert.True(lights[0].renderer.enabled && lights[2].renderer.enabled);
		// Called directly after completion, the call logs an error line starting with this prefix
		// and leaves the lights as they were.
		sewer.ValveClicked(1);
		Assert.Contains(EngineHost.Log, line => line.StartsWith("Error: Sewer3Controller:ValveClicked"));
		Assert.True(lights[0].renderer.enabled);
	}

	[Fact]
	public void MarblesStayShownInPairsAndAMismatchTurnsBack()
	{
		MarbleMatchPuzzle puzzle = null;
		MarbleMatchMarble[] marbles = new MarbleMatchMarble[4];
		System.Action<Transform> build = delegate(Transform root)
		{
			puzzle = Child<MarbleMatchPuzzle>("Marbles", root);
			puzzle.m_puzzleCompleteState = Asset<StateBool>("MarblesDone");
			puzzle.m_marbleStates = Asset<StateBoolArray>("MarblesMatched");
			puzzle.m_marbleColors = new Sprite[] { UV("White"), UV("Red"), UV("Blue") };
			puzzle.m_selectedSprite = UV("Selected");
			for (int i = 0; i < 4; i++)
			{
				marbles[i] = Piece(root, "Marble " + i, new Vector3(100f * i, 0f, 0f)).AddComponent<MarbleMatchMarble>();
				marbles[i].m_puzzle = puzzle;
				// Even marbles are red and odd ones blue, so 0 and 2 form the red pair and 1 and 3
				// the blue pair.
				marbles[i].m_victoryColor = i % 2 == 0 ? MarbleColor.Red : MarbleColor.Blue;
			}

			puzzle.m_marbles = marbles;
			EngineHost.SetField(puzzle, "m_actionQueueOnCompleted", m_completed);
		};
		BuildPuzzleScene(build, true);
		Assert.Equal("White", Shown(marbles[0]));

		// A red and a blue show for a while, then turn back.
		EngineHost.ClickWorld(Vector3.zero);
		// The clicked marble now stands at (-7, 8) instead of its built point (0, 0), and the
		// selected sprite sits with it.
		Assert.Equal(new Vector2(-7f, 8f), At(marbles[0]));
		Assert.Equal(At(marbles[0]), At(puzzle.m_selectedSprite));
		EngineHost.ClickWorld(new Vector3(100f, 0f, 0f));
		Assert.Equal("Blue", Shown(marbles[1]));
		// After one second both unmatched marbles show White again.
		EngineHost.RunSeconds(1f);
		Assert.Equal("White", Shown(marbles[0]));
		Assert.Equal("White", Shown(marbles[1]));

		// Two reds stay; a matched marble takes no click.
		EngineHost.ClickWorld(Vector3.zero);
		EngineHost.ClickWorld(new Vector3(200f, 0f, 0f));
		EngineHost.ClickWorld(new Vector3(200f, 0f, 0f));
		// After the red pair matches, a click on matched marble 2 selects nothing, and the
		// selected sprite stays away at x 5000.
		Assert.Equal(5000f, At(puzzle.m_selectedSprite).x);

		SaveAndRestart();
		BuildPuzzleScene(build, true);
		// Marbles 0 and 2 were kept as matched across the restart.
		Assert.Equal("True False True False", puzzle.m_marbleStates.Serialize());
		Assert.Equal("Red", Shown(marbles[2]));
		EngineHost.ClickWorld(new Vector3(100f, 0f, 0f));
		EngineHost.ClickWorld(new Vector3(300f, 0f, 0f));
		Assert.False(Plays(m_completed));
		// Completion does not come on the matching click; it comes within the following 0.6
		// seconds.
		EngineHost.RunSeconds(0.6f);
		Assert.True(Plays(m_completed));
	}

	[Fact]
	public void PaintingLimbsCycleOnClickAndAllRightCompletes()
	{
		StateBool open = null;
		PaintingPiece[] pieces = new PaintingPiece[2];
		System.Action<Transform> build = delegate(Transform root)
		{
			PaintingPuzzle puzzle = Child<PaintingPuzzle>("Painting", root);
			puzzle.m_puzzleEnableStates = new StateBool[] { open = Asset<StateBool>("PaintingOpen") };
			puzzle.m_moveLimbSounds = Sounds("Limb", 1);
			for (int i = 0; i < 2; i++)
			{
				pieces[i] = new GameObject("Limb " + i).AddComponent<PaintingPiece>();
				pieces[i].m_puzzle = puzzle;
				pieces[i].m_intState = Asset<StateInt>("Limb" + i);
				Piece(root, "Hotspot " + i, new Vector3(100f * i, 0f, 0f)).AddComponent<PaintingPieceHotspot>().m_paintingPiece = pieces[i];
			}

			// Limb 0 keeps its default victory state; the test finishes with limb 0 at 1 and limb
			// 1 at 2.
			pieces[1].m_victoryState = 2;
			puzzle.m_pieces = pieces;
			EngineHost.SetField(puzzle, "m_actionQueueOnCompleted", m_completed);
		};
		BuildPuzzleScene(build, true);

		// Not open yet, a click does nothing; opened, a limb goes 1, 2, 3 and round to 1.
		EngineHost.ClickWorld(Vector3.zero);
		Assert.Equal(0, pieces[0].m_intState.Value);
		open.Value = true;
		// Three clicks take the limb from 0 through 1 and 2 to 3; the fourth wraps to 1, not 0.
		for (int i = 0; i < 3; i++)
		{
			EngineHost.ClickWorld(Vector3.zero);
		}

		Assert.Equal(3, pieces[0].m_intState.Value);
		Assert.True(Sounding("Limb"));
		EngineHost.ClickWorld(Vector3.zero);
		Assert.Equal(1, pieces[0].m_intState.Value);

		SaveAndRestart();
		BuildPuzzleScene(build, true);
		Assert.Equal(1, pieces[0].m_intState.Value);
		// The second limb is right at its own victory state, 2.
		EngineHost.ClickWorld(new Vector3(100f, 0f, 0f));
		Assert.False(Plays(m_completed));
		EngineHost.ClickWorld(new Vector3(100f, 0f, 0f));
		Assert.True(Plays(m_completed));
	}

	[Fact]
	public void LighthouseRotatorsTurnTheShapesAndTheResetPutsThemBack()
	{
		LighthousePuzzleShape[] shapes = new LighthousePuzzleShape[3];
		System.Action<Transform> build = delegate(Transform root)
		{
			LighthousePuzzle puzzle = Child<LighthousePuzzle>("Lighthouse", root);
			puzzle.m_puzzleCompleteState = Asset<StateBool>("LighthouseDone");
			puzzle.m_shapeTypes = new Sprite[] { UV("None"), UV("Circle"), UV("Square"), UV("Triangle") };
			for (int i = 0; i < 3; i++)
			{
				// Shapes lie at x -100, 0 and 100 on y 150, the rotator at the origin and the
				// reset button at (0, -150).
				shapes[i] = Piece(root, "Shape " + i, new Vector3(100f * i - 100f, 150f, 0f)).AddComponent<LighthousePuzzleShape>();
				shapes[i].m_puzzle = puzzle;
				shapes[i].m_shapeType = Asset<StateInt>("Shape" + i);
				// Defaults 1, 2 and 3 index m_shapeTypes past None: Circle, Square, Triangle.
				shapes[i].m_defaultShapeType = (LighthousePuzzleShapeType)(i + 1);
				// Victory types are (i + 1) % 3 + 1: i 0 gives 2 (Square), i 1 gives 3 (Triangle),
				// i 2 gives 1 (Circle).
				shapes[i].m_victoryShapeType = (LighthousePuzzleShapeType)((i + 1) % 3 + 1);
			}

			puzzle.m_shapes = shapes;
			LighthousePuzzleRotator rotator = Piece(root, "Rotator", Vector3.zero).AddComponent<LighthousePuzzleRotator>();
			rotator.m_puzzle = puzzle;
			rotator.m_shapes = shapes;
			Piece(root, "Reset", new Vector3(0f, -150f, 0f)).AddComponent<LighthousePuzzleResetButton>().m_puzzle = puzzle;
			EngineHost.SetField(puzzle, "m_actionQueueOnCompleted", m_completed);
		};
		BuildPuzzleScene(build, true);
		Assert.Equal("Circle", Shown(shapes[0]));

		// A turn moves each shape on along an arc; a reset meanwhile is refused.
		EngineHost.ClickWorld(Vector3.zero);
		EngineHost.RunSeconds(0.4f);
		Assert.True(At(shapes[0]).y > 150f);
		Assert.True(SkippableLockout.Active);
		EngineHost.ClickWorld(new Vector3(0f, -150f, 0f));
		EngineHost.RunSeconds(1f);
		Assert.Equal(new Vector2(-100f, 150f), At(shapes[0]));
		// One turn gives each shape its predecessor's type, shape 0 taking shape 2's Triangle; the
		// reset clicked during the lockout changed nothing.
		Assert.Equal("Triangle Circle Square", Shown(shapes[0]) + " " + Shown(shapes[1]) + " " + Shown(shapes[2]));
		Assert.False(Plays(m_completed));

		SaveAndRestart();
		BuildPuzzleScene(build, true);
		Assert.Equal("Triangle Circle Square", Shown(shapes[0]) + " " + Shown(shapes[1]) + " " + Shown(shapes[2]));
		// After the reload the reset brings back the defaults. Two turns then give Square Triangle
		// Circle, which is every victory type.
		EngineHost.ClickWorld(new Vector3(0f, -150f, 0f));
		Assert.Equal("Circle", Shown(shapes[0]));
		EngineHost.ClickWorld(Vector3.zero);
		EngineHost.RunSeconds(1.5f);
		EngineHost.ClickWorld(Vector3.zero);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal("Square", Shown(shapes[0]));
		Assert.True(Plays(m_completed));
	}

	/// <summary>
	/// Two shards below their targets on a table, with the reward items m_rewards.
	/// </summary>
	private void Pottery(Transform root)
	{
		// At z 10 the table lies behind the shards and targets, which sit at z 0.
		PotteryPuzzle puzzle = Box("Table", new Vector3(0f, 0f, 10f), 600f, root).AddComponent<PotteryPuzzle>();
		puzzle.m_puzzleEnableState = Asset<StateBool>("PotteryOpen");
		puzzle.m_puzzleEnableState.Value = true;
		puzzle.m_puzzleCompleteState = Asset<StateBool>("PotteryDone");
		puzzle.m_rewardItems = m_rewards;
		puzzle.m_badPlacementSounds = Sounds("Bad", 1);
		puzzle.m_goodPlacementSounds = Sounds("Good", 1);
		for (int i = 0; i < 2; i++)
		{
			// Shards start at x -200 and -100 on y -150, and targets at x 0 and 100 on y 100;
			// shard i belongs to target i.
			m_shards[i] = Piece(root, "Shard " + i, new Vector3(100f * i - 200f, -150f, 0f)).AddComponent<PotteryDraggablePiece>();
			m_shards[i].m_puzzle = puzzle;
			m_shards[i].m_clampTo = Screenx.NormalWorld;
			m_targets[i] = Piece(root, "Target " + i, new Vector3(100f * i, 100f, 0f)).AddComponent<PotteryTargetPiece>();
			m_targets[i].m_myPiece = m_shards[i];
			m_targets[i].m_inPlaceState = Asset<StateBool>("ShardPlaced" + i);
		}

		puzzle.m_targetPieces = m_targets;
		EngineHost.SetField(puzzle, "m_actionQueueOnCompleted", m_completed);
	}

	[Fact]
	public void PotteryShardsGoOnTheirTargetsElseBackAndSkipPlacesTheRest()
	{
		BuildPuzzleScene(Pottery, true);

		// Held, a shard follows the input; on the wrong target or the table it goes back.
		Vector3 home = m_shards[0].transform.position;
		EngineHost.ClickWorld(new Vector3(-200f, -150f, 0f));
		MoveMouseTo(new Vector3(50f, 0f, 0f), 0.1f);
		Assert.Equal(new Vector2(50f, 0f), At(m_shards[0]));
		// Target 1 at (100, 100) belongs to the other shard, so this drop sends shard 0 home with
		// the bad sound.
		EngineHost.ClickWorld(new Vector3(100f, 100f, 0f));
		Assert.Equal(home, m_shards[0].transform.position);
		Assert.True(Sounding("Bad"));
		EngineHost.ClickWorld(new Vector3(-200f, -150f, 0f));
		EngineHost.ClickWorld(new Vector3(200f, 0f, 0f));
		Assert.Equal(home, m_shards[0].transform.position);
		EngineHost.ClickWorld(new Vector3(-200f, -150f, 0f));
		EngineHost.ClickWorld(new Vector3(0f, 100f, 0f));
		Assert.True(m_targets[0].m_inPlaceState.Value);
		Assert.True(Sounding("Good"));

		// Kept; the skip button, once charged, places the other and completes it.
		SaveAndRestart();
		BuildPuzzleScene(Pottery, true);
		// The placed shard comes back placed and parked at x 5000.
		Assert.Equal(5000f, At(m_shards[0]).x);
		Assert.False(Plays(m_completed));
		SkipPuzzle();
		Assert.True(m_targets[1].m_inPlaceState.Value);
		Assert.Equal(5000f, At(m_shards[1]).x);
		Assert.True(Plays(m_completed));
	}

	[Fact]
	public void WithARewardThePotteryCompletesOnGettingItNotOnThePlacing()
	{
		InventoryItem vase = Asset<InventoryItem>("Vase");
		vase.m_enablers = new StateBool[] { Asset<StateBool>("VaseFound") };
		// Set before building so that Pottery hands the vase to the puzzle as its reward.
		m_rewards = new InventoryItem[] { vase };
		BuildPuzzleScene(Pottery, true);
		for (int i = 0; i < 2; i++)
		{
			EngineHost.ClickWorld(new Vector3(100f * i - 200f, -150f, 0f));
			EngineHost.ClickWorld(new Vector3(100f * i, 100f, 0f));
		}

		Assert.True(m_targets[1].m_inPlaceState.Value);
		Assert.False(Plays(m_completed));
		// Completion waits until the vase's enabler turns true, not until both shards are placed.
		vase.m_enablers[0].Value = true;
		Assert.True(Plays(m_completed));
	}

	/// <summary>
	/// A row of three pieces on a board, loose below their places; the last comes with an item. A
	/// picture of the first outside the zoom-up follows the layout.
	/// </summary>
	private void Jigsaw(Transform root)
	{
		m_jigsaw = Box("Board", new Vector3(0f, 0f, 10f), 600f, root).AddComponent<JigsawPuzzle>();
		// Loose pieces are put at z -10, in front of the board at z 10.
		m_jigsaw.m_loosePieceZ = -10f;
		m_jigsaw.m_pieces = m_pieces;
		m_jigsaw.m_dragger = new GameObject("Dragger", typeof(Draggable)).AddComponent<JigsawPieceDragger>();
		m_jigsaw.m_state = Asset<StateString>("JigsawLayout");
		m_jigsaw.m_placementSounds = Sounds("Snap", 1);
		for (int i = 0; i < 3; i++)
		{
			// Pieces start at x -200, 0 and 200 on y -150, and their goals are x -100, 0 and 100
			// on y 0, so neighbours sit 100 apart in x.
			m_pieces[i] = Piece(root, "Piece " + i, new Vector3(200f * i - 200f, -150f, 0f)).AddComponent<JigsawPiece>();
			EngineHost.SetField(m_pieces[i], "m_goalPoint", new Vector2(100f * i - 100f, 0f));
		}

		m_pieces[0].m_joinsWith = new JigsawPiece[] { m_pieces[1] };
		m_pieces[1].m_joinsWith = new JigsawPiece[] { m_pieces[0], m_pieces[2] };
		m_pieces[2].m_joinsWith = new JigsawPiece[] { m_pieces[1] };
		m_item = Asset<InventoryItem>("JigsawPiece");
		m_item.m_enablers = new StateBool[] { Asset<StateBool>("JigsawPieceFound") };
		m_pieces[2].m_item = m_item;
		m_pieces[2].m_itemConsumedCountVar = Asset<StateInt>("JigsawPiecesUsed");
		m_look = UV("Look").gameObject.AddComponent<JigsawAppearance>();
		EngineHost.SetField(m_look, "m_stateString", m_jigsaw.m_state);
		EngineHost.SetField(m_look, "m_index", 0);
		EngineHost.SetField(m_jigsaw, "m_actionQueueOnCompleted", m_completed);
	}

	/// <summary>
	/// The item of the last piece found and used on the board.
	/// </summary>
	private void UseItem()
	{
		m_item.m_enablers[0].Value = true;
		InventoryDisplay.CurrentlySelectedItem = m_item;
		// (0, 200) lies on the 600-wide board centred at the origin.
		EngineHost.ClickWorld(new Vector3(0f, 200f, 0f));
	}

	[Fact]
	public void JigsawPiecesSnapToTheirPlaceOrANeighbourAndAllInPlaceCompletes()
	{
		BuildPuzzleScene(Jigsaw, true);
		Assert.False(m_pieces[2].renderer.enabled);
		Assert.Null(Shown(m_look));

		// Dropped beside a loose neighbour, a piece joins it; dropped away from its place, the pair
		// stays where it lies; near it, the pair locks there.
		Drag(new Vector3(0f, -150f, 0f), new Vector3(-90f, -140f, 0f));
		// Piece 1 lies 100 right of piece 0 in its goal layout, so dropped near piece 0 at (-200,
		// -150) it snaps to (-100, -150).
		Assert.Equal(new Vector2(-100f, -150f), At(m_pieces[1]));
		Assert.True(Sounding("Snap"));
		Drag(new Vector3(-200f, -150f, 0f), new Vector3(-60f, 60f, 0f));
		// Piece 0 dragged from (-200, -150) to (-60, 60) moves the pair by (140, 210), taking
		// piece 1 to (40, 60), far from its goal.
		Assert.Equal(new Vector2(40f, 60f), At(m_pieces[1]));
		Assert.False(m_pieces[0].AbsoluteInPlace);
		Drag(new Vector3(40f, 60f, 0f), new Vector3(5f, 5f, 0f));
		// The drag by (-35, -55) brings piece 1 to (5, 5), near its goal (0, 0), so the pair locks
		// with piece 0 at (-100, 0).
		Assert.Equal(new Vector2(0f, 0f), At(m_pieces[1]));
		Assert.True(m_pieces[1].AbsoluteInPlace);

		// A piece in its place is not dragged.
		Drag(new Vector3(-100f, 0f, 0f), new Vector3(200f, 200f, 0f));
		Assert.Equal(new Vector2(-100f, 0f), At(m_pieces[0]));
		Assert.Equal("0 0 x", m_jigsaw.m_state.Value);
		Assert.Equal("Look", Shown(m_look));

		// Kept; the last piece comes into play when its item is used on the board.
		SaveAndRestart();
		BuildPuzzleScene(Jigsaw, true);
		Assert.True(m_pieces[0].AbsoluteInPlace && m_pieces[1].AbsoluteInPlace);
		Assert.Equal(new Vector2(-100f, 0f), At(m_pieces[0]));
		UseItem();
		Assert.True(m_pieces[2].renderer.enabled);
		Assert.Equal(1, m_pieces[2].m_itemConsumedCountVar.Value);
		Drag(new Vector3(200f, -150f, 0f), new Vector3(110f, 10f, 0f));
		// Dropped at (110, 10), near its goal (100, 0), piece 2 snaps there, beside the locked
		// piece 1.
		Assert.Equal(new Vector2(100f, 0f), At(m_pieces[2]));
		Assert.Equal("0 0 0", m_jigsaw.m_state.Value);
		Assert.True(Plays(m_completed));
	}

	[Fact]
	public void ASkippedJigsawFliesItsLoosePiecesHomeAndTheLastMovedLiesOnTop()
	{
		BuildPuzzleScene(Jigsaw, true);
		UseItem();
		Drag(new Vector3(0f, -150f, 0f), new Vector3(-150f, -100f, 0f));
		// The piece moved last ends with the smaller z, in front of piece 0.
		Assert.True(m_pieces[1].transform.position.z < m_pieces[0].transform.position.z);
		Assert.Equal(Layer.kZoomup, m_pieces[2].gameObject.layer);
		SkipPuzzle();
		// Nothing completes 0.4 seconds after the skip; by 1.4 seconds the pieces are home and the
		// completion queue plays.
		EngineHost.RunSeconds(0.4f);
		Assert.False(Plays(m_completed));
		EngineHost.RunSeconds(1f);
		Assert.Equal(new Vector2(0f, 0f), At(m_pieces[1]));
		Assert.Equal("0 1 2", m_jigsaw.m_state.Value);
		Assert.True(Plays(m_completed));
	}
}
