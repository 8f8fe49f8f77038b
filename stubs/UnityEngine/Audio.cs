// Stand-in for the Unity engine (UnityEngine), which cannot be had here: audio sources and clips (nothing is heard: a clip plays for its length of game time).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A sound of a given length (the samples themselves are not kept).
	/// </summary>
	public sealed class AudioClip : Object
	{
		private int m_samples;
		private int m_channels;
		private int m_frequency;

		private AudioClip()
		{
		}

		/// <summary>
		/// A clip of lengthSamples samples per channel at the given frequency.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_samples = lengthSamples;
			clip.m_channels = channels;
			clip.m_frequency = frequency;
			return clip;
		}

		/// <summary>
		/// The length in seconds.
		/// </summary>
		public float length
		{
			get { return m_frequency > 0 ? (float)m_samples / m_frequency : 0f; }
		}

		public int samples
		{
			get { return m_samples; }
		}

		public int channels
		{
			get { return m_channels; }
		}

		public int frequency
		{
			get { return m_frequency; }
		}
	}

	/// <summary>
	/// Plays clips: a clip plays from Play until its length of game time has passed (divided by
	/// the pitch), or until Stop when looping. Nothing is heard; the volume is only kept.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		/// <summary>
		/// A clip started by PlayOneShot, and how far it has played.
		/// </summary>
		private class OneShot
		{
			public AudioClip m_clip;
			public float m_volumeScale;
			public float m_position;
		}

		private AudioClip m_clip;
		private float m_volume = 1f;
		private float m_pitch = 1f;
		private bool m_loop;
		private bool m_mute;
		private bool m_playOnAwake = true;
		private bool m_playing;
		private bool m_paused;
		// The clip's position (seconds of the clip) when last noted, and the game time of that note.
		private float m_position;
		private float m_since;
		private List<OneShot> m_oneShots = new List<OneShot>();

		public AudioClip clip
		{
			get { return m_clip; }
			set { m_clip = value; }
		}

		public float volume
		{
			get { return m_volume; }
			set { m_volume = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// The playing speed: a clip lasts its length divided by the pitch.
		/// </summary>
		public float pitch
		{
			get { return m_pitch; }
			set
			{
				Note();
				m_pitch = value;
			}
		}

		public bool loop
		{
			get { return m_loop; }
			set
			{
				Note();
				m_loop = value;
			}
		}

		public bool mute
		{
			get { return m_mute; }
			set { m_mute = value; }
		}

		/// <summary>
		/// Whether the clip plays when the source is enabled.
		/// </summary>
		public bool playOnAwake
		{
			get { return m_playOnAwake; }
			set { m_playOnAwake = value; }
		}

		/// <summary>
		/// The playing position in the clip, in seconds.
		/// </summary>
		public float time
		{
			get
			{
				Note();
				return m_position;
			}
			set
			{
				Note();
				m_position = m_clip != null ? Mathf.Clamp(value, 0f, m_clip.length) : 0f;
			}
		}

		/// <summary>
		/// True while the clip or a one-shot plays (not while paused).
		/// </summary>
		public bool isPlaying
		{
			get
			{
				Note();
				return !m_paused && (m_playing || m_oneShots.Count > 0);
			}
		}

		/// <summary>
		/// Plays the clip from its start, or resumes after Pause.
		/// </summary>
		public void Play()
		{
			if (!Running)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}

			Note();
			if (m_paused)
			{
				m_paused = false;
				return;
			}

			m_position = 0f;
			m_playing = m_clip != null;
		}

		/// <summary>
		/// Stops the clip and the one-shots, and rewinds.
		/// </summary>
		public void Stop()
		{
			m_playing = false;
			m_paused = false;
			m_position = 0f;
			m_oneShots.Clear();
		}

		/// <summary>
		/// Holds the clip and the one-shots where they are; Play resumes them.
		/// </summary>
		public void Pause()
		{
			Note();
			m_paused = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		/// <summary>
		/// Plays the clip once beside the source's own clip, for its length.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				return;
			}

			if (!Running)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}

			Note();
			OneShot shot = new OneShot();
			shot.m_clip = clip;
			shot.m_volumeScale = volumeScale;
			m_oneShots.Add(shot);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		/// <summary>
		/// Plays the clip on a new object at the point, which is destroyed when the clip ends.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null)
			{
				return;
			}

			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}

		#region Engine side

		private void OnEnable()
		{
			if (m_playOnAwake && m_clip != null)
			{
				Play();
			}
		}

		/// <summary>
		/// A disabled source, or one whose object goes inactive, stops playing.
		/// </summary>
		private void OnDisable()
		{
			Stop();
		}

		/// <summary>
		/// Brings the positions up to the present game time and ends what has played out.
		/// </summary>
		private void Note()
		{
			float now = Time.time;
			float advance = m_paused ? 0f : (now - m_since) * Mathf.Abs(m_pitch);
			m_since = now;
			if (m_playing)
			{
				float clipLength = m_clip != null ? m_clip.length : 0f;
				m_position += advance;
				if (m_loop)
				{
					m_position = clipLength > 0f ? Mathf.Repeat(m_position, clipLength) : 0f;
				}
				else if (m_position >= clipLength)
				{
					m_playing = false;
					m_position = 0f;
				}
			}

			foreach (OneShot shot in m_oneShots.ToArray())
			{
				shot.m_position += advance;
				if (shot.m_position >= shot.m_clip.length)
				{
					m_oneShots.Remove(shot);
				}
			}
		}

		/// <summary>
		/// A copied source starts silent, as a new object does.
		/// </summary>
		internal override void CopyInto(Component clone, Dictionary<Object, Object> map)
		{
			base.CopyInto(clone, map);
			AudioSource copy = (AudioSource)clone;
			copy.m_oneShots = new List<OneShot>();
			copy.m_playing = false;
			copy.m_paused = false;
			copy.m_position = 0f;
		}

		#endregion
	}
}
