using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows every state variable by its unique name, tells subscribers when one is set, and saves
/// all their values as one of the profile's files ("name=value" lines), with the profile's seed;
/// a variable loaded later (a scene's asset) gets its saved value when it registers.
/// </summary>
public static class StateManager
{
	/// <summary>
	/// The profile file of the game state.
	/// </summary>
	private class StateData : IProfileData
	{
		public string FileName
		{
			get { return "state"; }
		}

		public string[] SaveToStrings()
		{
			Dictionary<string, string> values = new Dictionary<string, string>(s_saved);
			foreach (StateVariable v in s_variables)
			{
				values[v.name] = v.Serialize();
			}

			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}

			return lines.ToArray();
		}

		/// <summary>
		/// Every variable goes back to its new-profile value first; a line that is not "name=value"
		/// throws, so the profile counts as corrupted.
		/// </summary>
		public void LoadFromStrings(string[] strings)
		{
			WhileLoading(delegate
			{
				s_saved.Clear();
				ResetAll();
				foreach (string line in strings)
				{
					int split = line.IndexOf('=');
					if (split <= 0)
					{
						throw new FormatException("Invalid state line: " + line);
					}

					s_saved[line.Substring(0, split)] = line.Substring(split + 1);
				}

				HOSeed();

				foreach (StateVariable v in s_variables.ToArray())
				{
					Restore(v);
				}
			});
		}
	}

	private static List<StateVariable> s_variables = new List<StateVariable>();
	private static Dictionary<StateVariable, List<IStateListener>> s_listeners = new Dictionary<StateVariable, List<IStateListener>>();
	private static bool s_loading;

	/// <summary>
	/// The current profile's saved values by variable name, for variables that register later
	/// (a scene's assets) and those no longer loaded.
	/// </summary>
	private static Dictionary<string, string> s_saved = new Dictionary<string, string>();

	/// <summary>
	/// The unique name of the location the player is in: set when a game scene loads, resumed
	/// by the main menu's Play and where hints start from.
	/// </summary>
	public const string kCurrentLocationName = "CurrentLocation";

	private const string kSeedName = "HOSeed";

	public static IProfileData ProfileData = new StateData();

	/// <summary>
	/// True while a profile's state is being restored.
	/// </summary>
	public static bool Loading
	{
		get { return s_loading; }
	}

	public static void Register(StateVariable v)
	{
		if (!s_variables.Contains(v))
		{
			s_variables.Add(v);
			WhileLoading(delegate { Restore(v); });
		}
	}

	public static void Unregister(StateVariable v)
	{
		if (s_variables.Remove(v))
		{
			s_saved[v.name] = v.Serialize();
		}
	}

	public static StateString CurrentLocationVar()
	{
		return (StateString)FindVariable(kCurrentLocationName);
	}

	/// <summary>
	/// The profile's seed for shuffles, made when a fresh profile loads (or, with no profile, when
	/// first asked for).
	/// </summary>
	public static int HOSeed()
	{
		string seed;
		if (!s_saved.TryGetValue(kSeedName, out seed))
		{
			seed = UnityEngine.Random.Range(1, int.MaxValue).ToString();
			s_saved[kSeedName] = seed;
		}

		return int.Parse(seed);
	}

	public static StateVariable FindVariable(string name)
	{
		foreach (StateVariable v in s_variables)
		{
			if (v.name == name)
			{
				return v;
			}
		}

		return null;
	}

	public static void Subscribe(StateVariable v, IStateListener l)
	{
		List<IStateListener> listeners;
		if (!s_listeners.TryGetValue(v, out listeners))
		{
			listeners = new List<IStateListener>();
			s_listeners[v] = listeners;
		}

		if (!listeners.Contains(l))
		{
			listeners.Add(l);
		}
	}

	public static void Unsubscribe(StateVariable v, IStateListener l)
	{
		List<IStateListener> listeners;
		if (s_listeners.TryGetValue(v, out listeners))
		{
			listeners.Remove(l);
		}
	}

	public static void NotifySubscribers(StateVariable v)
	{
		List<IStateListener> listeners;
		if (s_listeners.TryGetValue(v, out listeners))
		{
			foreach (IStateListener l in listeners.ToArray())
			{
				l.OnStateChange();
			}
		}
	}

	/// <summary>
	/// Does the work with Loading true, false again afterwards even if the work throws.
	/// </summary>
	private static void WhileLoading(System.Action work)
	{
		s_loading = true;
		try
		{
			work();
		}
		finally
		{
			s_loading = false;
		}
	}

	private static void Restore(StateVariable v)
	{
		string value;
		if (s_saved.TryGetValue(v.name, out value))
		{
			v.Deserialize(value);
		}
	}

	/// <summary>
	/// Every variable back to its new-profile value.
	/// </summary>
	public static void ResetAll()
	{
		foreach (StateVariable v in s_variables.ToArray())
		{
			v.Reset();
		}
	}
}
