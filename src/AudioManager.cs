using UnityEngine;

/// <summary>
/// Plays the game's sounds at the volumes the player set. One instance lives in the title scene
/// and is kept across scene loads; each sound gets an object of its own under it.
/// </summary>
[AddComponentMenu("Audio/Audio Manager")]
public class AudioManager : MonoBehaviour
{
	private static AudioManager s_instance;

	private static float s_sfxVolume = 1f;
	private static float s_ambVolume = 1f;
	private static float s_bgmVolume = 1f;
	private static float s_voiceVolume = 1f;

	#region Volumes

	public static float SFXVolume
	{
		get { return s_sfxVolume; }
		set { s_sfxVolume = value; }
	}

	public static float AmbVolume
	{
		get { return s_ambVolume; }
		set { s_ambVolume = value; }
	}

	public static float BGMVolume
	{
		get { return s_bgmVolume; }
		set { s_bgmVolume = value; }
	}

	public static float VoiceVolume
	{
		get { return s_voiceVolume; }
		set { s_voiceVolume = value; }
	}

	#endregion

	#region Playing

	public static AudioSource PlaySFX(AudioClip clip)
	{
		return Play(clip, s_sfxVolume, false);
	}

	/// <summary>
	/// Plays one of the clips, chosen at random.
	/// </summary>
	public static AudioSource PlaySFX(AudioClip[] randomClips)
	{
		if (randomClips == null || randomClips.Length == 0)
		{
			return null;
		}

		return PlaySFX(randomClips[Random.Range(0, randomClips.Length)]);
	}

	/// <summary>
	/// A preview of a volume setting: the clip at that volume.
	/// </summary>
	public static void PlayNoise(AudioClip clip, float volume)
	{
		Play(clip, volume, false);
	}

	private static AudioSource Play(AudioClip clip, float volume, bool loop)
	{
		if (!s_instance)
		{
			Debug.LogError("No instance of AudioManager");
			return null;
		}

		if (clip == null)
		{
			return null;
		}

		GameObject sound = new GameObject(clip.name);
		sound.transform.parent = s_instance.transform;
		AudioSource source = sound.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		source.Play();
		if (!loop)
		{
			Destroy(sound, clip.length);
		}

		return source;
	}

	#endregion

	protected void Awake()
	{
		if (s_instance != null)
		{
			Debug.LogWarning("Multiple instances of AudioManager singleton.");
			return;
		}

		s_instance = this;
		DontDestroyOnLoad(gameObject);
		GameSettings.LoadSettings();
	}
}
