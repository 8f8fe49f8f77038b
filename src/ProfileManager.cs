using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The players' profiles, each a folder under the persistent-data path, and the current one, which
/// is remembered for the next start.
/// </summary>
public static class ProfileManager
{
	private const string kLastProfileKey = "LastProfile";

	private static List<UserProfile> s_profiles = new List<UserProfile>();
	private static UserProfile s_currentProfile;
	private static List<IProfileDependent> s_dependents = new List<IProfileDependent>();

	public static string ProfilesFolder
	{
		get { return Path.Combine(Application.persistentDataPath, "Profiles"); }
	}

	public static UserProfile[] Profiles
	{
		get { return s_profiles.ToArray(); }
	}

	/// <summary>
	/// Setting a profile loads its saved data into the game and remembers it as the last one.
	/// </summary>
	public static UserProfile CurrentProfile
	{
		get { return s_currentProfile; }
		set
		{
			s_currentProfile = value;
			if (value != null)
			{
				value.Load();
				PlayerPrefs.SetString(kLastProfileKey, value.Name);
				PlayerPrefs.Save();
			}
		}
	}

	/// <summary>
	/// A new profile, or null for an empty name or one already taken (in any case).
	/// </summary>
	public static UserProfile CreateProfile(string name)
	{
		if (name.Length == 0 || Find(name) != null)
		{
			return null;
		}

		UserProfile profile = new UserProfile(name);
		s_profiles.Add(profile);
		return profile;
	}

	public static UserProfile GetLastProfile()
	{
		return Find(PlayerPrefs.GetString(kLastProfileKey));
	}

	/// <summary>
	/// Reads the profiles from disk; those whose files cannot be read are dropped.
	/// </summary>
	public static void RefreshProfiles()
	{
		s_profiles.Clear();
		if (Directory.Exists(ProfilesFolder))
		{
			string[] folders = Directory.GetDirectories(ProfilesFolder);
			Array.Sort(folders, StringComparer.Ordinal);
			foreach (string folder in folders)
			{
				UserProfile profile = new UserProfile(Path.GetFileName(folder));
				profile.Check();
				s_profiles.Add(profile);
			}
		}

		EnsureProfilesValid();
	}

	/// <summary>
	/// Deletes the corrupted profiles and has the player told.
	/// </summary>
	public static void EnsureProfilesValid()
	{
		foreach (UserProfile profile in s_profiles.ToArray())
		{
			if (profile.Corrupted)
			{
				profile.Delete();
				SystemGUI.NotifyProfilesCorrupted = true;
			}
		}
	}

	public static void RegisterDependent(IProfileDependent d)
	{
		if (!s_dependents.Contains(d))
		{
			s_dependents.Add(d);
		}
	}

	public static void RemoveDependent(IProfileDependent d)
	{
		s_dependents.Remove(d);
	}

	public static void ResetDependents()
	{
		foreach (IProfileDependent d in s_dependents.ToArray())
		{
			d.ProfileReset();
		}
	}

	public static void Forget(UserProfile profile)
	{
		s_profiles.Remove(profile);
		if (s_currentProfile == profile)
		{
			s_currentProfile = null;
		}
	}

	private static UserProfile Find(string name)
	{
		foreach (UserProfile profile in s_profiles)
		{
			if (string.Equals(profile.Name, name, StringComparison.OrdinalIgnoreCase))
			{
				return profile;
			}
		}

		return null;
	}
}
