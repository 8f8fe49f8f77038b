using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows every state variable by its unique name, tells subscribers when one is set, and saves
/// all their values as one of the profile's files ("name=value" lines).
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
			List<string> lines = new List<string>();
			foreach (StateVariable v in s_variables)
			{
				lines.Add(v.name + "=" + v.Serialize());
			}

			return lines.ToArray();
		}

		/// <summary>
		/// Every variable goes back to its new-profile value first; a line that is not "name=value"
		/// throws, so the profile counts as corrupted.
		/// </summary>
		public void LoadFromStrings(string[] strings)
		{
			s_loading = true;
			try
			{
				ResetAll();
				foreach (string line in strings)
				{
					int split = line.IndexOf('=');
					if (split <= 0)
					{
						throw new FormatException("Invalid state line: " + line);
					}

					StateVariable v = FindVariable(line.Substring(0, split));
					if (v != null)
					{
						v.Deserialize(line.Substring(split + 1));
					}
				}
			}
			finally
			{
				s_loading = false;
			}
		}
	}

	private static List<StateVariable> s_variables = new List<StateVariable>();
	private static Dictionary<StateVariable, List<IStateListener>> s_listeners = new Dictionary<StateVariable, List<IStateListener>>();
	private static bool s_loading;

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
		}
	}

	public static void Unregister(StateVariable v)
	{
		s_variables.Remove(v);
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
