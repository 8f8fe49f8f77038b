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
		private GUIStyle m_box = Named("box");
		private GUIStyle m_label = Named("label");
		private GUIStyle m_button = Named("button");
		private GUIStyle m_toggle = Named("toggle");
		private GUIStyle m_textField = Named("textfield");
		private GUIStyle m_horizontalSlider = Named("horizontalslider");
		private GUIStyle m_horizontalSliderThumb = Named("horizontalsliderthumb");
		private GUIStyle m_window = Named("window");

		// Styles asked for by a name the built-in ones do not have; names match ignoring case, as Unity's do.
		private Dictionary<string, GUIStyle> m_customStyles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUISkin()
		{
		}

		public GUIStyle box
		{
			get { return m_box; }
			set { m_box = value; }
		}

		public GUIStyle label
		{
			get { return m_label; }
			set { m_label = value; }
		}

		public GUIStyle button
		{
			get { return m_button; }
			set { m_button = value; }
		}

		public GUIStyle toggle
		{
			get { return m_toggle; }
			set { m_toggle = value; }
		}

		public GUIStyle textField
		{
			get { return m_textField; }
			set { m_textField = value; }
		}

		public GUIStyle horizontalSlider
		{
			get { return m_horizontalSlider; }
			set { m_horizontalSlider = value; }
		}

		public GUIStyle horizontalSliderThumb
		{
			get { return m_horizontalSliderThumb; }
			set { m_horizontalSliderThumb = value; }
		}

		public GUIStyle window
		{
			get { return m_window; }
			set { m_window = value; }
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

			GUIStyle[] builtIn = new GUIStyle[] { m_box, m_label, m_button, m_toggle, m_textField, m_horizontalSlider, m_horizontalSliderThumb, m_window };
			foreach (GUIStyle style in builtIn)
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
			clone.m_box = Copy(m_box);
			clone.m_label = Copy(m_label);
			clone.m_button = Copy(m_button);
			clone.m_toggle = Copy(m_toggle);
			clone.m_textField = Copy(m_textField);
			clone.m_horizontalSlider = Copy(m_horizontalSlider);
			clone.m_horizontalSliderThumb = Copy(m_horizontalSliderThumb);
			clone.m_window = Copy(m_window);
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
