// Stand-in for the Unity engine (UnityEngine), which cannot be had here. NOT Unity API: this is the
// host side that plays the Unity player's part: it runs frames, builds scenes, feeds input and
// records what the game asked of the player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host side of the stand-in (not Unity API): frames, scenes, input, and what the game
	/// asked for (levels to load, URLs, quitting, plug-in calls).
	/// </summary>
	public static partial class EngineHost
	{
		internal static List<Component> s_components = new List<Component>();
		internal static List<ScriptableObject> s_pendingAssets = new List<ScriptableObject>();
		private static List<Coroutine> s_coroutines = new List<Coroutine>();
		private static List<KeyValuePair<Object, float>> s_pendingDestroys = new List<KeyValuePair<Object, float>>();
		private static Dictionary<string, System.Action> s_sceneBuilders = new Dictionary<string, System.Action>();
		private static List<string> s_sceneOrder = new List<string>();
		private static string s_pendingLevel;
		private static bool s_loading;

		/// <summary>
		/// Every line the game logged, in order ("Error: ..." and "Warning: ..." marked).
		/// </summary>
		public static List<string> Log = new List<string>();

		/// <summary>
		/// What the game asked of the player or a plug-in: "LoadLevel x", "OpenURL x", "Quit"...
		/// </summary>
		public static List<string> Requests = new List<string>();

		/// <summary>
		/// Whether logged lines are also written to the console.
		/// </summary>
		public static bool EchoLog = true;

		public static bool QuitRequested { get; private set; }

		/// <summary>
		/// While true, components added wait for the end of the build to get Awake and OnEnable,
		/// as the objects of a scene do once all of it is loaded.
		/// </summary>
		public static bool Loading
		{
			get { return s_loading; }
		}

		// Filled in by the host's input and GUI parts.
		static partial void ResetInput();
		static partial void BeginInputFrame();
		static partial void ResetGUI();
		static partial void BeginGUIFrame();
		static partial void EndGUIFrame();

		#region Running

		/// <summary>
		/// Ends the run and starts a clean one: every object is gone (PlayerPrefs are saved first, as
		/// quitting does), time is 0, and saved data is read from the given folder.
		/// </summary>
		public static void Reset(string persistentDataPath)
		{
			PlayerPrefs.Save();
			foreach (Object o in Object.s_live.ToArray())
			{
				o.m_destroyed = true;
			}

			Object.s_live.Clear();
			s_components.Clear();
			s_pendingAssets.Clear();
			s_coroutines.Clear();
			s_pendingDestroys.Clear();
			s_sceneBuilders.Clear();
			s_sceneOrder.Clear();
			s_pendingLevel = null;
			s_loading = false;
			Log.Clear();
			Requests.Clear();
			QuitRequested = false;
			Time.Reset();
			Application.Reset(persistentDataPath);
			Screen.Reset();
			PlayerPrefs.Reload();
			ResetInput();
			ResetGUI();
		}

		/// <summary>
		/// One frame of the given length: Start, Update, coroutines, LateUpdate, OnGUI, the
		/// coroutines waiting for the frame's end, then the destroys and the level load that the
		/// frame asked for.
		/// </summary>
		public static void Step(float seconds)
		{
			Time.Advance(seconds);
			BeginInputFrame();
			foreach (Component component in s_components.ToArray())
			{
				if (!component.m_started && component.m_awake && component.Running && !component.m_destroyed)
				{
					component.m_started = true;
					Lifecycle.Send(component, "Start", 0, null);
				}
			}

			Send("Update");
			ResumeCoroutines(false);
			Send("LateUpdate");
			BeginGUIFrame();
			Send("OnGUI");
			EndGUIFrame();
			ResumeCoroutines(true);
			DestroyDue();
			LoadPendingLevel();
		}

		public static void RunFrames(int count, float frameSeconds)
		{
			for (int i = 0; i < count; i++)
			{
				Step(frameSeconds);
			}
		}

		/// <summary>
		/// Frames of 1/30 s until that much game time has passed.
		/// </summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds - 0.0001f;
			while (Time.time < end && !QuitRequested)
			{
				Step(Mathf.Min(1f / 30f, Mathf.Max(end - Time.time, 0.001f)));
			}
		}

		private static void Send(string message)
		{
			foreach (Component component in s_components.ToArray())
			{
				if (component.m_started && component.Running && !component.m_destroyed)
				{
					Lifecycle.Invoke(component, message);
				}
			}
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.m_owner = owner;
			coroutine.m_routine = routine;
			s_coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(Component owner)
		{
			foreach (Coroutine coroutine in s_coroutines.ToArray())
			{
				if (coroutine.m_owner == (object)owner)
				{
					Finish(coroutine);
				}
			}
		}

		/// <summary>
		/// Runs the routine to its next yield and notes what it waits for; one that finishes frees
		/// the coroutines that wait for it at once.
		/// </summary>
		private static void Advance(Coroutine coroutine)
		{
			bool more;
			try
			{
				more = coroutine.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}

			if (coroutine.m_done)
			{
				return;
			}

			if (!more)
			{
				Finish(coroutine);
				return;
			}

			object current = coroutine.m_routine.Current;
			coroutine.m_frame = Time.frameCount;
			coroutine.m_waitingFor = current as Coroutine;
			coroutine.m_endOfFrame = current is WaitForEndOfFrame;
			coroutine.m_resumeTime = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).m_seconds : 0f;
			if (coroutine.m_waitingFor != null && coroutine.m_waitingFor.m_done)
			{
				coroutine.m_waitingFor = null;
				Advance(coroutine);
			}
		}

		private static void Finish(Coroutine coroutine)
		{
			if (coroutine.m_done)
			{
				return;
			}

			coroutine.m_done = true;
			s_coroutines.Remove(coroutine);
			foreach (Coroutine waiting in s_coroutines.ToArray())
			{
				if (waiting.m_waitingFor == coroutine && !waiting.m_done)
				{
					waiting.m_waitingFor = null;
					if (waiting.m_owner && waiting.m_owner.gameObject.active)
					{
						Advance(waiting);
					}
				}
			}
		}

		/// <summary>
		/// After Update, those whose wait is over; at the frame's end, those waiting for it.
		/// </summary>
		private static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine coroutine in s_coroutines.ToArray())
			{
				if (coroutine.m_done)
				{
					continue;
				}

				// A coroutine of an object that goes inactive is stopped then (GameObject.active); one
				// started on its owner while the owner was being destroyed is ended here.
				if (!coroutine.m_owner)
				{
					Finish(coroutine);
					continue;
				}

				if (coroutine.m_waitingFor == null && coroutine.m_endOfFrame == endOfFrame
					&& (endOfFrame || coroutine.m_frame < Time.frameCount && Time.time >= coroutine.m_resumeTime - 0.00001f))
				{
					Advance(coroutine);
				}
			}
		}

		#endregion

		#region Destroying and scenes

		internal static void ScheduleDestroy(Object obj, float time)
		{
			s_pendingDestroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		private static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> pending in s_pendingDestroys.ToArray())
			{
				if (Time.time >= pending.Value - 0.00001f)
				{
					s_pendingDestroys.Remove(pending);
					if (pending.Key)
					{
						pending.Key.DestroyNow();
					}
				}
			}
		}

		/// <summary>
		/// A scene the game can load by name (Application.LoadLevel); its index is the order of
		/// registration.
		/// </summary>
		public static void RegisterScene(string name, System.Action build)
		{
			if (!s_sceneBuilders.ContainsKey(name))
			{
				s_sceneOrder.Add(name);
			}

			s_sceneBuilders[name] = build;
		}

		/// <summary>
		/// Builds objects as a loaded scene holds them: all of them (assets too) are made and their
		/// fields set before any gets Awake and OnEnable.
		/// </summary>
		public static void BuildScene(System.Action build)
		{
			bool wasLoading = s_loading;
			s_loading = true;
			try
			{
				build();
			}
			finally
			{
				s_loading = wasLoading;
			}

			if (!s_loading)
			{
				foreach (ScriptableObject asset in s_pendingAssets.ToArray())
				{
					ScriptableObject.Wake(asset);
				}

				s_pendingAssets.Clear();
				foreach (Component component in s_components.ToArray())
				{
					component.Wake();
				}
			}
		}

		internal static void RequestLevel(string name)
		{
			Requests.Add("LoadLevel " + name);
			s_pendingLevel = name;
		}

		internal static string LevelName(int index)
		{
			return index >= 0 && index < s_sceneOrder.Count ? s_sceneOrder[index] : index.ToString();
		}

		/// <summary>
		/// A level that no builder holds is only reported (in Requests); the scene stays.
		/// </summary>
		private static void LoadPendingLevel()
		{
			string level = s_pendingLevel;
			s_pendingLevel = null;
			if (level == null)
			{
				return;
			}

			System.Action build;
			if (!s_sceneBuilders.TryGetValue(level, out build))
			{
				Debug.Log("Level '" + level + "' is not built here (no scene builder holds it).");
				return;
			}

			foreach (Object o in Object.s_live.ToArray())
			{
				GameObject go = o as GameObject;
				if (go != null && go.transform.parent == null && !go.m_keepOnLoad)
				{
					go.DestroyNow();
				}
			}

			Application.s_loadedLevelName = level;
			Application.s_loadedLevel = s_sceneOrder.IndexOf(level);
			BuildScene(build);
			foreach (Component component in s_components.ToArray())
			{
				if (component is MonoBehaviour && component.m_awake && !component.m_destroyed)
				{
					Lifecycle.Send(component, "OnLevelWasLoaded", 1, Application.s_loadedLevel);
				}
			}
		}

		internal static void RequestQuit()
		{
			Requests.Add("Quit");
			QuitRequested = true;
		}

		/// <summary>
		/// What a plug-in stand-in was asked: recorded in Requests and logged.
		/// </summary>
		public static void Request(string line)
		{
			Requests.Add(line);
			Debug.Log(line);
		}

		#endregion

		#region Fields

		/// <summary>
		/// Sets a field by name at any access level, as loading a scene sets serialized fields.
		/// </summary>
		public static void SetField(object target, string fieldName, object value)
		{
			FindField(target.GetType(), fieldName).SetValue(target, value);
		}

		public static object GetField(object target, string fieldName)
		{
			return FindField(target.GetType(), fieldName).GetValue(target);
		}

		private static FieldInfo FindField(Type type, string fieldName)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(fieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return field;
				}
			}

			throw new ArgumentException("No field " + fieldName + " in " + type.Name);
		}

		#endregion
	}
}
