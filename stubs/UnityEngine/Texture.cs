// Stand-in for the Unity engine (UnityEngine), which cannot be had here: textures and movie textures (no pixels are kept; their size and playing state are).

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public virtual int width
		{
			get { return m_width; }
		}

		public virtual int height
		{
			get { return m_height; }
		}
	}

	public sealed class Texture2D : Texture
	{
		private static readonly byte[] s_pngSignature = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
		}

		/// <summary>
		/// Takes the size of a PNG image from its header (the pixels are not decoded, nothing is
		/// drawn); data that is not a PNG leaves the texture as it was and gives false.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			// The signature, then the IHDR chunk: length, "IHDR", width and height (big-endian).
			if (data == null || data.Length < 24)
			{
				return false;
			}

			for (int i = 0; i < s_pngSignature.Length; i++)
			{
				if (data[i] != s_pngSignature[i])
				{
					return false;
				}
			}

			if (data[12] != (byte)'I' || data[13] != (byte)'H' || data[14] != (byte)'D' || data[15] != (byte)'R')
			{
				return false;
			}

			m_width = ReadBigEndian(data, 16);
			m_height = ReadBigEndian(data, 20);
			return true;
		}

		/// <summary>
		/// Uploads the pixels to the graphics card in Unity; there is none here.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		private static int ReadBigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}
	}

	/// <summary>
	/// A movie of a given duration (the footage is missing): it plays for that much game time.
	/// Made by the host with EngineHost.CreateMovieTexture.
	/// </summary>
	public sealed class MovieTexture : Texture
	{
		internal float m_duration;
		private bool m_loop;
		private bool m_playing;
		private bool m_paused;
		// The movie's position when last noted, and the game time of that note.
		private float m_position;
		private float m_since;

		internal MovieTexture()
		{
		}

		/// <summary>
		/// The movie's length in seconds.
		/// </summary>
		public float duration
		{
			get { return m_duration; }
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

		/// <summary>
		/// True from Play until the duration has passed in game time (always while looping),
		/// false while paused or stopped.
		/// </summary>
		public bool isPlaying
		{
			get { return m_playing && !m_paused && (m_loop || Position() < m_duration); }
		}

		/// <summary>
		/// Starts the movie, or resumes it after Pause.
		/// </summary>
		public void Play()
		{
			Note();
			if (!m_playing || (!m_loop && m_position >= m_duration))
			{
				m_position = 0f;
			}

			m_playing = true;
			m_paused = false;
			m_since = Time.time;
		}

		public void Pause()
		{
			Note();
			m_paused = true;
		}

		/// <summary>
		/// Stops the movie and rewinds it.
		/// </summary>
		public void Stop()
		{
			m_playing = false;
			m_paused = false;
			m_position = 0f;
		}

		private float Position()
		{
			if (!m_playing || m_paused)
			{
				return m_position;
			}

			return m_position + (Time.time - m_since);
		}

		private void Note()
		{
			m_position = Position();
			m_since = Time.time;
		}
	}
}
