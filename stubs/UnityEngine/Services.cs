// Stand-in for the Unity engine (UnityEngine), which cannot be had here: time, logging, the
// application, the screen, player preferences and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public sealed class Time
	{
		private static float s_time;
		private static float s_deltaTime;
		private static int s_frameCount;

		public static float time
		{
			get { return s_time; }
		}

		public static float deltaTime
		{
			get { return s_deltaTime; }
		}

		/// <summary>
		/// This stub returns the game clock, which advances only by the seconds passed to Advance;
		/// Unity instead reports real elapsed time, unaffected by time scale.
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return s_time; }
		}

		public static int frameCount
		{
			get { return s_frameCount; }
		}

		internal static void Advance(float seconds)
		{
			s_deltaTime = seconds;
			s_time += seconds;
			s_frameCount++;
		}

		internal static void Reset()
		{
			s_time = 0f;
			s_deltaTime = 0f;
			s_frameCount = 0;
		}
	}

	public sealed class Debug
	{
		public static void Log(object message)
		{
			Write(message == null ? "Null" : message.ToString());
		}

		/// <summary>
		/// The context object is ignored here; in the Unity editor it selects the object that
		/// logged the message.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Write("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Write("Error: " + exception);
		}

		/// <summary>
		/// Both DrawLine overloads are empty here; in Unity they draw a line in the editor's Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		private static void Write(string line)
		{
			EngineHost.Log.Add(line);
			if (EngineHost.EchoLog)
			{
				Console.WriteLine(line);
			}
		}
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public sealed class Application
	{
		internal static int s_loadedLevel;
		internal static string s_loadedLevelName = string.Empty;
		private static string s_persistentDataPath;

		/// <summary>
		/// Set by the host: whether the internet can be reached.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

		/// <summary>
		/// Fixed at false here, and isPlaying at true, whereas Unity reports the actual run mode.
		/// </summary>
		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static int loadedLevel
		{
			get { return s_loadedLevel; }
		}

		public static string loadedLevelName
		{
			get { return s_loadedLevelName; }
		}

		/// <summary>
		/// The copy of Assets/ next to the program.
		/// </summary>
		public static string dataPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static string persistentDataPath
		{
			get { return s_persistentDataPath; }
		}

		/// <summary>
		/// The level loads at the end of the frame when the host holds a builder for it.
		/// </summary>
		public static void LoadLevel(string name)
		{
			EngineHost.RequestLevel(name);
		}

		public static void LoadLevel(int index)
		{
			EngineHost.RequestLevel(EngineHost.LevelName(index));
		}

		public static void OpenURL(string url)
		{
			// Nothing is opened here; the URL is only recorded in the host's request list, while
			// Unity opens it in the browser.
			EngineHost.Requests.Add("OpenURL " + url);
		}

		public static void Quit()
		{
			EngineHost.RequestQuit();
		}

		internal static void Reset(string persistentDataPath)
		{
			s_loadedLevel = 0;
			s_loadedLevelName = string.Empty;
			s_persistentDataPath = persistentDataPath;
			internetReachability = NetworkReachability.NotReachable;
			Directory.CreateDirectory(persistentDataPath);
		}
	}

	public struct Resolution
	{
		private int m_width;
		private int m_height;

		public int width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		public int height
		{
			get { return m_height; }
			set { m_height = value; }
		}
	}

	/// <summary>
	/// The machine the game runs on. Nothing is drawn here, so there is no graphics device.
	/// </summary>
	public sealed class SystemInfo
	{
		public static string graphicsDeviceVersion
		{
			get { return "NULL Device"; }
		}
	}

	/// <summary>
	/// The game window: 1024x768 full screen at the start; the desktop's size is the host's to set.
	/// </summary>
	public sealed class Screen
	{
		private static int s_width;
		private static int s_height;
		private static bool s_fullScreen;
		private static bool s_showCursor;
		private static Resolution s_desktop;

		public static int width
		{
			get { return s_width; }
		}

		public static int height
		{
			get { return s_height; }
		}

		public static bool fullScreen
		{
			get { return s_fullScreen; }
			set { s_fullScreen = value; }
		}

		public static bool showCursor
		{
			get { return s_showCursor; }
			set { s_showCursor = value; }
		}

		public static Resolution currentResolution
		{
			get { return s_desktop; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_width = width;
			s_height = height;
			s_fullScreen = fullscreen;
		}

		/// <summary>
		/// Host side (not Unity API): the desktop's resolution.
		/// </summary>
		public static void SetDesktopResolution(int width, int height)
		{
			s_desktop.width = width;
			s_desktop.height = height;
		}

		internal static void Reset()
		{
			SetResolution(1024, 768, true);
			SetDesktopResolution(1920, 1080);
			s_showCursor = true;
		}
	}

	/// <summary>
	/// Preferences kept in a file under the persistent-data path, written by Save and at the end of
	/// a run.
	/// </summary>
	public sealed class PlayerPrefs
	{
		private static Dictionary<string, string> s_values = new Dictionary<string, string>();
		private static string s_file;

		public static bool HasKey(string key)
		{
			return s_values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			s_values.Remove(key);
		}

		public static void SetString(string key, string value)
		{
			s_values[key] = value;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return s_values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			s_values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return s_values.ContainsKey(key) && int.TryParse(s_values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			s_values[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return s_values.ContainsKey(key) && float.TryParse(s_values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void Save()
		{
			if (s_file == null)
			{
				return;
			}

			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in s_values)
			{
				lines.Add(pair.Key + "\t" + pair.Value);
			}

			File.WriteAllLines(s_file, lines.ToArray());
		}

		internal static void Reload()
		{
			s_values.Clear();
			s_file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (!File.Exists(s_file))
			{
				return;
			}

			foreach (string line in File.ReadAllLines(s_file))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
				{
					s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
		}
	}

	public class TextAsset : Object
	{
		private string m_text;

		public TextAsset(string text)
		{
			m_text = text;
		}

		public string text
		{
			get { return m_text; }
		}
	}

	public sealed class Resources
	{
		/// <summary>
		/// A text asset from Assets/Resources by its path without extension.
		/// </summary>
		public static Object Load(string path)
		{
			// This stub loads only text files with these four extensions and returns null for
			// anything else, whereas Unity's Resources.Load can load any asset type.
			string folder = Path.Combine(Application.dataPath, "Resources");
			foreach (string extension in new string[] { ".txt", ".xml", ".bytes", ".json" })
			{
				string file = Path.Combine(folder, path + extension);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(File.ReadAllText(file));
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}

			return null;
		}

		/// <summary>
		/// Every live object of the type, inactive ones and assets included.
		/// </summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Object.FindAll(type, true);
		}
	}
}
