using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a run of the program with its own saved-data folder; Restart ends the run and
/// starts a new one on the same data, as quitting and starting again does.
/// </summary>
public abstract class GameTest : IDisposable
{
	private static List<KeyValuePair<FieldInfo, object>> s_fresh;

	protected static readonly Vector3 kHotspot = new Vector3(-450f, 330f, 0f);
	protected static readonly Vector3 kSkip = new Vector3(450f, -330f, -1500f);

	protected string m_data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// The queue a test scene's puzzle plays on completion (BuildPuzzleScene makes it).
	/// </summary>
	protected ActionQueue m_completed;

	protected GameTest()
	{
		Restart();
	}

	public void Dispose()
	{
		EngineHost.Reset(Path.Combine(Path.GetTempPath(), "game-test-ended"));
		Directory.Delete(m_data, true);
	}

	/// <summary>
	/// A new process would start with every static of the game as its initializer left it: a copy of
	/// those first values is taken once and given back at each start.
	/// </summary>
	protected void Restart()
	{
		EngineHost.Reset(m_data);
		EngineHost.EchoLog = false;
		if (s_fresh == null)
		{
			s_fresh = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Assembly assembly in new Assembly[] { typeof(SystemGUI).Assembly, typeof(TitleScene).Assembly })
			{
				foreach (Type type in assembly.GetTypes())
				{
					if (type.IsGenericTypeDefinition)
					{
						continue;
					}

					RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsLiteral && !field.IsInitOnly)
						{
							s_fresh.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
						}
					}
				}
			}

			s_fresh = (List<KeyValuePair<FieldInfo, object>>)Copy(s_fresh, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
		}

		Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		foreach (KeyValuePair<FieldInfo, object> fresh in s_fresh)
		{
			fresh.Key.SetValue(null, Copy(fresh.Value, copies));
		}
	}

	private static object Copy(object value, Dictionary<object, object> copies)
	{
		if (value == null || value is string || value is MemberInfo || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum)
		{
			return value;
		}

		object copy;
		if (copies.TryGetValue(value, out copy))
		{
			return copy;
		}

		Array array = value as Array;
		if (array != null)
		{
			Array arrayCopy = (Array)array.Clone();
			copies[value] = arrayCopy;
			for (int i = 0; i < array.Length; i++)
			{
				arrayCopy.SetValue(Copy(array.GetValue(i), copies), i);
			}

			return arrayCopy;
		}

		copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
		if (!value.GetType().IsValueType)
		{
			copies[value] = copy;
		}

		for (Type type = value.GetType(); type != null; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.FieldType.IsPrimitive && !field.FieldType.IsEnum)
				{
					field.SetValue(copy, Copy(field.GetValue(value), copies));
				}
			}
		}

		return copy;
	}

	/// <summary>
	/// A game scene's main camera (one world unit a pixel) with the input and sound a scene has.
	/// </summary>
	protected static void MakeCamera()
	{
		GameObject camera = MakePlainCamera();
		camera.AddComponent<HybridInput>();
		camera.AddComponent<AudioManager>();
	}

	/// <summary>
	/// The main camera alone, for a scene loaded after the title, whose input and sound managers
	/// are kept.
	/// </summary>
	protected static GameObject MakePlainCamera()
	{
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.camera.orthographic = true;
		camera.camera.orthographicSize = 384f;
		camera.transform.position = new Vector3(0f, 0f, -100f);
		return camera;
	}

	/// <summary>
	/// A world object with a renderer and a square box collider, under the parent if one is given.
	/// </summary>
	protected static GameObject Box(string name, Vector3 position, float size, Transform parent = null)
	{
		GameObject box = Picture(name, position, parent);
		box.AddComponent<BoxCollider>().size = new Vector3(size, size, 1f);
		return box;
	}

	/// <summary>
	/// A picture: a renderer with a material and no collider, under the parent if one is given.
	/// </summary>
	protected static GameObject Picture(string name, Vector3 at, Transform parent = null)
	{
		GameObject picture = new GameObject(name, typeof(MeshRenderer));
		picture.renderer.sharedMaterial = new Material(Shader.Find("Unlit"));
		picture.transform.position = at;
		picture.transform.parent = parent;
		return picture;
	}

	/// <summary>
	/// A new object of that name with the component, under the parent if one is given.
	/// </summary>
	protected static T Child<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A silent clip of that length.
	/// </summary>
	protected static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100f), 1, 44100, false, false);
	}

	/// <summary>
	/// That many clips of that name, of 0.5 s.
	/// </summary>
	protected static AudioClip[] Sounds(string name, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			clips[i] = Clip(name, 0.5f);
		}

		return clips;
	}

	protected static T Asset<T>(string name) where T : ScriptableObject
	{
		return TitleScene.MakeAsset<T>(name);
	}

	/// <summary>
	/// The registered state bool of that name.
	/// </summary>
	protected static StateBool Bool(string name)
	{
		return (StateBool)StateManager.FindVariable(name);
	}

	/// <summary>
	/// A queue with no steps yet, as the editor makes it; steps are added with AddStep.
	/// </summary>
	protected static ActionQueue MakeQueue(string name)
	{
		ActionQueue queue = new GameObject(name).AddComponent<ActionQueue>();
		queue.m_actions = new ActionQueueElement[0];
		return queue;
	}

	protected static T AddStep<T>(ActionQueue queue) where T : ActionQueueElement
	{
		return (T)queue.AddAction(typeof(T));
	}

	/// <summary>
	/// A step playing a clip of that length on an object of the clip's name.
	/// </summary>
	protected static PlayAnimationAction AddAnimation(ActionQueue queue, string clip, float seconds)
	{
		PlayAnimationAction step = AddStep<PlayAnimationAction>(queue);
		step.m_animation = new GameObject(clip).AddComponent<Animation>();
		step.m_clip = EngineHost.CreateAnimationClip(clip, seconds);
		return step;
	}

	/// <summary>
	/// A queue that plays a clip of that length on an object of the clip's name.
	/// </summary>
	protected static ActionQueue Queue(string clip, float seconds)
	{
		ActionQueue queue = MakeQueue(clip + " Queue");
		AddAnimation(queue, clip, seconds);
		return queue;
	}

	/// <summary>
	/// Adds a step getting the item (none: a journal picture) that sets the variable.
	/// </summary>
	protected static ActionQueue GetItem(ActionQueue queue, InventoryItem item, StateBool var)
	{
		GetItemAction get = AddStep<GetItemAction>(queue);
		get.m_sprite = Picture(var.name + " In Scene", new Vector3(200f, 100f, 0f)).AddComponent<Sprite>();
		get.m_sprite.m_spriteUV = Asset<SpriteUV>(var.name + "Picture");
		get.m_item = item;
		get.m_stateVar = var;
		return queue;
	}

	protected static bool Plays(PlayAnimationAction step)
	{
		return step.m_animation.IsPlaying(step.m_clip.name);
	}

	/// <summary>
	/// Whether the clip of a queue made by Queue is playing.
	/// </summary>
	protected static bool Plays(ActionQueue queue)
	{
		return Plays((PlayAnimationAction)queue.m_actions[0]);
	}

	/// <summary>
	/// Clicks a world point that many times, 0.3 s apart.
	/// </summary>
	protected static void Press(Vector3 at, int times)
	{
		for (int i = 0; i < times; i++)
		{
			EngineHost.ClickWorld(at);
			EngineHost.RunSeconds(0.3f);
		}
	}

	/// <summary>
	/// Moves the mouse over a world point (through Camera.main) and runs that many seconds.
	/// </summary>
	protected static void MoveMouseTo(Vector3 world, float seconds)
	{
		EngineHost.MoveMouse(Camera.main.WorldToScreenPoint(world));
		EngineHost.RunSeconds(seconds);
	}

	/// <summary>
	/// The clip and time last posed on the object's animation, or null.
	/// </summary>
	protected static string Posed(Component c)
	{
		object clip = EngineHost.GetField(c.animation, "m_sampledClip");
		return clip == null ? null : ((AnimationClip)clip).name + "@" + EngineHost.GetField(c.animation, "m_sampledTime");
	}

	protected static void NoErrors()
	{
		Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));
	}

	/// <summary>
	/// A game scene's managers (the difficulty) and its SystemGUI with the input blocker, no modules.
	/// </summary>
	protected static GameObject MakeSystemGUI()
	{
		new GameObject("Managers").AddComponent<DifficultyManager>();
		SystemGUI gui = new GameObject("SystemGUI").AddComponent<SystemGUI>();
		gui.m_guiSkin = ScriptableObject.CreateInstance<GUISkin>();
		gui.m_guiTransitionDuration = 0.25f;
		gui.m_inputBlocker = new GameObject("Input Blocker", typeof(BoxCollider)).collider;
		gui.m_titleSceneName = TitleScene.kName;
		gui.m_buttonClickSounds = new AudioClip[0];
		return gui.gameObject;
	}

	/// <summary>
	/// The HUD's inventory bar: count slots 100 apart from the first (a button with its item's icon
	/// in front), the selected item's picture and the tab with the tooltip.
	/// </summary>
	protected static InventoryDisplay MakeInventoryBar(Vector3 first, int count, params InventoryItem[] items)
	{
		InventoryDisplay bar = new GameObject("Inventory").AddComponent<InventoryDisplay>();
		bar.m_items = items;
		bar.m_slots = new InventoryDisplayItem[count];
		for (int i = 0; i < count; i++)
		{
			Vector3 slot = first + new Vector3(100f * i, 0f, 0f);
			Box("Slot " + i, slot, 80f).AddComponent<InventoryButton>().m_slotNumber = i;
			bar.m_slots[i] = Picture("Icon " + i, slot + Vector3.back, bar.transform).AddComponent<InventoryDisplayItem>();
		}

		bar.m_selectedItem = Picture("Hand", new Vector3(0f, 0f, -10f)).AddComponent<Sprite>();
		InventoryTab tab = new GameObject("Tab").AddComponent<InventoryTab>();
		tab.m_tooltipTextMesh = Picture("Tip", Vector3.zero).AddComponent<PixelCorrectSpriteText>();
		tab.m_tooltipBacking = Picture("Tip Backing", Vector3.zero).AddComponent<Sprite>();
		return bar;
	}

	/// <summary>
	/// The item presentation over the HUD: a full-screen catcher of the collecting click holding its
	/// blackout, window, glow, item picture and name, each with a 0.5 s clip.
	/// </summary>
	protected static ItemPresentation MakePresentation()
	{
		ItemPresentation presentation = Box("Presentation", new Vector3(0f, 0f, -50f), 1024f).AddComponent<ItemPresentation>();
		GameObject[] parts = new GameObject[5];
		string[] names = { "Blackout", "Window", "Glow", "Shown", "Name" };
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = Picture(names[i], presentation.transform.position, presentation.transform);
			parts[i].AddComponent<Animation>().clip = EngineHost.CreateAnimationClip(names[i], 0.5f);
			parts[i].animation.playAutomatically = false;
		}

		presentation.s_blackout = parts[0];
		presentation.s_window = parts[1];
		presentation.s_glow = parts[2];
		parts[2].AddComponent<SpriteAnimation>();
		presentation.s_activeItem = parts[3];
		parts[3].AddComponent<Sprite>();
		presentation.s_itemName = parts[4];
		parts[4].AddComponent<PixelCorrectSpriteText>();
		return presentation;
	}

	/// <summary>
	/// A game scene's camera, standing behind its zoom-ups and seeing the layers outside them, and
	/// its HUD (difficulty, hint meter, lockout) with the minigame skip button at skip.
	/// </summary>
	protected static GameObject MakeHud(Vector3 skip)
	{
		MakeCamera();
		Camera.main.transform.position = new Vector3(0f, 0f, -5000f);
		Camera.main.cullingMask = (1 << Layer.kDefault) | (1 << Layer.kIgnore);
		GameObject hud = new GameObject("HUD", typeof(GameGUIManager), typeof(DifficultyManager), typeof(HintStatus), typeof(SkippableLockout));
		Box("Skip", skip, 40f).AddComponent<SkipMinigameButton>();
		return hud;
	}

	/// <summary>
	/// A closed zoom-up that a click on the hotspot at origin opens: a 640x480 view (one world unit a
	/// pixel) of its root at the world's centre, with its blocker (a click outside closes it), the
	/// catcher behind the view (a click there does not), frame, close button and blackout. The main
	/// camera has to stand behind z -2000.
	/// </summary>
	protected static Zoomup MakeZoomup(Vector3 origin)
	{
		GameObject hotspot = Box("Hotspot", origin, 50f);
		Zoomup zoomup = new GameObject("Zoomup", typeof(Camera)).AddComponent<Zoomup>();
		zoomup.transform.position = new Vector3(0f, 0f, -5000f);
		zoomup.camera.orthographic = true;
		zoomup.camera.depth = 1f;
		zoomup.camera.cullingMask = (1 << Layer.kZoomup) | (1 << Layer.kZoomupIgnore);
		zoomup.m_origin = hotspot.transform;
		hotspot.AddComponent<ZoomupHotspot>().m_zoomup = zoomup;
		zoomup.m_root = new GameObject("Root").transform;
		zoomup.m_blocker = Box("Blocker", Vector3.zero, 3000f);
		zoomup.m_blocker.AddComponent<ZoomupBlocker>();
		zoomup.m_catcher = Box("Catcher", Vector3.zero, 0f);
		((BoxCollider)zoomup.m_catcher.collider).size = new Vector3(640f, 480f, 1f);
		zoomup.m_frame = new GameObject("Frame").transform;
		zoomup.m_frame.position = new Vector3(0f, 0f, -1000f);
		foreach (string part in new string[] { "Bottom", "Bottom Left Corner", "Bottom Right Corner", "Left", "Right", "Top", "Top Left Corner", "Top Right Corner" })
		{
			new GameObject(part).transform.parent = zoomup.m_frame;
		}

		zoomup.m_closeButton = Box("Close Button", Vector3.zero, 20f, zoomup.m_frame);
		zoomup.m_closeButton.AddComponent<ZoomupCloseButton>();
		zoomup.m_blackout = (MeshRenderer)Picture("Blackout", Vector3.zero, new GameObject("Blackout Parent").transform).renderer;
		zoomup.m_targetAlpha = 0.5f;
		return zoomup;
	}

	/// <summary>
	/// A puzzle's game scene on the last profile (a new one, Ann, at first): the HUD (a 5 s minigame
	/// time, subtitles, the skip button at kSkip under the hint controller), m_completed and a closed
	/// zoom-up with its hotspot at kHotspot, whose root gets what build makes; then, if open, opened.
	/// </summary>
	protected void BuildPuzzleScene(Action<Transform> build, bool open)
	{
		if (ProfileManager.CurrentProfile == null)
		{
			ProfileManager.RefreshProfiles();
			UserProfile last = ProfileManager.GetLastProfile();
			ProfileManager.CurrentProfile = last != null ? last : ProfileManager.CreateProfile("Ann");
		}

		EngineHost.BuildScene(delegate
		{
			GameObject hud = MakeHud(kSkip);
			hud.AddComponent<Subtitles>();
			hud.GetComponent<DifficultyManager>().m_minigameShortTime = 5f;
			HintButtonController controller = new GameObject("Hint Controller").AddComponent<HintButtonController>();
			EngineHost.SetField(controller, "m_observers", new HintButtonObserver[] { GameObject.Find("Skip").GetComponent<SkipMinigameButton>() });
			m_completed = Queue("Completed", 100f);
			build(MakeZoomup(kHotspot).m_root);
		});
		EngineHost.RunFrames(1, 1f / 30f);
		if (open)
		{
			OpenZoomup();
		}
	}

	protected static void OpenZoomup()
	{
		EngineHost.ClickWorld(kHotspot);
		EngineHost.RunSeconds(1f);
	}

	/// <summary>
	/// Presses the skip button once the minigame time has charged it.
	/// </summary>
	protected static void SkipPuzzle()
	{
		EngineHost.RunSeconds(DifficultyManager.s_minigameTime + 1f);
		EngineHost.ClickWorld(kSkip);
		EngineHost.RunSeconds(0.1f);
	}

	/// <summary>
	/// Saves the profile and starts the program again on the same data.
	/// </summary>
	protected void SaveAndRestart()
	{
		ProfileManager.CurrentProfile.Save();
		Restart();
	}

	protected void StartTitle()
	{
		TitleScene.Load();
		EngineHost.RunSeconds(2f);
	}

	/// <summary>
	/// The title scene with a new profile of that name, the first.
	/// </summary>
	protected void StartWithProfile(string name)
	{
		StartTitle();
		CreateProfile(name);
	}

	/// <summary>
	/// Another profile of that name, through the profiles menu.
	/// </summary>
	protected void AddProfile(string name)
	{
		Click("MainMenu_ProfilesButton");
		Click("Profiles_ProfileButton");
		CreateProfile(name);
	}

	/// <summary>
	/// Clicks a GUI control by name and lets the menus settle.
	/// </summary>
	protected void Click(string name)
	{
		Assert.True(EngineHost.ClickControl(name), "no control " + name + " in:\n" + EngineHost.DescribeControls());
		EngineHost.RunSeconds(1f);
	}

	protected bool Shows(string name)
	{
		foreach (EngineHost.GuiControl control in EngineHost.Controls)
		{
			if (control.Name == name || control.Text == name || control.Style == name)
			{
				return true;
			}
		}

		return false;
	}

	protected void CreateProfile(string name)
	{
		Assert.True(EngineHost.TypeInto(name));
		Click("General_OK_Button");
	}
}
