/*
 * Holds the player's difficulty and option settings in a single scene instance and exposes them
 * through static properties that read and write that instance, so any static access needs a
 * DifficultyManager to have run Awake first. Two preset sets of inspector values, default and
 * advanced, can be applied, and GetDifficulty reports which preset the live values match. Settings
 * are saved to and loaded from the profile as key=value lines. Several setters notify a static
 * list of IDifficultyListener objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

public class DifficultyManager : MonoBehaviour,IProfileDependent, IProfileData 
{
	public const string tutorialsEnabled = "TutorialsEnabled";
	public const string glintsEnabled = "GlintsEnabled";
	public const string textClues = "TextCluesEnabled";
	public const string glintDelay = "GlintDelay";
	public const string hintRecharge = "HintRecharge";
	public const string minigameTime = "MinigameTime";
	public const string customCursor = "CustomCursor";
	public const string unlockedExtras = "UnlockedExtras";
	public const string stratIndex = "StratIndex";
	
	private static DifficultyManager s_instance;
	
	public float m_glintMin;
	public float m_glintMax;
	public float m_glintDefault;
	public float m_glintAdvanced;
	public float m_slowHintTime = 120.0f;
	public float m_mediumHintTime = 60.0f;
	public float m_fastHintTime = 30.0f;
	public float m_minigameShortTime = 45.0f;
	public float m_minigameLongTime = 120.0f;
	
	protected float m_glintDelay;
	protected float m_hintRecharge;
	protected float m_minigameTime = 90.0f;
	
	public bool m_textCluesDefault;
	public bool m_textCluesAdvanced;
	public SubtitledAudio[] m_altSubtitles;
	protected bool m_textClues;
	private static int s_fakeRandom;
	public bool m_customCursorDefault;
	public bool m_customCursorAdvanced;
	protected bool m_customCursor;
	
	public bool m_tutorialsEnabledDefault = true;
	public bool m_tutorialsEnabledAdvanced;
	protected bool m_tutorialsEnabled;

	public bool m_glintsEnabledDefault = true;
	public bool m_glintsEnabledAdvanced;
	protected bool m_glintsEnabled;
	
	protected float m_quality = 1.0f;
	
	protected bool m_unlockedExtras;
	
	protected int m_stratIndex;

	/// <summary>
	/// The list is static, so registrations outlive any one manager instance.
	/// </summary>
	private static List<IDifficultyListener> m_listeners = new List<IDifficultyListener>();

	public static Vector2 s_glintRange
	{
		get
		{
			return new Vector2(s_instance.m_glintMin, s_instance.m_glintMax);
		}
	}

	public static float s_glintDelay
	{
		get
		{
			return s_instance.m_glintDelay;
		}

		set
		{
			// An out-of-range value is not clamped to the nearest bound but replaced by
			// m_glintDefault; with a range of 2 to 10, setting 12 gives the default. This setter
			// does not notify listeners.
			if(s_instance.m_glintMin <= value && value <= s_instance.m_glintMax)
			{
				s_instance.m_glintDelay = value;
			}
			else
			{
				s_instance.m_glintDelay = s_instance.m_glintDefault;
			}
		}
	}

	public static float s_slowHintTime
	{
		get
		{
			return s_instance.m_slowHintTime;
		}
	}

	public static float s_mediumHintTime
	{
		get
		{
			return s_instance.m_mediumHintTime;
		}
	}

	public static float s_fastHintTime
	{
		get
		{
			return s_instance.m_fastHintTime;
		}
	}

	public static float s_hintRecharge
	{
		get
		{
			return s_instance.m_hintRecharge;
		}

		// Only the hint recharge, minigame time, tutorial and glint setters notify listeners. Text
		// clues, custom cursor, extras and strat index change silently.
		set
		{
			s_instance.m_hintRecharge = value;
			s_instance.FireDifficultyChanged();
		}
	}

	public static float s_minigameShortTime
	{
		get
		{
			return s_instance.m_minigameShortTime;
		}
	}

	public static float s_minigameLongTime
	{
		get
		{
			return s_instance.m_minigameLongTime;
		}
	}

	public static float s_minigameTime
	{
		get
		{
			return s_instance.m_minigameTime;
		}

		set
		{
			s_instance.m_minigameTime = value;
			s_instance.FireDifficultyChanged();
		}
	}
	
	public static bool s_textClues
	{
		get
		{
			return s_instance.m_textClues;
		}
		
		set
		{
			s_instance.m_textClues = value;
		}
	}
	
	public static SubtitledAudio s_altSubtitle
	{
		get
		{
			// The counter advances by 1 or 2, because the int overload of Random.Range excludes
			// its upper bound, and it wraps once it passes 100, which gives an irregular pick.
			// With three subtitles and a counter of 5, index 2 is returned. An empty array makes
			// the modulo throw.
			if(s_fakeRandom > 100)
			{
				s_fakeRandom = 0;
			}
			s_fakeRandom += UnityEngine.Random.Range(1, 3);
			return s_instance.m_altSubtitles[s_fakeRandom % s_instance.m_altSubtitles.Length];
		}
	}
	
	public static bool s_customCursor
	{
		get
		{
			return s_instance.m_customCursor;
		}
		
		set
		{
			s_instance.m_customCursor = value;
		}
	}
	
	public static bool s_tutorialsEnabled
	{
		get
		{
			return s_instance.m_tutorialsEnabled;
		}

		set
		{
			s_instance.m_tutorialsEnabled = value;
			s_instance.FireDifficultyChanged();
		}
	}

	public static bool s_glintsEnabled
	{
		get
		{
			return s_instance.m_glintsEnabled;
		}

		set
		{
			s_instance.m_glintsEnabled = value;
			s_instance.FireDifficultyChanged();
		}
	}
	
	public static float s_quality
	{
		get
		{
			return s_instance.m_quality;
		}
		
		set
		{
			// Quality is clamped to 0..1 and then pushed to each ParticleQualityController that
			// FindObjectsOfType returns, so those emitters rescale at once.
			if(value <= 0.0f)
			{
				s_instance.m_quality = 0.0f;
			}
			else if(value >= 1.0f)
			{
				s_instance.m_quality = 1.0f;
			}
			else
			{
				s_instance.m_quality = value;
			}

			ParticleQualityController[] objects = 
				FindObjectsOfType(typeof(ParticleQualityController)) as ParticleQualityController[];

			foreach(ParticleQualityController controller in objects)
			{
				controller.SetQuality();
			}
		}
	}
	
	public static bool s_unlockedExtras
	{
		get
		{
			return s_instance.m_unlockedExtras;
		}
		
		set
		{
			s_instance.m_unlockedExtras = value;
		}
	}
	
	public static int s_stratIndex
	{
		get
		{
			return s_instance.m_stratIndex;
		}
		
		set
		{
			s_instance.m_stratIndex = value;
		}
	}

	public string FileName
	{
		get
		{
			return "difficulty";
		}
	}

	/// <summary>
	/// Writes nine key=value lines in invariant culture so that decimals parse back in any locale;
	/// quality is not written. Booleans are written as True or False, which Boolean.TryParse reads
	/// back.
	/// </summary>
	public string[] SaveToStrings()
	{
		string[] dataStrings = new string[9];
		
		dataStrings[0] = tutorialsEnabled + "=" + m_tutorialsEnabled.ToString(CultureInfo.InvariantCulture);
		dataStrings[1] = glintsEnabled + "=" + m_glintsEnabled.ToString(CultureInfo.InvariantCulture);
		dataStrings[2] = textClues + "=" + m_textClues.ToString(CultureInfo.InvariantCulture);
		dataStrings[3] = glintDelay + "=" + m_glintDelay.ToString(CultureInfo.InvariantCulture);
		dataStrings[4] = hintRecharge + "=" + m_hintRecharge.ToString(CultureInfo.InvariantCulture);
		dataStrings[5] = minigameTime + "=" + m_minigameTime.ToString(CultureInfo.InvariantCulture);
		dataStrings[6] = customCursor + "=" + m_customCursor.ToString(CultureInfo.InvariantCulture);
		dataStrings[7] = unlockedExtras + "=" + m_unlockedExtras.ToString(CultureInfo.InvariantCulture);
		dataStrings[8] = stratIndex + "=" + m_stratIndex.ToString(CultureInfo.InvariantCulture);
		
		return dataStrings;
	}

	public void LoadFromStrings(string[] strings)
	{
		Debug.Log("public void LoadFromStrings(string[] strings)");

		// Every key starts from the default preset, so a missing or unparsable line keeps its
		// default. InitDefaults does not touch unlocked extras, so that value stays as it was when
		// its key is absent.
		InitDefaults();

		// This -1 remains when the data has no strat index line.
		s_stratIndex = -1;

		for(int i = 0; i < strings.Length; ++i)
		{
			string[] parsedData = strings[i].Split('=');
			// A value that itself contains '=' also splits into more than two parts and is
			// skipped. Unknown keys fall through the switch with no effect.
			if(parsedData.Length != 2)
			{
				Debug.LogWarning("Invalid line in prefs.ini: " + strings[i]);
				continue;
			}
			
			// Values go through the static setters, so the glint delay is range-checked, and
			// tutorials, glints, hint recharge and minigame time each fire a change notification
			// as they load.
			switch(parsedData[0])
			{
				case tutorialsEnabled:
				{
					bool bdata;
					if(Boolean.TryParse(parsedData[1],out bdata))
					{
						s_tutorialsEnabled = bdata;
					}
					break;
				}
				case glintsEnabled:
				{
					bool bdata;
					if(Boolean.TryParse(parsedData[1],out bdata))
					{
						s_glintsEnabled = bdata;
					}
					break;
				}
				case textClues:
				{
					bool bdata;
					if(Boolean.TryParse(parsedData[1],out bdata))
					{
						s_textClues = bdata;
					}
					break;
				}
				case glintDelay:
				{
					float fdata;
					if(Single.TryParse(
						parsedData[1],
						NumberStyles.Any, 
						CultureInfo.InvariantCulture, 
						out fdata))
					{
						s_glintDelay = fdata;
					}
					break;
				}
				case hintRecharge:
				{
					float fdata;
					if(Single.TryParse(
						parsedData[1],
						NumberStyles.Any, 
						CultureInfo.InvariantCulture, 
						out fdata))
					{
						s_hintRecharge = fdata;
					}
					break;
				}
				case minigameTime:
				{
					float fdata;
					if(Single.TryParse(
						parsedData[1],
						NumberStyles.Any, 
						CultureInfo.InvariantCulture, 
						out fdata))
					{
						s_minigameTime = fdata;
					}
					break;
				}
				case customCursor:
				{
					bool bdata;
					if(Boolean.TryParse(parsedData[1],out bdata))
					{
						s_customCursor = bdata;
					}
					break;
				}
				case unlockedExtras:
				{
					bool bdata = false;
					if(Boolean.TryParse(parsedData[1],out bdata))
					{
						s_unlockedExtras = bdata;
					}
					break;
				}
				case stratIndex:
				{
					int idata = -1;
					if(Int32.TryParse(parsedData[1],out idata))
					{
						s_stratIndex = idata;
					}
					break;
				}
			}
		}
	}

	public void ProfileReset()
	{
		// Leaves m_stratIndex as it was and fires no notification.
		s_instance.InitDefaults();
		s_unlockedExtras = false;
	}

	public static void SetDefault()
	{
		Debug.Log("public static void SetDefault()");

		s_instance.InitDefaults();

		s_instance.FireDifficultyChanged();
	}

	public static void SetAdvanced()
	{
		s_instance.InitAdvanced();

		s_instance.FireDifficultyChanged();
	}
	
	public static void SetCustom()
	{
		s_instance.InitAdvanced();		
		// Custom is the advanced preset with a glint delay 0.1 shorter; if that falls below
		// m_glintMin, the setter puts in m_glintDefault instead.
		s_glintDelay -= 0.1f;
		
		s_instance.FireDifficultyChanged();
	}

	public static DifficultyType GetDifficulty()
	{
		// Default is tested first, so if both presets hold identical values the result is Casual.
		// The comparison uses exact float equality and ignores custom cursor, extras and strat
		// index.
		if(s_instance.IsDefault() == true)
		{
			return DifficultyType.Casual;
		}

		if(s_instance.IsAdvanced() == true)
		{
			return DifficultyType.Advanced;
		}

		return DifficultyType.Custom;
	}

	protected void Awake()
	{
		// A second instance only logs a warning, but it still resets its own fields and registers
		// itself with the profile system.
		if(s_instance != null)
		{
			Debug.LogWarning("Multiple instances of Difficulty Manger singleton.");
		}
		else
		{
			s_instance = this;
		}		
			
		Debug.Log("Difficulty Awake!");
		
		InitDefaults();
		
		UserProfile.RegisterData(this);
		ProfileManager.RegisterDependent(this);
	}

	private void InitDefaults()
	{
		Debug.Log("Init Defaults!");

		m_tutorialsEnabled = m_tutorialsEnabledDefault;
		m_glintsEnabled = m_glintsEnabledDefault;
		m_textClues = m_textCluesDefault;
		m_glintDelay = m_glintDefault;
		m_hintRecharge = m_fastHintTime;
		m_minigameTime = m_minigameShortTime;
		m_customCursor = m_customCursorDefault;
	}

	private void InitAdvanced()
	{
		Debug.Log("Init Advanced!");

		m_tutorialsEnabled = m_tutorialsEnabledAdvanced;
		m_glintsEnabled = m_glintsEnabledAdvanced;
		m_textClues = m_textCluesAdvanced;
		m_glintDelay = m_glintAdvanced;
		m_hintRecharge =  m_mediumHintTime;
		m_minigameTime = m_minigameLongTime;
		m_customCursor = m_customCursorAdvanced;
	}

	private bool IsDefault()
	{
		if
		(
			m_tutorialsEnabled == m_tutorialsEnabledDefault	&&
			m_glintsEnabled == m_glintsEnabledDefault		&&
			m_textClues == m_textCluesDefault				&&
			m_glintDelay == m_glintDefault					&&
			m_hintRecharge == m_fastHintTime				&&
			m_minigameTime == m_minigameShortTime
		)
		{
			return true;
		}

		return false;
	}

	private bool IsAdvanced()
	{
		if
		(
			m_tutorialsEnabled == m_tutorialsEnabledAdvanced	&&
			m_glintsEnabled == m_glintsEnabledAdvanced			&&
			m_textClues == m_textCluesAdvanced					&&
			m_glintDelay == m_glintAdvanced						&&
			m_hintRecharge == m_mediumHintTime					&&
			m_minigameTime == m_minigameLongTime
		)
		{
			return true;
		}

		return false;
	}

	public static void RegisterListener(IDifficultyListener listener)
	{
		// Duplicates are detected by reference and rejected with a warning.
		foreach(IDifficultyListener curListener in m_listeners)
		{
			if(curListener == listener)
			{
				Debug.LogWarning("Difficulty Listener already registered!");
				return;
			}
		}

		m_listeners.Add(listener);
	}

	public static void RemoveListener(IDifficultyListener listener)
	{
		m_listeners.Remove(listener);
	}

	private void FireDifficultyChanged()
	{
		foreach(IDifficultyListener listener in m_listeners)
		{
			listener.DifficultyChanged();
		}
	}
}
