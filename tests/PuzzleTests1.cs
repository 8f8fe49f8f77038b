using UnityEngine;
using Xunit;

/// <summary>
/// Puzzles, part one, each built as its scene holds it: inside a zoom-up that a hotspot opens, under
/// a HUD with the skip button, played with the mouse; their progress is kept with the profile.
/// </summary>
public class PuzzleTests1 : GameTest
{
	#region Scene

	private static int Int(string name)
	{
		return ((StateInt)StateManager.FindVariable(name)).Value;
	}

	private static Transform Find(string name)
	{
		return GameObject.Find(name).transform;
	}

	/// <summary>
	/// The skip button refuses before the minigame time, then completes the puzzle.
	/// </summary>
	private void Skip()
	{
		EngineHost.ClickWorld(kSkip);
		Assert.False(Plays(m_completed));
		SkipPuzzle();
		Assert.True(Plays(m_completed));
		Assert.Null(Puzzle.ActivePuzzle);
	}

	#endregion

	#region Assembly

	private static AssemblyPart Part(string name, Transform root, Vector3 at, bool canLift, params PartState[] states)
	{
		GameObject part = Box(name, at, 60f, root);
		part.AddComponent<Sprite>();
		AssemblyPart assemblyPart = part.AddComponent<AssemblyPart>();
		assemblyPart.m_canLift = canLift;
		assemblyPart.m_states = states;
		return assemblyPart;
	}

	/// <summary>
	/// A look shown while the states are set; no picture hides the part.
	/// </summary>
	private static PartState Look(string picture, bool disabled, params StateBool[] needs)
	{
		PartState look = new PartState();
		look.m_requirements = needs;
		look.m_disabled = disabled;
		look.m_appearance = picture != null ? Asset<SpriteUV>(picture) : null;
		return look;
	}

	private static AssemblyReaction Reaction(AssemblyPart active, AssemblyPart held, StateBool effect, string hint, params StateBool[] needs)
	{
		AssemblyReaction reaction = new AssemblyReaction();
		reaction.m_activatedPart = active;
		reaction.m_heldPart = held;
		reaction.m_effect = effect;
		reaction.m_requirements = needs;
		reaction.m_hint = Asset<SubtitledAudio>(hint);
		SubtitleLine line = new SubtitleLine();
		line.text = hint;
		line.endTime = 2f;
		reaction.m_hint.lines = new SubtitleLine[] { line };
		return reaction;
	}

	/// <summary>
	/// A box (at 150, 0) that its lid (-150, 0) shuts, then its key (0, -150) locks.
	/// </summary>
	private void BuildAssembly()
	{
		BuildPuzzleScene(delegate(Transform root)
		{
			StateBool shut = Asset<StateBool>("BoxShut");
			StateBool locked = Asset<StateBool>("BoxLocked");
			AssemblyPuzzle puzzle = Child<AssemblyPuzzle>("Assembly", root);
			AssemblyPart box = Part("Box", root, new Vector3(150f, 0f, 0f), false, Look("Open", false), Look("Shut", false, shut), Look("Locked", false, locked));
			AssemblyPart lid = Part("Lid", root, new Vector3(-150f, 0f, 0f), true, Look("Lid", false), Look(null, true, shut));
			AssemblyPart key = Part("Key", root, new Vector3(0f, -150f, 0f), true, Look("Key", false), Look(null, true, locked));
			puzzle.m_parts = new AssemblyPart[] { box, lid, key };
			puzzle.m_reactions = new AssemblyReaction[] { Reaction(box, lid, shut, "Put the lid on."), Reaction(box, key, locked, "Lock it.", shut) };
			puzzle.m_reactions[0].m_actionLaunch = Queue("Click", 1f);
			EngineHost.SetField(puzzle, "m_actionQueueOnCompleted", m_completed);
		}, true);
	}

	[Fact]
	public void AssemblyPartsDraggedOntoThePartTheyFitReactUntilAllReactionsAreDone()
	{
		BuildAssembly();
		Vector3 box = new Vector3(150f, 0f, 0f);

		// The key before the lid fits nothing: it goes back and the lid's hint is said.
		EngineHost.DragWorld(new Vector3(0f, -150f, 0f), box, 4);
		EngineHost.RunFrames(1, 1f / 30f);
		Assert.True(Shows("Put the lid on."));
		Assert.Equal(new Vector3(0f, -150f, 0f), Find("Key").position);
		Assert.False(Bool("BoxLocked").Value);

		// The lid follows the mouse held on it, then drops onto the box: the box shuts.
		EngineHost.MoveMouse(new Vector2(512f - 150f, 384f));
		EngineHost.PressMouse(0);
		EngineHost.Step(1f / 30f);
		EngineHost.MoveMouse(new Vector2(512f + 150f, 384f));
		EngineHost.Step(1f / 30f);
		Assert.Equal(new Vector3(150f, 0f, -900f), Find("Lid").position);
		EngineHost.ReleaseMouse(0);
		EngineHost.Step(1f / 30f);
		Assert.True(Bool("BoxShut").Value);
		Assert.True(Find("Click").animation.IsPlaying("Click"));
		EngineHost.RunSeconds(0.6f);
		Assert.Equal("Shut", Find("Box").GetComponent<Sprite>().GetSpriteUV().name);
		Assert.False(Find("Lid").renderer.enabled);
		Assert.Equal(Layer.kZoomupIgnore, Find("Lid").gameObject.layer);
		Assert.False(Plays(m_completed));

		SaveAndRestart();
		BuildAssembly();
		Assert.Equal("Shut", Find("Box").GetComponent<Sprite>().GetSpriteUV().name);
		Assert.False(Find("Lid").renderer.enabled);
		// Hidden and shown again, the box still follows its states.
		Sprite boxSprite = Find("Box").GetComponent<Sprite>();
		boxSprite.gameObject.active = false;
		boxSprite.gameObject.active = true;
		EngineHost.DragWorld(new Vector3(0f, -150f, 0f), box, 4);
		Assert.True(Bool("BoxLocked").Value);
		Assert.True(Plays(m_completed));
		EngineHost.RunSeconds(0.6f);
		Assert.Equal("Locked", boxSprite.GetSpriteUV().name);

		Restart();
		BuildAssembly();
		Skip();
		Assert.True(Bool("BoxLocked").Value);
		NoErrors();
	}

	#endregion

	#region Clock

	private static ClockHand Hand(ClockPuzzle clock, string name, float x, int victory)
	{
		ClockHand hand = Box(name, new Vector3(x, 0f, 0f), 40f, clock.transform).AddComponent<ClockHand>();
		hand.m_puzzle = clock;
		hand.m_rotationStateVar = Asset<StateInt>(name);
		hand.m_victoryAngle = victory;
		hand.m_tolerance = 10;
		return hand;
	}

	/// <summary>
	/// An hour hand (at -100, 0) to set to 90 and a minute hand (100, 0) to 0; the tower in the main
	/// scene shows the hour hand.
	/// </summary>
	private void BuildClock()
	{
		BuildPuzzleScene(delegate(Transform root)
		{
			ClockPuzzle clock = Child<ClockPuzzle>("Clock", root);
			clock.m_onCompleteActionQueue = m_completed;
			clock.m_clockHands = new ClockHand[] { Hand(clock, "Hour", -100f, 90), Hand(clock, "Minute", 100f, 0) };
			new GameObject("Tower Hand").AddComponent<ClockHandMainScene>().m_rotationStateVar = clock.m_clockHands[0].m_rotationStateVar;
		}, true);
	}

	[Fact]
	public void ClockHandsTurnAfterTheDragAndAllWithinToleranceOfTheirAnglesChime()
	{
		BuildClock();

		// The minute hand down, the hour hand left: the minute hand is wrong.
		EngineHost.DragWorld(new Vector3(100f, 10f, 0f), new Vector3(100f, -100f, 0f), 4);
		EngineHost.DragWorld(new Vector3(-100f, 10f, 0f), new Vector3(-200f, 0f, 0f), 4);
		Assert.Equal(180, Int("Minute"));
		Assert.Equal(90, Int("Hour"));
		Assert.Equal(90f, Find("Hour").localEulerAngles.z, 2);
		Assert.Equal(90f, Find("Tower Hand").localEulerAngles.z, 2);
		Assert.False(Plays(m_completed));

		SaveAndRestart();
		BuildClock();
		Assert.Equal(180f, Find("Minute").localEulerAngles.z, 2);
		Assert.Equal(90f, Find("Tower Hand").localEulerAngles.z, 2);

		// 5 degrees short of a full turn is within the tolerance of 0.
		float up = 85f * Mathf.Deg2Rad;
		EngineHost.DragWorld(new Vector3(100f, 10f, 0f), new Vector3(100f + 100f * Mathf.Cos(up), 100f * Mathf.Sin(up), 0f), 4);
		Assert.InRange(Int("Minute"), 354, 355);
		Assert.True(Plays(m_completed));
		NoErrors();
	}

	#endregion

	#region Rotating tokens

	private static GenericRotateToken Dial(GenericRotatePuzzle puzzle, string name, float x, int victory)
	{
		GenericRotateToken dial = Box(name, new Vector3(x, 0f, 0f), 60f, puzzle.transform).AddComponent<GenericRotateToken>();
		EngineHost.SetField(dial, "m_angle", Asset<StateInt>(name));
		EngineHost.SetField(dial, "m_parentPuzzle", puzzle);
		EngineHost.SetField(dial, "m_victoryAngles", new int[] { victory });
		EngineHost.SetField(dial, "m_howManyDegreeToRotate", 90);
		EngineHost.SetField(dial, "m_rotateSpeedInSeconds", 0.2f);
		return dial;
	}

	/// <summary>
	/// Dial A (at -100, 0) to turn to -180, dial B (100, 0) to -270, once their piece is placed.
	/// </summary>
	private void BuildDials()
	{
		BuildPuzzleScene(delegate(Transform root)
		{
			GenericRotatePuzzle puzzle = Child<GenericRotatePuzzle>("Dials", root);
			EngineHost.SetField(puzzle, "m_initedStateVar", Asset<StateBool>("DialsInited"));
			EngineHost.SetField(puzzle, "m_tokenStates", new StateBool[] { Asset<StateBool>("DialPlaced") });
			EngineHost.SetField(puzzle, "m_tokens", new GenericRotateToken[] { Dial(puzzle, "Dial A", -100f, -180), Dial(puzzle, "Dial B", 100f, -270) });
			EngineHost.SetField(puzzle, "m_actionQueueOnCompleted", m_completed);
		}, true);
	}

	[Fact]
	public void DialsTurnAStepAClickWrapRoundAndAllAtAVictoryAngleUnlock()
	{
		Vector3 a = new Vector3(-100f, 0f, 0f);
		Vector3 b = new Vector3(100f, 0f, 0f);
		BuildDials();

		// Until their piece is placed the dials do not turn.
		Press(a, 1);
		Assert.Equal(0, Int("Dial A"));
		Assert.Null(Puzzle.ActivePuzzle);
		Bool("DialPlaced").Value = true;
		Assert.NotNull(Puzzle.ActivePuzzle);

		// Four quarter turns come back to 0, not -360.
		Press(b, 4);
		Assert.Equal(0, Int("Dial B"));
		Assert.Equal(0f, Find("Dial B").localEulerAngles.z, 2);
		Press(a, 2);
		Assert.Equal(-180, Int("Dial A"));
		Assert.False(Plays(m_completed));

		SaveAndRestart();
		BuildDials();
		Assert.Equal(180f, Find("Dial A").localEulerAngles.z, 2);
		Press(b, 3);
		Assert.True(Plays(m_completed));
		Assert.Null(Puzzle.ActivePuzzle);
		// Solved, they turn no more.
		Press(b, 1);
		Assert.Equal(-270, Int("Dial B"));

		Restart();
		BuildDials();
		Skip();
		Assert.Equal(-270, Int("Dial B"));
		NoErrors();
	}

	#endregion

	#region House door

	private static HouseDoorToken Token(HouseDoorPuzzle puzzle, string name, HouseDoorSlot start, int win)
	{
		HouseDoorToken token = Box(name, Vector3.zero, 50f, puzzle.transform).AddComponent<HouseDoorToken>();
		EngineHost.SetField(token, "m_parentPuzzle", puzzle);
		EngineHost.SetField(token, "m_defaultSlot", start);
		EngineHost.SetField(token, "m_winId", win);
		EngineHost.SetField(token, "m_slotId", Asset<StateInt>(name));
		EngineHost.SetField(token, "m_slideSpeedInSeconds", 0.2f);
		EngineHost.SetField(token, "m_hover", Picture(name + " Glow", Vector3.zero));
		EngineHost.SetField(token, "m_highlight", new GameObject(name + " Highlight"));
		return token;
	}

	/// <summary>
	/// Slots 1, 2 and 3 in a row (x -150, 0, 150), 2 joined to 1 and 3; token A starts on 1 and
	/// belongs on 2, token B starts on 2 and belongs on 3.
	/// </summary>
	private void BuildDoor()
	{
		BuildPuzzleScene(delegate(Transform root)
		{
			HouseDoorPuzzle puzzle = Child<HouseDoorPuzzle>("Door", root);
			HouseDoorSlot[] slots = new HouseDoorSlot[3];
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i] = new GameObject("Slot " + (i + 1)).AddComponent<HouseDoorSlot>();
				EngineHost.SetField(slots[i], "m_id", i + 1);
				EngineHost.SetField(slots[i], "m_xPos", -150f + 150f * i);
			}

			EngineHost.SetField(slots[0], "m_connectorSlots", new HouseDoorSlot[] { slots[1] });
			EngineHost.SetField(slots[1], "m_connectorSlots", new HouseDoorSlot[] { slots[0], slots[2] });
			EngineHost.SetField(slots[2], "m_connectorSlots", new HouseDoorSlot[] { slots[1] });
			EngineHost.SetField(puzzle, "m_houseDoorSlots", slots);
			EngineHost.SetField(puzzle, "m_houseDoorTokens", new HouseDoorToken[] { Token(puzzle, "Token A", slots[0], 2), Token(puzzle, "Token B", slots[1], 3) });
			EngineHost.SetField(puzzle, "m_tokenState", Asset<StateBool>("TokensPlaced"));
			EngineHost.SetField(puzzle, "m_doorHandleState", Asset<StateBool>("HandlePlaced"));
			EngineHost.SetField(puzzle, "m_actionQueueOnCompleted", m_completed);
		}, true);
	}

	[Fact]
	public void DoorTokensMoveToTheFirstFreeJoinedSlotAndAllOnTheirOwnOpenTheDoor()
	{
		BuildDoor();
		Bool("TokensPlaced").Value = true;
		Assert.Null(Puzzle.ActivePuzzle);
		Bool("HandlePlaced").Value = true;
		Assert.NotNull(Puzzle.ActivePuzzle);

		// A's only neighbour holds B: it stays. B passes the taken slot 1 for slot 3.
		Press(new Vector3(-150f, 0f, -50f), 1);
		Assert.Equal(1, Int("Token A"));
		Press(new Vector3(0f, 0f, -50f), 1);
		Assert.Equal(3, Int("Token B"));
		Assert.Equal(new Vector3(150f, 0f, -50f), Find("Token B").position);
		Assert.True(GameObject.Find("Token B Highlight").active);
		Assert.False(Plays(m_completed));

		SaveAndRestart();
		BuildDoor();
		Assert.Equal(new Vector3(150f, 0f, -50f), Find("Token B").position);
		Press(new Vector3(-150f, 0f, -50f), 1);
		Assert.Equal(2, Int("Token A"));
		Assert.True(Plays(m_completed));

		Restart();
		BuildDoor();
		Skip();
		Assert.Equal(new Vector3(0f, 0f, -50f), Find("Token A").position);
		NoErrors();
	}

	#endregion

	#region House inside

	private static HouseInsideMarble Marble(HouseInsideDoorParent door, string name, Transform parent, Vector3 at, int id, HouseInsideDoorParent.MARBLE_COLORS colour, HouseInsideDoorParent.MARBLE_COLORS win)
	{
		GameObject piece = Box(name, at, 20f, parent);
		piece.AddComponent<Sprite>();
		HouseInsideMarble marble = piece.AddComponent<HouseInsideMarble>();
		EngineHost.SetField(marble, "m_colorStateInt", Asset<StateInt>(name));
		EngineHost.SetField(marble, "m_defaultColor", colour);
		EngineHost.SetField(marble, "m_winColor", win);
		EngineHost.SetField(marble, "m_parentPuzzle", door);
		EngineHost.SetField(marble, "m_idInRing", id);
		return marble;
	}

	/// <summary>
	/// Four rings of one socket (NW, NE, SE, SW at x +-150, y +-120) round a connector of four marbles
	/// at the centre; the red marble of the north-west ring belongs in the north-east one.
	/// </summary>
	private void BuildInsideDoor()
	{
		BuildPuzzleScene(delegate(Transform root)
		{
			HouseInsideDoorParent.MARBLE_COLORS off = HouseInsideDoorParent.MARBLE_COLORS.OFF;
			HouseInsideDoorParent.MARBLE_COLORS red = HouseInsideDoorParent.MARBLE_COLORS.RED;
			HouseInsideDoorParent door = Child<HouseInsideDoorParent>("Inside Door", root);
			HouseInsideConnector connector = Box("Connector", Vector3.zero, 60f, root).AddComponent<HouseInsideConnector>();
			EngineHost.SetField(connector, "m_angle", Asset<StateInt>("Connector"));
			EngineHost.SetField(connector, "m_rotateSpeedInSeconds", 0.2f);
			EngineHost.SetField(connector, "m_howManyDegreeToRotate", 90);
			EngineHost.SetField(connector, "m_parentPuzzle", door);
			string[] corners = new string[] { "topLeft", "topRight", "bottomRight", "bottomLeft" };
			HouseInsideRing[] rings = new HouseInsideRing[4];
			for (int i = 0; i < 4; i++)
			{
				Vector3 side = new Vector3(i == 0 || i == 3 ? -1f : 1f, i < 2 ? 1f : -1f, 0f);
				rings[i] = Box(corners[i] + " Ring", new Vector3(150f * side.x, 120f * side.y, 0f), 100f, root).AddComponent<HouseInsideRing>();
				HouseInsideMarble inRing = Marble(door, corners[i] + " Ring Marble", rings[i].transform, rings[i].transform.position - Vector3.forward * 10f, 0, i == 0 ? red : off, i == 1 ? red : off);
				EngineHost.SetField(inRing, "m_parentRing", rings[i]);
				EngineHost.SetField(rings[i], "m_marbles", new HouseInsideMarble[] { inRing });
				EngineHost.SetField(rings[i], "m_angle", Asset<StateInt>(corners[i] + " Ring"));
				EngineHost.SetField(rings[i], "m_socket", Asset<StateInt>(corners[i] + " Socket"));
				EngineHost.SetField(rings[i], "m_rotateSpeedInSeconds", 0.2f);
				EngineHost.SetField(rings[i], "m_howManyDegreeToRotate", 60);
				EngineHost.SetField(rings[i], "m_parentPuzzle", door);
				EngineHost.SetField(rings[i], "m_connector", connector);
				EngineHost.SetField(rings[i], "m_ringPos", (HouseInsideConnector.RING_POS)i);
				HouseInsideMarble inConnector = Marble(door, corners[i] + " Marble", connector.transform, side * 20f - Vector3.forward * 10f, i, off, off);
				EngineHost.SetField(inConnector, "m_isConnector", true);
				EngineHost.SetField(inConnector, "m_parentConnector", connector);
				EngineHost.SetField(connector, "m_" + corners[i] + "Marble", inConnector);
				EngineHost.SetField(connector, i == 1 ? "m_topRighttRing" : "m_" + corners[i] + "Ring", rings[i]);
			}

			EngineHost.SetField(door, "m_initedStateVar", Asset<StateBool>("InsideDoorInited"));
			EngineHost.SetField(door, "m_missingStates", new StateBool[] { Asset<StateBool>("InsideDoorPlaced") });
			EngineHost.SetField(door, "m_rings", rings);
			EngineHost.SetField(door, "m_connector", connector);
			EngineHost.SetField(door, "m_redUV", Asset<SpriteUV>("Red"));
			EngineHost.SetField(door, "m_actionQueueOnCompleted", m_completed);
		}, true);
	}

	[Fact]
	public void MarblesPassThroughTheTurningConnectorIntoTheRingsThatWantTheirColour()
	{
		Vector3 northEast = new Vector3(190f, 120f, 0f);
		BuildInsideDoor();
		// Until the missing pieces are placed, the marble at the open socket takes no click.
		Press(Find("topLeft Ring Marble").position, 1);
		Assert.Equal(0, Int("topLeft Marble"));
		Bool("InsideDoorPlaced").Value = true;

		// The north-west ring's red marble drops into the connector's slot beside it; the connector
		// turns a quarter, so that marble faces the north-east ring.
		Press(Find("topLeft Ring Marble").position, 1);
		Assert.Equal(0, Int("topLeft Ring Marble"));
		Assert.Equal(3, Int("topLeft Marble"));
		Press(Vector3.zero, 1);
		Assert.Equal(-90, Int("Connector"));

		// The north-east ring turned on a socket has no socket open there: the marble stays.
		Press(northEast, 1);
		Press(Find("topLeft Marble").position, 1);
		Assert.Equal(3, Int("topLeft Marble"));
		Assert.False(Find("topRight Ring Marble").renderer.enabled);

		SaveAndRestart();
		BuildInsideDoor();
		Assert.Equal("Red", Find("topLeft Marble").GetComponent<Sprite>().GetSpriteUV().name);
		Assert.Equal(270f, Find("Connector").localEulerAngles.z, 2);

		// Five more turns of 60 bring the ring to its first socket and to 0, not -360.
		Press(northEast, 5);
		Assert.Equal(0, Int("topRight Socket"));
		Assert.Equal(0, Int("topRight Ring"));
		Press(Find("topLeft Marble").position, 1);
		Assert.Equal(3, Int("topRight Ring Marble"));
		Assert.True(Find("topRight Ring Marble").renderer.enabled);
		Assert.True(Plays(m_completed));

		Restart();
		BuildInsideDoor();
		Skip();
		Assert.Equal(3, Int("topRight Ring Marble"));
		Assert.Equal(0, Int("topLeft Marble"));
		NoErrors();
	}

	#endregion

	#region Gate and lab table

	/// <summary>
	/// The puzzle, waiting for two pieces to be placed.
	/// </summary>
	private void BuildWaiting(System.Type type)
	{
		BuildPuzzleScene(delegate(Transform root)
		{
			Component puzzle = new GameObject("Puzzle").AddComponent(type);
			puzzle.transform.parent = root;
			EngineHost.SetField(puzzle, "m_tokenStates", new StateBool[] { Asset<StateBool>("Piece 1"), Asset<StateBool>("Piece 2") });
			EngineHost.SetField(puzzle, "m_actionQueueOnCompleted", m_completed);
		}, true);
	}

	[Theory]
	[InlineData(typeof(GateGamePuzzle))]
	[InlineData(typeof(LabTablePuzzle))]
	public void APuzzleWaitingForItsPiecesIsPlayedOnceAllArePlaced(System.Type type)
	{
		BuildWaiting(type);
		Bool("Piece 1").Value = true;
		Assert.Null(Puzzle.ActivePuzzle);
		Bool("Piece 2").Value = true;
		Assert.IsType(type, Puzzle.ActivePuzzle);

		SaveAndRestart();
		BuildWaiting(type);
		Assert.IsType(type, Puzzle.ActivePuzzle);
		Skip();
		NoErrors();
	}

	#endregion
}
