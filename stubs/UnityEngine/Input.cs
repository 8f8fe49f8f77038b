// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the mouse and the keyboard as the game reads them.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The state of the mouse and keyboard in the current frame, fed by the host (EngineHost.MoveMouse,
	/// PressMouse, ReleaseMouse, PressKey). A "Down" query is true only in the frame that change
	/// took effect. There is no touch screen.
	/// </summary>
	public sealed class Input
	{
		private const int kMouseButtons = 3;

		/// <summary>The key that went down this frame (KeyCode.None when none); read by the GUI for Event.current.</summary>
		internal static KeyCode s_keyDownThisFrame = KeyCode.None;

		/// <summary>The key that went up this frame (KeyCode.None when none).</summary>
		internal static KeyCode s_keyUpThisFrame = KeyCode.None;

		private static Vector3 s_mousePosition = Vector3.zero;
		private static bool[] s_buttons = new bool[kMouseButtons];
		private static int s_buttonDownThisFrame = -1;
		private static List<KeyCode> s_keysHeld = new List<KeyCode>();
		private static bool s_multiTouchEnabled = true;

		/// <summary>
		/// The mouse in screen pixels, origin at the bottom left; z is 0.
		/// </summary>
		public static Vector3 mousePosition
		{
			get { return s_mousePosition; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool multiTouchEnabled
		{
			get { return s_multiTouchEnabled; }
			set { s_multiTouchEnabled = value; }
		}

		#region Mouse

		/// <summary>Whether the button (0 left, 1 right, 2 middle) is held.</summary>
		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < kMouseButtons && s_buttons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && s_buttonDownThisFrame == button;
		}

		#endregion

		#region Engine side

		/// <summary>
		/// A new frame: the changes of the last one are no longer "Down" or "Up".
		/// </summary>
		internal static void BeginFrame()
		{
			s_keyDownThisFrame = KeyCode.None;
			s_keyUpThisFrame = KeyCode.None;
			s_buttonDownThisFrame = -1;
		}

		internal static void SetMousePosition(Vector2 screenPoint)
		{
			s_mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0f);
		}

		/// <summary>
		/// Presses or releases a mouse button in this frame; false when it already was so.
		/// </summary>
		internal static bool SetMouseButton(int button, bool down)
		{
			if (s_buttons[button] == down)
			{
				return false;
			}

			s_buttons[button] = down;
			if (down)
			{
				s_buttonDownThisFrame = button;
			}

			return true;
		}

		/// <summary>
		/// Presses or releases a key in this frame; false when it already was so.
		/// </summary>
		internal static bool SetKey(KeyCode key, bool down)
		{
			if (s_keysHeld.Contains(key) == down)
			{
				return false;
			}

			if (down)
			{
				s_keysHeld.Add(key);
				s_keyDownThisFrame = key;
			}
			else
			{
				s_keysHeld.Remove(key);
				s_keyUpThisFrame = key;
			}

			return true;
		}

		internal static bool IsMouseButton(int button)
		{
			return button >= 0 && button < kMouseButtons;
		}

		internal static void Reset()
		{
			BeginFrame();
			s_mousePosition = Vector3.zero;
			s_buttons = new bool[kMouseButtons];
			s_keysHeld.Clear();
			s_multiTouchEnabled = true;
		}

		#endregion
	}
}
