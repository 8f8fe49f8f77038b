// Stand-in for the Unity engine (UnityEngine), which cannot be had here. NOT Unity API: the host
// side of the GUI: the record of the controls drawn, and the player's clicks, typing and slider
// values given to them by name.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>
		/// How long ClickControl, TypeInto and SlideTo wait for a control to answer, in game time.
		/// </summary>
		private const float kAnswerSeconds = 3f;

		/// <summary>
		/// A control drawn in a GUI frame (host side, not Unity API).
		/// </summary>
		public sealed class GuiControl
		{
			internal string m_controlName;

			/// <summary>
			/// "button", "toggle", "textfield", "slider", "label", "box" or "texture".
			/// </summary>
			public string Kind { get; internal set; }

			/// <summary>
			/// The text shown (a texture's name for an image); "" for none.
			/// </summary>
			public string Text { get; internal set; }

			/// <summary>
			/// The style's name; "" for none.
			/// </summary>
			public string Style { get; internal set; }

			/// <summary>
			/// GUI.enabled when it was drawn: a disabled control answers nothing.
			/// </summary>
			public bool Enabled { get; internal set; }

			/// <summary>
			/// A toggle's bool, a slider's float, a text field's text, as the control returned them;
			/// null for the others.
			/// </summary>
			public object Value { get; internal set; }

			/// <summary>
			/// The text if any, else the style name, else the kind; "#2", "#3"... added to the later
			/// controls of a frame that share one.
			/// </summary>
			public string Name { get; internal set; }

			public override string ToString()
			{
				StringBuilder line = new StringBuilder("[");
				line.Append(Kind);
				if (Kind == "toggle")
				{
					line.Append((bool)Value ? " on" : " off");
				}
				else if (Kind == "slider")
				{
					line.Append(" ").Append(((float)Value).ToString("0.00", CultureInfo.InvariantCulture));
				}
				else if (Kind == "textfield")
				{
					line.Append(" \"").Append((string)Value).Append("\"");
				}

				line.Append("] ").Append(Name);
				if (!Enabled)
				{
					line.Append(" (disabled)");
				}

				return line.ToString();
			}
		}

		private enum GuiRequestKind
		{
			Click,
			Slide,
			Type
		}

		/// <summary>
		/// Something the player does to a control, waiting for the control to be drawn.
		/// </summary>
		private sealed class GuiRequest
		{
			internal GuiRequestKind m_kind;
			internal string m_name;
			internal float m_value;
			internal string m_text;
			internal bool m_answered;
		}

		private static List<GuiControl> s_drawnControls = new List<GuiControl>();
		private static List<GuiControl> s_lastControls = new List<GuiControl>();
		private static Dictionary<string, int> s_controlNameCounts = new Dictionary<string, int>();
		private static List<GuiRequest> s_guiRequests = new List<GuiRequest>();

		#region The record

		/// <summary>
		/// The controls drawn in the last completed GUI frame, in order.
		/// </summary>
		public static IList<GuiControl> Controls
		{
			get { return new ReadOnlyCollection<GuiControl>(s_lastControls); }
		}

		/// <summary>
		/// The last frame's controls, one a line: "[button] Play", "[toggle on] toggle#2",
		/// "[slider 0.50] horizontalslider", "[textfield "Bob"] textfield", "... (disabled)".
		/// </summary>
		public static string DescribeControls()
		{
			List<string> lines = new List<string>();
			foreach (GuiControl control in s_lastControls)
			{
				lines.Add(control.ToString());
			}

			return string.Join("\n", lines.ToArray());
		}

		/// <summary>
		/// Records a control being drawn and names it.
		/// </summary>
		internal static GuiControl DrawControl(string kind, string text, GUIStyle style)
		{
			GuiControl control = new GuiControl();
			control.Kind = kind;
			control.Text = text == null ? string.Empty : text;
			control.Style = style == null ? string.Empty : style.name;
			control.Enabled = GUI.enabled;
			control.m_controlName = GUI.TakeNextControlName();

			string name = control.Text.Length > 0 ? control.Text : (control.Style.Length > 0 ? control.Style : kind);
			int count;
			s_controlNameCounts.TryGetValue(name, out count);
			count++;
			s_controlNameCounts[name] = count;
			control.Name = count == 1 ? name : name + "#" + count;

			s_drawnControls.Add(control);
			return control;
		}

		#endregion

		#region The player's requests

		/// <summary>
		/// Clicks the control of that name when it is next drawn enabled (a button returns true, a
		/// toggle its flipped value): frames of 1/30 s run until a control answered or 3 s of game
		/// time passed; an unanswered click is dropped. Returns whether it was answered.
		/// </summary>
		public static bool ClickControl(string name)
		{
			return RunUntilAnswered(Queue(GuiRequestKind.Click, name, 0f, null));
		}

		/// <summary>
		/// Types into the focused text field (GUI.SetNextControlName + GUI.FocusControl), else the
		/// first text field drawn ('\b' removes the last character): frames run until a text field
		/// took it (at most 3 s of game time).
		/// </summary>
		public static bool TypeInto(string text)
		{
			return RunUntilAnswered(Queue(GuiRequestKind.Type, null, 0f, text));
		}

		/// <summary>
		/// Sets the slider of that name when it is next drawn enabled (kept within its range):
		/// frames run until the slider took it (at most 3 s of game time).
		/// </summary>
		public static bool SlideTo(string name, float value)
		{
			return RunUntilAnswered(Queue(GuiRequestKind.Slide, name, value, null));
		}

		private static GuiRequest Queue(GuiRequestKind kind, string name, float value, string text)
		{
			GuiRequest request = new GuiRequest();
			request.m_kind = kind;
			request.m_name = name;
			request.m_value = value;
			request.m_text = text == null ? string.Empty : text;
			s_guiRequests.Add(request);
			return request;
		}

		private static bool RunUntilAnswered(GuiRequest request)
		{
			float end = Time.time + kAnswerSeconds;
			while (!request.m_answered && Time.time < end - 0.0001f && !QuitRequested)
			{
				Step(kInputFrameSeconds);
			}

			if (!request.m_answered)
			{
				s_guiRequests.Remove(request);
			}

			return request.m_answered;
		}

		internal static bool AnswerClick(GuiControl control)
		{
			return Take(control, GuiRequestKind.Click) != null;
		}

		internal static bool AnswerSlider(GuiControl control, out float value)
		{
			GuiRequest request = Take(control, GuiRequestKind.Slide);
			value = request == null ? 0f : request.m_value;
			return request != null;
		}

		/// <summary>
		/// While a text field that has the focus is being drawn, typing goes to it only; otherwise
		/// to the first text field drawn, which then takes the focus as a player's click would.
		/// </summary>
		internal static bool AnswerTyping(GuiControl control, out string typed)
		{
			typed = null;
			GuiRequest request = null;
			foreach (GuiRequest pending in s_guiRequests)
			{
				if (pending.m_kind == GuiRequestKind.Type)
				{
					request = pending;
					break;
				}
			}

			if (request == null || !control.Enabled)
			{
				return false;
			}

			string focus = GUI.FocusedControl;
			if (control.m_controlName != focus && !string.IsNullOrEmpty(focus) && (HasFocusedField(s_lastControls, focus) || HasFocusedField(s_drawnControls, focus)))
			{
				return false;
			}

			s_guiRequests.Remove(request);
			request.m_answered = true;
			typed = request.m_text;
			GUI.FocusedControl = control.m_controlName;
			return true;
		}

		private static bool HasFocusedField(List<GuiControl> controls, string focus)
		{
			foreach (GuiControl control in controls)
			{
				if (control.Kind == "textfield" && control.Enabled && control.m_controlName == focus)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The first pending request of that kind for the control's name; an enabled control
		/// answers it and it is gone.
		/// </summary>
		private static GuiRequest Take(GuiControl control, GuiRequestKind kind)
		{
			if (!control.Enabled)
			{
				return null;
			}

			foreach (GuiRequest request in s_guiRequests)
			{
				if (request.m_kind == kind && request.m_name == control.Name)
				{
					s_guiRequests.Remove(request);
					request.m_answered = true;
					return request;
				}
			}

			return null;
		}

		#endregion

		#region Frames

		/// <summary>
		/// The GUI state goes back to its start and the frame's event is made from the keyboard:
		/// the key that went down, else the one that went up, else a repaint. Unity calls OnGUI
		/// once per event (layout, each input event, repaint); here OnGUI runs once per frame, and
		/// that one pass both handles the frame's event and draws.
		/// </summary>
		static partial void BeginGUIFrame()
		{
			GUI.BeginFrame();
			Event.current = Event.FromKeys(Input.s_keyDownThisFrame, Input.s_keyUpThisFrame);
		}

		/// <summary>
		/// The frame's controls become the record and the next frame's record starts empty;
		/// outside OnGUI there is no event, as in Unity.
		/// </summary>
		static partial void EndGUIFrame()
		{
			GUI.EndFrame();
			s_lastControls = s_drawnControls;
			s_drawnControls = new List<GuiControl>();
			s_controlNameCounts.Clear();
			Event.current = null;
		}

		static partial void ResetGUI()
		{
			s_drawnControls = new List<GuiControl>();
			s_lastControls = new List<GuiControl>();
			s_controlNameCounts.Clear();
			s_guiRequests.Clear();
			GUI.Reset();
			Event.current = null;
		}

		#endregion
	}
}
