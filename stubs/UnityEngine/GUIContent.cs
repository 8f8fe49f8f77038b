// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the contents of a GUI control (GUIContent).
using System;

namespace UnityEngine
{
	/// <summary>
	/// What a control shows: a text or an image.
	/// </summary>
	[Serializable]
	public class GUIContent
	{
		private string m_text = string.Empty;
		private Texture m_image;

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(Texture image)
		{
			m_image = image;
		}

		public string text
		{
			get { return m_text; }
			set { m_text = value == null ? string.Empty : value; }
		}

		public Texture image
		{
			get { return m_image; }
			set { m_image = value; }
		}

		/// <summary>
		/// What the host's record calls the content: its text, else its image's name.
		/// </summary>
		internal string Caption
		{
			get
			{
				if (m_text.Length > 0 || m_image == null)
				{
					return m_text;
				}

				return m_image.name;
			}
		}
	}
}
