// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the immediate-mode GUI (GUI).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's immediate-mode GUI. Nothing is drawn: each control called during OnGUI is recorded
	/// for the host (EngineHost.Controls), and a button, toggle, slider or text field answers the
	/// host's pending click, value or typing (EngineHost.ClickControl, SlideTo, TypeInto).
	/// </summary>
	public class GUI
	{
		private const string kLayoutGroup = "layout group";
		private const string kArea = "area";
		private const string kClip = "group";

		private static GUISkin s_skin;
		private static GUISkin s_defaultSkin;
		private static bool s_enabled = true;
		private static Color s_color = Color.white;
		private static Color s_contentColor = Color.white;
		private static Color s_backgroundColor = Color.white;
		private static bool s_changed;
		private static int s_depth;
		private static Matrix4x4 s_matrix = Matrix4x4.identity;
		private static string s_nextControlName;
		private static string s_focusedControl;
		private static List<string> s_openGroups = new List<string>();

		#region State

		/// <summary>
		/// The skin the controls take their default styles from; until one is set in a frame, the
		/// default skin (made on first use).
		/// </summary>
		public static GUISkin skin
		{
			get
			{
				if (s_skin)
				{
					return s_skin;
				}

				if (!s_defaultSkin)
				{
					s_defaultSkin = ScriptableObject.CreateInstance<GUISkin>();
					s_defaultSkin.name = "GameSkin";
				}

				return s_defaultSkin;
			}
			set { s_skin = value; }
		}

		/// <summary>
		/// While false, controls are drawn disabled: they answer no click, typing or value.
		/// </summary>
		public static bool enabled
		{
			get { return s_enabled; }
			set { s_enabled = value; }
		}

		public static Color color
		{
			get { return s_color; }
			set { s_color = value; }
		}

		public static Color contentColor
		{
			get { return s_contentColor; }
			set { s_contentColor = value; }
		}

		public static Color backgroundColor
		{
			get { return s_backgroundColor; }
			set { s_backgroundColor = value; }
		}

		/// <summary>
		/// Whether a control changed its value (or a button was pressed) in this frame's GUI.
		/// </summary>
		public static bool changed
		{
			get { return s_changed; }
			set { s_changed = value; }
		}

		public static int depth
		{
			get { return s_depth; }
			set { s_depth = value; }
		}

		public static Matrix4x4 matrix
		{
			get { return s_matrix; }
			set { s_matrix = value; }
		}

		#endregion

		#region Controls

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			EngineHost.DrawControl("label", text, style);
		}

		public static void Label(Rect position, GUIContent content)
		{
			EngineHost.DrawControl("label", content.Caption, skin.label);
		}

		public static void Label(Rect position, Texture image)
		{
			EngineHost.DrawControl("label", image == null ? string.Empty : image.name, skin.label);
		}

		public static void Box(Rect position, string text)
		{
			Box(position, text, skin.box);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			EngineHost.DrawControl("box", text, style);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return DoButton(text, style);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return DoToggle(value, text, skin.toggle);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return DoToggle(value, text, style);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return DoSlider(value, leftValue, rightValue, skin.horizontalSlider);
		}

		public static string TextField(Rect position, string text)
		{
			return DoTextField(text, -1, skin.textField);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return DoTextField(text, maxLength, skin.textField);
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			return DoTextField(text, maxLength, style);
		}

		/// <summary>
		/// Records the texture by its name; a missing texture draws nothing, with Unity's warning.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}

			EngineHost.DrawControl("texture", image.name, null);
		}

		#endregion

		#region Groups and focus

		public static void BeginGroup(Rect position)
		{
			OpenGroup(kClip);
		}

		public static void EndGroup()
		{
			CloseGroup(kClip);
		}

		/// <summary>
		/// Names the next control drawn, so that FocusControl can find it.
		/// </summary>
		public static void SetNextControlName(string name)
		{
			s_nextControlName = name;
		}

		/// <summary>
		/// Gives the keyboard to the control of that name: the text field that the host's typing goes to.
		/// </summary>
		public static void FocusControl(string name)
		{
			s_focusedControl = name;
		}

		public static string GetNameOfFocusedControl()
		{
			return s_focusedControl == null ? string.Empty : s_focusedControl;
		}

		#endregion

		#region The controls' work

		internal static bool DoButton(string text, GUIStyle style)
		{
			EngineHost.GuiControl control = EngineHost.DrawControl("button", text, style);
			if (EngineHost.AnswerClick(control))
			{
				s_changed = true;
				return true;
			}

			return false;
		}

		/// <summary>
		/// A click flips the value; the record keeps the value the toggle returns.
		/// </summary>
		internal static bool DoToggle(bool value, string text, GUIStyle style)
		{
			EngineHost.GuiControl control = EngineHost.DrawControl("toggle", text, style);
			if (EngineHost.AnswerClick(control))
			{
				value = !value;
				s_changed = true;
			}

			control.Value = value;
			return value;
		}

		/// <summary>
		/// The host's value is kept within the slider's range (leftValue may be the larger end).
		/// </summary>
		internal static float DoSlider(float value, float leftValue, float rightValue, GUIStyle style)
		{
			EngineHost.GuiControl control = EngineHost.DrawControl("slider", string.Empty, style);
			float wanted;
			if (EngineHost.AnswerSlider(control, out wanted))
			{
				wanted = Mathf.Clamp(wanted, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
				if (wanted != value)
				{
					value = wanted;
					s_changed = true;
				}
			}

			control.Value = value;
			return value;
		}

		/// <summary>
		/// A single-line field: typed line breaks are dropped, '\b' removes the last character, and
		/// the text never grows past maxLength (-1: no limit).
		/// </summary>
		internal static string DoTextField(string text, int maxLength, GUIStyle style)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (maxLength >= 0 && text.Length > maxLength)
			{
				text = text.Substring(0, maxLength);
			}

			EngineHost.GuiControl control = EngineHost.DrawControl("textfield", string.Empty, style);
			string typed;
			if (EngineHost.AnswerTyping(control, out typed))
			{
				string edited = text;
				foreach (char c in typed)
				{
					if (c == '\b')
					{
						if (edited.Length > 0)
						{
							edited = edited.Substring(0, edited.Length - 1);
						}
					}
					else if (c != '\n' && c != '\r' && (maxLength < 0 || edited.Length < maxLength))
					{
						edited += c;
					}
				}

				if (edited != text)
				{
					text = edited;
					s_changed = true;
				}
			}

			control.Value = text;
			return text;
		}

		/// <summary>
		/// The name given by SetNextControlName, for the control being drawn (once).
		/// </summary>
		internal static string TakeNextControlName()
		{
			string name = s_nextControlName;
			s_nextControlName = null;
			return name;
		}

		internal static string FocusedControl
		{
			get { return s_focusedControl; }
			set { s_focusedControl = value; }
		}

		#endregion

		#region Groups' balance

		internal static void OpenLayoutGroup()
		{
			OpenGroup(kLayoutGroup);
		}

		internal static void CloseLayoutGroup()
		{
			CloseGroup(kLayoutGroup);
		}

		internal static void OpenArea()
		{
			OpenGroup(kArea);
		}

		internal static void CloseArea()
		{
			CloseGroup(kArea);
		}

		private static void OpenGroup(string kind)
		{
			s_openGroups.Add(kind);
		}

		/// <summary>
		/// An End without its Begin gets Unity's error; the GUI goes on.
		/// </summary>
		private static void CloseGroup(string kind)
		{
			if (s_openGroups.Count == 0)
			{
				Debug.LogError("GUI Error: You are popping more GUIClips than you are pushing. Make sure they are balanced.");
				return;
			}

			if (s_openGroups[s_openGroups.Count - 1] != kind)
			{
				Debug.LogError("GUILayout: Mismatched LayoutGroup.");
			}

			s_openGroups.RemoveAt(s_openGroups.Count - 1);
		}

		#endregion

		#region Frames

		/// <summary>
		/// The start of a GUI frame: the state goes back to Unity's start (default skin, enabled,
		/// white, identity matrix, nothing changed). Depth and focus are kept.
		/// </summary>
		internal static void BeginFrame()
		{
			s_skin = null;
			s_enabled = true;
			s_color = Color.white;
			s_contentColor = Color.white;
			s_backgroundColor = Color.white;
			s_changed = false;
			s_matrix = Matrix4x4.identity;
			s_nextControlName = null;
			s_openGroups.Clear();
		}

		internal static void EndFrame()
		{
			if (s_openGroups.Count > 0)
			{
				Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced.");
			}
		}

		internal static void Reset()
		{
			BeginFrame();
			s_defaultSkin = null;
			s_depth = 0;
			s_focusedControl = null;
		}

		#endregion
	}
}
