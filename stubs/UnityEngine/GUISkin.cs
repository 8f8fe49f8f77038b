// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the GUI skin (GUISkin).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A set of named styles. The game's skins keep their art in assets that cannot be had here,
	/// so a skin answers any name with a blank style of that name, the same object each time.
	/// </summary>
	public sealed class GUISkin : ScriptableObject
	{
		private const int kBox = 0;
		private const int kLabel = 1;
		private const int kButton = 2;
		private const int kToggle = 3;
		private const int kTextField = 4;
		private const int kHorizontalSlider = 5;
		private const int kHorizontalSliderThumb = 6;
		private const int kWindow = 7;

		// The built-in styles, by the indexes above.
		private GUIStyle[] m_builtInStyles = new GUIStyle[]
		{
			Named("box"), Named("label"), Named("button"), Named("toggle"), Named("textfield"),
			Named("horizontalslider"), Named("horizontalsliderthumb"), Named("window")
		};

		// Styles asked for by a name the built-in ones do not have; names match ignoring case, as Unity's do.
		private Dictionary<string, GUIStyle> m_customStyles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUISkin()
		{
		}

		public GUIStyle box
		{
			get { return m_builtInStyles[kBox]; }
			set { m_builtInStyles[kBox] = value; }
		}

		public GUIStyle label
		{
			get { return m_builtInStyles[kLabel]; }
			set { m_builtInStyles[kLabel] = value; }
		}

		public GUIStyle button
		{
			get { return m_builtInStyles[kButton]; }
			set { m_builtInStyles[kButton] = value; }
		}

		public GUIStyle toggle
		{
			get { return m_builtInStyles[kToggle]; }
			set { m_builtInStyles[kToggle] = value; }
		}

		public GUIStyle textField
		{
			get { return m_builtInStyles[kTextField]; }
			set { m_builtInStyles[kTextField] = value; }
		}

		public GUIStyle horizontalSlider
		{
			get { return m_builtInStyles[kHorizontalSlider]; }
			set { m_builtInStyles[kHorizontalSlider] = value; }
		}

		public GUIStyle horizontalSliderThumb
		{
			get { return m_builtInStyles[kHorizontalSliderThumb]; }
			set { m_builtInStyles[kHorizontalSliderThumb] = value; }
		}

		public GUIStyle window
		{
			get { return m_builtInStyles[kWindow]; }
			set { m_builtInStyles[kWindow] = value; }
		}

		/// <summary>
		/// The style of that name: a built-in one (box, label...) by its style name, else the blank
		/// style made for that name the first time it was asked for.
		/// </summary>
		public GUIStyle GetStyle(string styleName)
		{
			return FindStyle(styleName);
		}

		public GUIStyle FindStyle(string styleName)
		{
			if (styleName == null)
			{
				styleName = string.Empty;
			}

			foreach (GUIStyle style in m_builtInStyles)
			{
				if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
				{
					return style;
				}
			}

			GUIStyle found;
			if (!m_customStyles.TryGetValue(styleName, out found))
			{
				found = Named(styleName);
				m_customStyles.Add(styleName, found);
			}

			return found;
		}

		/// <summary>
		/// Instantiate gives the copy styles of its own.
		/// </summary>
		internal override Object CloneObject()
		{
			GUISkin clone = (GUISkin)base.CloneObject();
			clone.m_builtInStyles = new GUIStyle[m_builtInStyles.Length];
			for (int i = 0; i < m_builtInStyles.Length; i++)
			{
				clone.m_builtInStyles[i] = Copy(m_builtInStyles[i]);
			}

			clone.m_customStyles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
			foreach (KeyValuePair<string, GUIStyle> pair in m_customStyles)
			{
				clone.m_customStyles.Add(pair.Key, new GUIStyle(pair.Value));
			}

			return clone;
		}

		private static GUIStyle Copy(GUIStyle style)
		{
			return style == null ? null : new GUIStyle(style);
		}

		private static GUIStyle Named(string styleName)
		{
			GUIStyle style = new GUIStyle();
			style.name = styleName;
			return style;
		}
	}
}
