/*
 * Builds small scenes whose objects sit under a MetaState, and checks that each kind of controller
 * follows the state that MetaState picks from its StateBools. AddMetaState numbers the states 10,
 * 11, 12 and so on. Steps, Sequences and Clips fill per-state info whose msiID has to match one of
 * those ids, or the info is tied to no state. Each test changes StateBools and advances time with
 * RunSeconds or RunFrames, then checks what plays, shows or spawns. Several tests end with
 * NoErrors.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Scene objects following their MetaState: animation, sprite sequences, sound, spawned objects,
/// animation events and particles, built as a game scene holds them.
/// </summary>
public class SceneStateTests : GameTest
{
	/// <summary>
	/// A MetaState on the object: state 0 always enabled, state i needing the i-th bool; each
	/// state's id is 10 + its index.
	/// </summary>
	private static MetaState AddMetaState(GameObject go, params StateBool[] needs)
	{
		MetaState meta = go.AddComponent<MetaState>();
		// There is one state more than there are bools. With two bools the states are 10 (no
		// checks), 11 (first bool) and 12 (second bool); MetaState decides which of the enabled
		// states is current.
		meta.m_states = new MetaStateInfo[needs.Length + 1];
		for (int i = 0; i <= needs.Length; i++)
		{
			meta.m_states[i] = new MetaStateInfo();
			meta.m_states[i].id = 10 + i;
			if (i > 0)
			{
				meta.m_states[i].m_statevars = new StateVariableChecker[] { new StateVariableChecker(needs[i - 1]) };
			}
		}

		return meta;
	}

	/// <summary>
	/// An animated object under the parent with its controller and its clips.
	/// </summary>
	private static AnimationController Animated(string name, GameObject parent, params AnimationClip[] clips)
	{
		Animation animation = Child<Animation>(name, parent.transform);
		foreach (AnimationClip clip in clips)
		{
			// Each clip is added under its own name, which is the name Steps and the Playing
			// checks use.
			animation.AddClip(clip, clip.name);
		}

		return animation.gameObject.AddComponent<AnimationController>();
	}

	/// <summary>
	/// A state's clip steps, linked to the state of that id.
	/// </summary>
	private static AnimationControllerInfo Steps(int id, params string[] clips)
	{
		AnimationControllerInfo info = new AnimationControllerInfo();
		info.msiID = id;
		// An info made with no clips has zero steps, as with the door's alternate for state 11.
		info.TotalAnimationSequences = clips.Length;
		for (int i = 0; i < clips.Length; i++)
		{
			// This writes into the info's existing m_animationName array, so that array must
			// already hold as many entries as there are clips.
			info.m_animationName[i] = clips[i];
		}

		return info;
	}

	private static bool Playing(Component c, string clip)
	{
		return c.animation.IsPlaying(clip);
	}

	private static SpriteSequence Sequence(Vector2[] offsets, params SpriteUV[] sprites)
	{
		SpriteSequence sequence = Asset<SpriteSequence>("Sequence");
		sequence.sprites = sprites;
		// Null offsets become an empty array, so only a sequence given offsets can move its
		// sprite.
		sequence.offsets = offsets != null ? offsets : new Vector2[0];
		return sequence;
	}

	private static SpriteSequenceControllerInfo Sequences(int id, params SpriteSequence[] sequences)
	{
		SpriteSequenceControllerInfo info = new SpriteSequenceControllerInfo();
		info.msiID = id;
		info.TotalSpriteSequences = sequences.Length;
		for (int i = 0; i < sequences.Length; i++)
		{
			info.m_spriteSequences[i] = sequences[i];
			// Every sequence starts at 0.1 s a frame. Tests change single entries afterwards, for
			// example the lamp's second sequence to 0.3 s.
			info.m_secondsPerFrame[i] = 0.1f;
		}

		return info;
	}

	/// <summary>
	/// A state's clips, the last one looping.
	/// </summary>
	private static SFXControllerInfo Clips(int id, params AudioClip[] clips)
	{
		SFXControllerInfo info = new SFXControllerInfo();
		info.msiID = id;
		info.TotalClips = clips.Length;
		for (int i = 0; i < clips.Length; i++)
		{
			info.m_clips[i] = clips[i];
		}

		// Marking the last index needs at least one clip. Every call here passes one or more, one
		// of them a single null entry.
		info.m_loop[clips.Length - 1] = true;
		return info;
	}

	private static bool Plays(AudioClip clip)
	{
		// This scans every AudioSource in the scene, so it tells whether the clip plays anywhere,
		// not on one controller.
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
		{
			if (source.clip == clip && source.isPlaying)
			{
				return true;
			}
		}

		return false;
	}

	private static AnimationEvent Event(float time, string function, Object reference, int value)
	{
		AnimationEvent animationEvent = new AnimationEvent();
		animationEvent.time = time;
		animationEvent.functionName = function;
		animationEvent.objectReferenceParameter = reference;
		animationEvent.intParameter = value;
		return animationEvent;
	}

	[Fact]
	public void AStateChangePlaysItsClipsInOrderAndABackwardOneItsAlternateOnceAnEventAllowsIt()
	{
		StateBool open = Asset<StateBool>("ShedOpen");
		AnimationController door = null;
		EngineHost.BuildScene(delegate
		{
			GameObject shed = new GameObject("Shed");
			AddMetaState(shed, open);
			AnimationClip swing = EngineHost.CreateAnimationClip("Swing", 1f, WrapMode.Loop);
			// Swing loops, and at its 1 s mark it calls AllowTransitions, which is the point the
			// backward change waits for.
			swing.AddEvent(Event(1f, "AllowTransitions", null, 0));
			door = Animated("Door", shed, EngineHost.CreateAnimationClip("Shut", 1f), EngineHost.CreateAnimationClip("Open", 1f), swing, EngineHost.CreateAnimationClip("Slam", 0.5f));
			door.gameObject.AddComponent<AnimEvents>();
			// With bidirectional on and alternates given, going back from 11 to 10 plays Slam, not
			// Shut.
			door.m_isBiDirectional = true;
			door.m_stateInfo = new AnimationControllerInfo[] { Steps(10, "Shut"), Steps(11, "Open", "Swing") };
			// Swing's step crossfades in over 0.5 s, and the test expects it playing by 0.6 s,
			// though Open is 1 s long.
			door.m_stateInfo[1].m_crossfade[1] = true;
			door.m_stateInfo[1].m_crossfadeDuration[1] = 0.5f;
			door.m_stateInfo[1].m_delayTransition[1] = true;
			door.m_altStateInfo = new AnimationControllerInfo[] { Steps(10, "Slam"), Steps(11) };
		});
		EngineHost.RunFrames(1, 1f / 30f);
		// After one frame the starting state rests on Shut, posed at its 1 s end and not playing.
		Assert.Equal("Shut@1", Posed(door));
		Assert.False(door.animation.isPlaying);

		open.Value = true;
		Assert.True(Playing(door, "Open"));
		EngineHost.RunSeconds(0.6f);
		Assert.True(Playing(door, "Swing"));

		// Set again to the same value, the state does not change and nothing restarts.
		open.Value = true;
		Assert.False(Playing(door, "Open"));

		// Closing waits for the swing's end, where its event allows it.
		open.Value = false;
		EngineHost.RunSeconds(0.3f);
		// 0.3 s after the change Swing still plays. By 1.1 s its 1 s event has fired and Slam is
		// playing.
		Assert.True(Playing(door, "Swing"));
		EngineHost.RunSeconds(0.8f);
		Assert.True(Playing(door, "Slam"));
		NoErrors();
	}

	[Fact]
	public void RandomDelaysRecurAndAnEmptyStepRestsOnTheLastClip()
	{
		StateBool gone = Asset<StateBool>("BirdGone");
		AnimationController bird = null;
		EngineHost.BuildScene(delegate
		{
			GameObject perch = new GameObject("Perch");
			AddMetaState(perch, gone);
			bird = Animated("Bird", perch, EngineHost.CreateAnimationClip("Peck", 0.5f, WrapMode.Loop), EngineHost.CreateAnimationClip("Fly", 1f));
			bird.m_stateInfo = new AnimationControllerInfo[] { Steps(10, "Peck"), Steps(11, "Fly", "") };
			// A random delay between 1 and 1 s is exactly 1 s, recurring after each 0.5 s Peck:
			// off until 1.0, on 1.0–1.5, off 1.5–2.5, on again at 2.5, matching the checks at 0.8,
			// 1.3, 1.8 and 2.8 s.
			bird.m_stateInfo[0].m_randomDelay[0] = RandomAnimType.Recurring;
			bird.m_stateInfo[0].m_randomMin[0] = 1f;
			bird.m_stateInfo[0].m_randomMax[0] = 1f;
		});
		EngineHost.RunSeconds(0.8f);
		Assert.False(Playing(bird, "Peck"));
		EngineHost.RunSeconds(0.5f);
		Assert.True(Playing(bird, "Peck"));
		EngineHost.RunSeconds(0.5f);
		Assert.False(Playing(bird, "Peck"));
		EngineHost.RunSeconds(1f);
		Assert.True(Playing(bird, "Peck"));

		gone.Value = true;
		EngineHost.RunSeconds(1.2f);
		Assert.False(bird.animation.isPlaying);
		// The empty second step adds no clip, so after Fly's 1 s the bird stops, held on Fly's
		// last frame.
		Assert.Equal("Fly@1", Posed(bird));
	}

	[Fact]
	public void SpriteSequencesFollowTheStateFrameByFrameFadingAndRestartingWithTheirClip()
	{
		StateBool lit = Asset<StateBool>("LampLit");
		StateBool bright = Asset<StateBool>("LampBright");
		SpriteUV dark = Asset<SpriteUV>("Dark");
		SpriteUV a = Asset<SpriteUV>("A");
		SpriteUV b = Asset<SpriteUV>("B");
		SpriteUV c = Asset<SpriteUV>("C");
		SpriteUV d = Asset<SpriteUV>("D");
		SpriteUV e = Asset<SpriteUV>("E");
		SpriteUV f = Asset<SpriteUV>("F");
		SpriteSequenceController lamp = null;
		Animation flame = null;
		EngineHost.BuildScene(delegate
		{
			GameObject post = new GameObject("Post");
			AddMetaState(post, lit, bright);
			GameObject go = Picture("Lamp", Vector3.zero, post.transform);
			go.AddComponent<Sprite>();
			go.AddComponent<SpriteAnimation>();
			lamp = go.AddComponent<SpriteSequenceController>();
			flame = new GameObject("Flame", typeof(Animation)).animation;
			AnimationClip pulse = EngineHost.CreateAnimationClip("Pulse", 1f);
			flame.AddClip(pulse, "Pulse");
			AnimationClip flicker = EngineHost.CreateAnimationClip("Flicker", 1f);
			flame.AddClip(flicker, "Flicker");
			// Brighter's one sequence loops and follows the Flicker clip only.
			SpriteSequenceControllerInfo brighter = Sequences(12, Sequence(null, e, f));
			brighter.m_loop[0] = true;
			brighter.m_syncAnim[0] = flame;
			brighter.m_syncClip[0] = flicker;
			// In state 11, A and B run at 0.1 s a frame. Then C and D run at 0.3 s a frame,
			// looping with a 0.5 fading factor, and they follow Pulse.
			SpriteSequenceControllerInfo on = Sequences(11, Sequence(null, a, b), Sequence(null, c, d));
			on.m_secondsPerFrame[1] = 0.3f;
			on.m_fadingFactor[1] = 0.5f;
			on.m_loop[1] = true;
			on.m_syncAnim[1] = flame;
			on.m_syncClip[1] = pulse;
			lamp.m_stateInfo = new SpriteSequenceControllerInfo[] { Sequences(10, Sequence(new Vector2[] { new Vector2(5f, 5f) }, dark)), on, brighter };
			// Only state 10 uses offsets, and its one offset moves the lamp to (5, 5).
			lamp.m_stateInfo[0].m_useOffsets[0] = true;
			lamp.m_isBiDirectional = true;
			// The alternate for state 10 holds a single null sequence, which is what is used going
			// back from lit to dark.
			lamp.m_altStateInfo = new SpriteSequenceControllerInfo[] { Sequences(10, (SpriteSequence)null) };
		});
		EngineHost.RunFrames(1, 1f / 30f);
		Sprite sprite = lamp.GetComponent<Sprite>();
		Assert.Same(dark, sprite.GetSpriteUV());
		Assert.Equal(new Vector3(5f, 5f, 0f), lamp.transform.localPosition);

		lit.Value = true;
		Assert.Same(a, sprite.GetSpriteUV());
		EngineHost.RunSeconds(0.15f);
		Assert.Same(b, sprite.GetSpriteUV());
		EngineHost.RunSeconds(0.1f);
		// 0.25 s after lighting, the first sequence has ended and the alpha check finds the second
		// sequence part way through its fade. By 0.9 s it is on D at full alpha.
		Assert.InRange(sprite.renderer.material.color.a, 0.01f, 0.99f);
		EngineHost.RunSeconds(0.65f);
		Assert.Same(d, sprite.GetSpriteUV());
		Assert.Equal(1f, sprite.renderer.material.color.a);

		// The glow starts over each time its clip starts playing.
		flame.Play("Pulse");
		EngineHost.RunSeconds(0.2f);
		Assert.Same(c, sprite.GetSpriteUV());

		// Going back, the alternate's empty sequence hides the lamp.
		lit.Value = false;
		EngineHost.RunSeconds(0.1f);
		Assert.Null(sprite.GetSpriteUV());
		Assert.False(sprite.renderer.enabled);

		// Brighter, only its own clip starts it over, not the glow's.
		lit.Value = true;
		// lit alone brings the lamp back to state 11. Adding bright moves it to state 12, which
		// loops E and F.
		EngineHost.RunSeconds(1f);
		bright.Value = true;
		EngineHost.RunSeconds(1f);
		Assert.Same(f, sprite.GetSpriteUV());
		flame.Play("Pulse");
		EngineHost.RunSeconds(0.05f);
		Assert.Same(f, sprite.GetSpriteUV());
	}

	[Fact]
	public void SoundsFollowTheStateAndInAZoomupWaitUntilItOpens()
	{
		StateBool wound = Asset<StateBool>("ClockWound");
		AudioClip wind = Clip("Wind", 1f);
		AudioClip tick = Clip("Tick", 0.5f);
		AudioClip drip = Clip("Drip", 2f);
		AudioClip gust = Clip("Gust", 2f);
		GameObject zoomups = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			zoomups = new GameObject("Zoomups");
			GameObject clock = new GameObject("Clock");
			clock.transform.parent = zoomups.transform;
			AddMetaState(clock, wound);
			SFXController ticking = Child<SFXController>("Ticking", clock.transform);
			// Ticking sits under Zoomups. In state 11 it plays Wind once and then Tick, the
			// looping clip Clips marks.
			ticking.m_stateInfo = new SFXControllerInfo[] { Clips(10, new AudioClip[] { null }), Clips(11, wind, tick) };
			Child<SFXController>("Stray", zoomups.transform);
			GameObject cave = new GameObject("Cave");
			AddMetaState(cave, wound);
			SFXController air = Child<SFXController>("Air", cave.transform);
			// AMB controllers pass their clip to AudioManager, so the cave is checked through
			// AudioManager.AmbClip and not through an AudioSource.
			air.audioType = AudioType.AMB;
			air.m_stateInfo = new SFXControllerInfo[] { Clips(10, drip), Clips(11, gust) };
			SFXController still = Child<SFXController>("Still", cave.transform);
			// For state 10, Still gets a bare info not built by Clips.
			still.m_stateInfo = new SFXControllerInfo[] { new SFXControllerInfo(), Clips(11, gust) };
		});
		EngineHost.RunFrames(1, 1f / 30f);
		Assert.Same(drip, AudioManager.AmbClip);

		wound.Value = true;
		Assert.Same(gust, AudioManager.AmbClip);
		EngineHost.RunSeconds(0.5f);
		// The cave's ambience follows the state at once, but the clock, inside a zoom-up not yet
		// opened, has not started Wind.
		Assert.False(Plays(wind));

		// Opening, the zoom-up's clock takes up its state's looping sound; the stray
		// controller, under no MetaState, only warns.
		zoomups.BroadcastMessage("OnZoomupFinishedOpening", null, SendMessageOptions.DontRequireReceiver);
		Assert.True(Plays(tick));
		Assert.False(Plays(wind));
		Assert.Contains("Warning: Stray cannot handle callback without MetaState component", EngineHost.Log);

		wound.Value = false;
		Assert.False(Plays(tick));
		wound.Value = true;
		EngineHost.RunSeconds(0.5f);
		// With the zoom-up open, a fresh change to state 11 plays Wind first and Tick after Wind's
		// 1 s: Wind at 0.5 s, Tick at 1.2 s.
		Assert.True(Plays(wind));
		Assert.False(Plays(tick));
		EngineHost.RunSeconds(0.7f);
		Assert.True(Plays(tick));

		zoomups.BroadcastMessage("OnZoomupStartedClosing", null, SendMessageOptions.DontRequireReceiver);
		// Closing stops the clock's sound at once.
		Assert.False(Plays(tick));

		// Closing while the wind plays, the clock does not go on to its tick.
		zoomups.BroadcastMessage("OnZoomupFinishedOpening", null, SendMessageOptions.DontRequireReceiver);
		wound.Value = false;
		wound.Value = true;
		EngineHost.RunSeconds(0.5f);
		zoomups.BroadcastMessage("OnZoomupStartedClosing", null, SendMessageOptions.DontRequireReceiver);
		EngineHost.RunSeconds(1f);
		Assert.False(Plays(tick));
		NoErrors();
	}

	[Fact]
	public void ASpawnerReplacesItsObjectOnAChangeOnceNoItemIsPresented()
	{
		StateBool taken = Asset<StateBool>("KeyTaken");
		StateBool burnt = Asset<StateBool>("DeskBurnt");
		InventoryItem key = Asset<InventoryItem>("Key");
		key.m_name = "Key";
		key.m_enablers = new StateBool[] { taken };
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			MakePresentation();
			MakeInventoryBar(new Vector3(0f, -330f, 0f), 1, key);
			GameObject desk = new GameObject("Desk");
			AddMetaState(desk, taken, burnt);
			ObjectSpawner spawner = Child<ObjectSpawner>("Desk Top", desk.transform);
			spawner.m_stateInfo = new ObjectSpawnerInfo[] { new ObjectSpawnerInfo(), new ObjectSpawnerInfo(), new ObjectSpawnerInfo() };
			for (int i = 0; i < 3; i++)
			{
				// Spawner ids match the desk's states: 10 with the key on it, 11 once taken, 12
				// once burnt.
				spawner.m_stateInfo[i].msiID = 10 + i;
			}

			spawner.m_stateInfo[0].m_objectToSpawn = new GameObject("Key On Desk");
			spawner.m_stateInfo[1].m_objectToSpawn = new GameObject("Bare Desk");
		});
		EngineHost.RunFrames(1, 1f / 30f);
		// Spawned objects are clones, so they are found by the (Clone) name.
		Assert.NotNull(GameObject.Find("Key On Desk(Clone)"));

		// Taking the key, the bare desk waits for the presentation's end.
		GetItem(MakeQueue("Take Key"), key, taken).StartActionQueue();
		EngineHost.RunSeconds(0.7f);
		EngineHost.ClickWorld(Vector3.zero);
		EngineHost.RunSeconds(0.2f);
		Assert.True(taken.Value);
		Assert.True(ItemPresentation.IsRunning());
		// By 0.9 s the key is taken and the presentation still runs. The old clone is already gone
		// while the bare desk is held back.
		Assert.Null(GameObject.Find("Key On Desk(Clone)"));
		Assert.Null(GameObject.Find("Bare Desk(Clone)"));
		// Changed away and back meanwhile, the desk still gets one object.
		burnt.Value = true;
		burnt.Value = false;
		EngineHost.RunSeconds(0.6f);
		Assert.False(ItemPresentation.IsRunning());
		// With the presentation over, the pending state-11 object appears.
		Assert.NotNull(GameObject.Find("Bare Desk(Clone)"));

		// A state with nothing to spawn only removes the last object.
		burnt.Value = true;
		EngineHost.RunFrames(2, 1f / 30f);
		Assert.Null(GameObject.Find("Bare Desk(Clone)"));
		NoErrors();
	}

	[Fact]
	public void AnimationEventsSetAndCountStateStartQueuesAndHoldTheLockout()
	{
		StateBool bell = Asset<StateBool>("BellRung");
		StateBool gate = Asset<StateBool>("GateOpen");
		StateInt count = Asset<StateInt>("Chimes");
		Animation altar = null;
		ActionQueue queue = null;
		StaggeredAnimationPlay candles = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			// The lockout box is put on Layer.kIgnore, and the test reads SkippableLockout.Active
			// rather than clicking it.
			Box("Lockout", new Vector3(0f, 0f, -1f), 1024f).AddComponent<SkippableLockout>().gameObject.layer = Layer.kIgnore;
			queue = Queue("Walk", 3f);
			// The queue asks for the critical section, which IsCritical reports once the event has
			// started it.
			queue.m_requiresCritical = true;
			AnimationClip ritual = EngineHost.CreateAnimationClip("Ritual", 1f);
			// Along the 1 s Ritual: lockout on at 0, bell set true at 0.1, count up at 0.2 and
			// down at 0.3 and 0.35, gate toggled at 0.4, queue started at 0.5, candles staggered
			// from 0.6, lockout off at 1.
			ritual.events = new AnimationEvent[]
			{
				Event(0f, "AddLockout", null, 0), Event(0.1f, "SetStateBool", bell, 1),
				Event(0.2f, "IncrementStateInt", count, 0), Event(0.3f, "DecrementStateInt", count, 0),
				Event(0.35f, "DecrementStateInt", count, 0), Event(0.4f, "ToggleStateBool", gate, 0),
				Event(0.5f, "StartActionQueue", null, 0), Event(0.6f, "StaggeredPlay", null, 0),
				Event(1f, "SubtractLockout", null, 0)
			};
			altar = new GameObject("Altar", typeof(Animation)).animation;
			altar.AddClip(ritual, "Ritual");
			// The altar's AnimEvents receives the clip's events and holds the queue that
			// StartActionQueue runs.
			altar.gameObject.AddComponent<AnimEvents>().m_actionQueues = new ActionQueue[] { queue };
			candles = altar.gameObject.AddComponent<StaggeredAnimationPlay>();
			// The candles start 0.5 s apart, the first at 0.6 s and the second at 1.1 s, which the
			// checks at 0.75 s and 1.25 s bracket.
			candles.m_interLaunchDelay = 0.5f;
			candles.m_animations = new Animation[2];
			for (int i = 0; i < 2; i++)
			{
				candles.m_animations[i] = new GameObject("Candle", typeof(Animation)).animation;
				candles.m_animations[i].clip = EngineHost.CreateAnimationClip("Flicker", 2f);
				// With playAutomatically off, only the stagger starts the candles.
				candles.m_animations[i].playAutomatically = false;
			}
		});

		altar.Play("Ritual");
		EngineHost.RunSeconds(0.25f);
		Assert.True(SkippableLockout.Active);
		Assert.True(bell.Value);
		Assert.Equal(1, count.Value);
		// Counted down past zero, the count stays at zero.
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(0, count.Value);
		Assert.True(gate.Value);
		Assert.True(queue.IsCritical);
		Assert.True(Plays(queue));
		Assert.True(candles.m_animations[0].isPlaying);
		Assert.False(candles.m_animations[1].isPlaying);
		EngineHost.RunSeconds(0.5f);
		// At 1.25 s the closing event at 1 s has removed the lockout.
		Assert.False(SkippableLockout.Active);
		Assert.True(candles.m_animations[1].isPlaying);
	}

	[Fact]
	public void PeriodicParticlesBurstWithTheirSoundInTheStatesThatAllowAtTheQuality()
	{
		StateBool calm = Asset<StateBool>("SeaCalm");
		AudioClip splash = Clip("Splash", 0.5f);
		PeriodicParticles spray = null;
		ParticleEmitter sparkle = null;
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			new GameObject("Managers").AddComponent<DifficultyManager>();
			GameObject rocks = new GameObject("Rocks");
			AddMetaState(rocks, calm);
			GameObject go = new GameObject("Spray", typeof(ParticleEmitter));
			go.transform.parent = rocks.transform;
			// Emission is fixed at 10 particles a burst and energy at 0.5 s, so a count 0.1 s
			// after a burst sees the whole burst.
			go.particleEmitter.emit = false;
			go.particleEmitter.minEnergy = 0.5f;
			go.particleEmitter.maxEnergy = 0.5f;
			go.particleEmitter.minEmission = 10f;
			go.particleEmitter.maxEmission = 10f;
			// The quality controller scales each burst by DifficultyManager.s_quality: 10 × 0.4
			// gives the 4 checked later.
			go.AddComponent<ParticleQualityController>();
			spray = go.AddComponent<PeriodicParticles>();
			spray.m_minDelay = 1f;
			// With the delay fixed at 1 s, bursts come at 1 s, 2 s and so on, and each count falls
			// 0.1 s after one.
			spray.m_maxDelay = 1f;
			spray.m_sfx = new AudioClip[] { splash };
			LinkedBool calmOff = new LinkedBool();
			calmOff.msiID = 11;
			spray.m_info = new LinkedBool[] { calmOff };
			sparkle = new GameObject("Sparkle", typeof(ParticleEmitter)).particleEmitter;
			DetailFoundEffect found = sparkle.gameObject.AddComponent<DetailFoundEffect>();
			// The sparkle emits for 0.5 s and is gone by its 1.5 s lifetime. At 1.1 s it still has
			// particles but no longer emits, and by 4.1 s the object no longer exists.
			found.m_emitTime = 0.5f;
			found.m_lifeTime = 1.5f;
		});
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(10, spray.particleEmitter.particleCount);
		Assert.True(Plays(splash));
		Assert.True(sparkle.particleCount > 0);
		Assert.False(sparkle.emit);

		// Scaled down, the bursts shrink; in the calm state, where it is off, none come.
		DifficultyManager.s_quality = 0.4f;
		EngineHost.RunSeconds(1f);
		Assert.Equal(4, spray.particleEmitter.particleCount);
		calm.Value = true;
		EngineHost.RunSeconds(2f);
		// After 2 s in the calm state, the last burst's 0.5 s particles have died and no new burst
		// has come.
		Assert.Equal(0, spray.particleEmitter.particleCount);
		Assert.Null(GameObject.Find("Sparkle"));
	}
}
