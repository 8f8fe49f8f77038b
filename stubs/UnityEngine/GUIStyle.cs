// Stand-in for the Unity engine (UnityEngine), which cannot be had here: GUI styles (GUIStyle, GUIStyleState, TextAnchor).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Where text sits in its rectangle; Unity's numbers.
	/// </summary>
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	/// <summary>
	/// How a style looks in one state (normal...): its text colour and background image.
	/// </summary>
	[Serializable]
	public sealed class GUIStyleState
	{
		private Color m_textColor = Color.black;
		private Texture2D m_background;

		public Color textColor
		{
			get { return m_textColor; }
			set { m_textColor = value; }
		}

		public Texture2D background
		{
			get { return m_background; }
			set { m_background = value; }
		}

		internal GUIStyleState Copy()
		{
			GUIStyleState copy = new GUIStyleState();
			copy.m_textColor = m_textColor;
			copy.m_background = m_background;
			return copy;
		}
	}

	/// <summary>
	/// A named look for GUI controls. Nothing is drawn here, so a style only holds its settings;
	/// its name is what the host's record of the controls shows.
	/// </summary>
	[Serializable]
	public sealed class GUIStyle
	{
		private string m_name = string.Empty;
		private Vector2 m_contentOffset;
		private float m_fixedWidth;
		private float m_fixedHeight;
		private GUIStyleState m_normal = new GUIStyleState();
		private int m_fontSize;
		private TextAnchor m_alignment = TextAnchor.UpperLeft;
		private bool m_wordWrap;

		public GUIStyle()
		{
		}

		/// <summary>
		/// A copy of another style, with a state of its own.
		/// </summary>
		public GUIStyle(GUIStyle other)
		{
			m_name = other.m_name;
			m_contentOffset = other.m_contentOffset;
			m_fixedWidth = other.m_fixedWidth;
			m_fixedHeight = other.m_fixedHeight;
			m_normal = other.m_normal.Copy();
			m_fontSize = other.m_fontSize;
			m_alignment = other.m_alignment;
			m_wordWrap = other.m_wordWrap;
		}

		public string name
		{
			get { return m_name; }
			set { m_name = value == null ? string.Empty : value; }
		}

		public Vector2 contentOffset
		{
			get { return m_contentOffset; }
			set { m_contentOffset = value; }
		}

		public float fixedWidth
		{
			get { return m_fixedWidth; }
			set { m_fixedWidth = value; }
		}

		public float fixedHeight
		{
			get { return m_fixedHeight; }
			set { m_fixedHeight = value; }
		}

		public GUIStyleState normal
		{
			get { return m_normal; }
			set { m_normal = value == null ? new GUIStyleState() : value.Copy(); }
		}

		public int fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		public TextAnchor alignment
		{
			get { return m_alignment; }
			set { m_alignment = value; }
		}

		public bool wordWrap
		{
			get { return m_wordWrap; }
			set { m_wordWrap = value; }
		}

		/// <summary>
		/// The style of that name in the current skin (GUI.skin).
		/// </summary>
		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.GetStyle(str);
		}

		public override string ToString()
		{
			return m_name;
		}
	}
}
