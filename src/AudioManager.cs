using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds at the volumes the player set. One instance lives in the title scene
/// and is kept across scene loads; each sound gets an object of its own under it. Ambience and
/// music are one looping track each, which a new one replaces.
/// </summary>
[AddComponentMenu("Audio/Audio Manager")]
public class AudioManager : MonoBehaviour
{
	private const int kNoise = 0;
	private const int kSFX = 1;
	private const int kAmb = 2;
	private const int kBGM = 3;
	private const int kVoice = 4;

	/// <summary>
	/// A sound playing under the manager: its kind picks the volume setting it follows. A track
	/// fades its level toward its target over m_fade seconds and goes once it reaches 0.
	/// </summary>
	private class Sound
	{
		public AudioSource m_source;
		public int m_kind;
		public float m_volume = 1f;
		public float m_level = 1f;
		public float m_target = 1f;
		public float m_fade;
	}

	private static AudioManager s_instance;
	private static List<Sound> s_sounds = new List<Sound>();
	private static Sound s_amb;
	private static Sound s_bgm;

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
		return PlaySFX(clip, false, false);
	}

	/// <summary>
	/// An effect; ambient ones follow the ambience volume, and a looping one plays until stopped.
	/// </summary>
	public static AudioSource PlaySFX(AudioClip clip, bool ambient, bool loop)
	{
		return SourceOf(Play(clip, ambient ? kAmb : kSFX, 1f, loop));
	}

	/// <summary>
	/// Plays one of the clips, chosen at random.
	/// </summary>
	public static AudioSource PlaySFX(AudioClip[] randomClips)
	{
		return PlaySFX(randomClips, false);
	}

	public static AudioSource PlaySFX(AudioClip[] randomClips, bool ambient)
	{
		if (randomClips == null || randomClips.Length == 0)
		{
			return null;
		}

		return PlaySFX(randomClips[Randomx.Index(randomClips.Length)], ambient, false);
	}

	/// <summary>
	/// A spoken clip, at the voice volume.
	/// </summary>
	public static AudioSource PlayVoice(AudioClip clip)
	{
		return SourceOf(Play(clip, kVoice, 1f, false));
	}

	/// <summary>
	/// A preview of a volume setting: the clip at that volume.
	/// </summary>
	public static void PlayNoise(AudioClip clip, float volume)
	{
		Play(clip, kNoise, volume, false);
	}

	#endregion

	#region Ambience and music

	/// <summary>
	/// The ambience playing (not cancelled), or null.
	/// </summary>
	public static AudioClip AmbClip
	{
		get { return ClipOf(s_amb); }
	}

	public static AudioClip BGMClip
	{
		get { return ClipOf(s_bgm); }
	}

	/// <summary>
	/// Loops the clip as the ambience, fading it in over fade seconds while the one it replaces
	/// fades out.
	/// </summary>
	public static void PlayAmb(AudioClip clip, float fade)
	{
		s_amb = PlayTrack(s_amb, clip, kAmb, fade);
	}

	public static void PlayBGM(AudioClip clip, float fade)
	{
		s_bgm = PlayTrack(s_bgm, clip, kBGM, fade);
	}

	/// <summary>
	/// Fades the ambience out, as it faded in, if it is that clip.
	/// </summary>
	public static void CancelAmb(AudioClip clip)
	{
		if (s_amb != null && AmbClip == clip)
		{
			s_amb.m_target = 0f;
			s_amb = null;
		}
	}

	public static void CancelBGM(AudioClip clip)
	{
		if (s_bgm != null && BGMClip == clip)
		{
			s_bgm.m_target = 0f;
			s_bgm = null;
		}
	}

	private static Sound PlayTrack(Sound current, AudioClip clip, int kind, float fade)
	{
		if (current != null)
		{
			current.m_target = 0f;
		}

		Sound track = Play(clip, kind, 1f, true);
		if (track != null && fade > 0f)
		{
			track.m_fade = fade;
			track.m_level = 0f;
			track.m_source.volume = 0f;
		}

		return track;
	}

	#endregion

	#region Sounds

	private static Sound Play(AudioClip clip, int kind, float volume, bool loop)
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
		source.loop = loop;
		source.Play();
		if (!loop)
		{
			Destroy(sound, clip.length);
		}

		Sound playing = new Sound();
		playing.m_source = source;
		playing.m_kind = kind;
		playing.m_volume = volume;
		source.volume = VolumeOf(playing);
		s_sounds.Add(playing);
		return playing;
	}

	/// <summary>
	/// The sound's own volume times its kind's setting and its fade.
	/// </summary>
	private static float VolumeOf(Sound sound)
	{
		float setting = 1f;
		switch (sound.m_kind)
		{
			case kSFX:
				setting = s_sfxVolume;
				break;
			case kAmb:
				setting = s_ambVolume;
				break;
			case kBGM:
				setting = s_bgmVolume;
				break;
			case kVoice:
				setting = s_voiceVolume;
				break;
		}

		return sound.m_volume * setting * sound.m_level;
	}

	private static AudioSource SourceOf(Sound sound)
	{
		return sound != null ? sound.m_source : null;
	}

	private static AudioClip ClipOf(Sound sound)
	{
		return sound != null && sound.m_source ? sound.m_source.clip : null;
	}

	#endregion

	/// <summary>
	/// Fades the tracks, removes those faded out, and gives every sound the volume now set.
	/// </summary>
	protected void Update()
	{
		if (s_instance != this)
		{
			return;
		}

		for (int i = s_sounds.Count - 1; i >= 0; i--)
		{
			Sound sound = s_sounds[i];
			if (sound.m_source)
			{
				sound.m_level = sound.m_fade > 0f ? Mathf.MoveTowards(sound.m_level, sound.m_target, Time.deltaTime / sound.m_fade) : sound.m_target;
				sound.m_source.volume = VolumeOf(sound);
				if (sound.m_level > 0f || sound.m_target > 0f)
				{
					continue;
				}

				Destroy(sound.m_source.gameObject);
			}

			s_sounds.RemoveAt(i);
		}
	}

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
