using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// A player's profile: a folder under the persistent-data path holding one file of lines for each
/// registered IProfileData. A profile whose files cannot be read is corrupted.
/// </summary>
public class UserProfile
{
	private static Dictionary<string, IProfileData> s_data = new Dictionary<string, IProfileData>();

	private static Encoding s_strictText = new UTF8Encoding(false, true);

	protected string m_name;

	protected bool m_corrupted;

	static UserProfile()
	{
		RegisterData(StateManager.ProfileData);
	}

	public UserProfile(string name)
	{
		m_name = name;
	}

	public string Name
	{
		get { return m_name; }
	}

	public bool Corrupted
	{
		get { return m_corrupted; }
	}

	public string Folder
	{
		get { return Path.Combine(ProfileManager.ProfilesFolder, m_name); }
	}

	/// <summary>
	/// Data registered later than the current profile's load gets its saved lines at once; data of
	/// the same file name replaces the earlier.
	/// </summary>
	public static void RegisterData(IProfileData data)
	{
		s_data[data.FileName] = data;
		if (ProfileManager.CurrentProfile != null)
		{
			ProfileManager.CurrentProfile.Load(data);
		}
	}

	public void Save()
	{
		Directory.CreateDirectory(Folder);
		foreach (IProfileData data in s_data.Values)
		{
			File.WriteAllLines(Path.Combine(Folder, data.FileName), data.SaveToStrings());
		}
	}

	public void Delete()
	{
		if (Directory.Exists(Folder))
		{
			Directory.Delete(Folder, true);
		}

		ProfileManager.Forget(this);
	}

	/// <summary>
	/// Reads every saved file; a file that is not text marks the profile corrupted.
	/// </summary>
	public void Check()
	{
		foreach (IProfileData data in s_data.Values)
		{
			if (ReadLines(data) == null)
			{
				return;
			}
		}
	}

	/// <summary>
	/// Puts every registered piece of data back to this profile's saved values.
	/// </summary>
	public void Load()
	{
		ProfileManager.ResetDependents();
		foreach (IProfileData data in new List<IProfileData>(s_data.Values))
		{
			Load(data);
		}
	}

	protected void Load(IProfileData data)
	{
		string[] lines = ReadLines(data);
		if (lines == null)
		{
			return;
		}

		try
		{
			data.LoadFromStrings(lines);
		}
		catch (Exception e)
		{
			Debug.LogWarning("Profile " + m_name + " could not load " + data.FileName + ": " + e.Message);
			m_corrupted = true;
		}
	}

	/// <summary>
	/// The saved lines of the data, empty when it was never saved, null when they cannot be read.
	/// </summary>
	protected string[] ReadLines(IProfileData data)
	{
		string file = Path.Combine(Folder, data.FileName);
		if (!File.Exists(file))
		{
			return new string[0];
		}

		// Not File.ReadAllLines: it follows a UTF-16 or UTF-32 byte-order mark past the strict
		// decoder, so a damaged file starting with one would pass.
		try
		{
			string text = s_strictText.GetString(File.ReadAllBytes(file)).Replace("\r", string.Empty);
			if (text.IndexOf('\0') >= 0)
			{
				throw new IOException("binary data");
			}

			if (text.Length == 0)
			{
				return new string[0];
			}

			return (text.EndsWith("\n") ? text.Substring(0, text.Length - 1) : text).Split('\n');
		}
		catch (Exception e)
		{
			Debug.LogWarning("Profile " + m_name + " could not read " + data.FileName + ": " + e.Message);
			m_corrupted = true;
			return null;
		}
	}
}
