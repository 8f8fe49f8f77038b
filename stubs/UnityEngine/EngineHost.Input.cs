// Stand-in for the Unity engine (UnityEngine), which cannot be had here. NOT Unity API: the host
// side of the mouse and the keyboard, which plays the player's hand: it queues moves, presses and
// releases, and feeds them to Input one change a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		private const float kInputFrameSeconds = 1f / 30f;

		private enum InputEventKind
		{
			Move,
			MouseDown,
			MouseUp,
			KeyDown,
			KeyUp
		}

		private struct InputEvent
		{
			public InputEventKind kind;
			public Vector2 position;
			public int button;
			public KeyCode key;
		}

		private static Queue<InputEvent> s_inputEvents = new Queue<InputEvent>();

		#region Queuing

		/// <summary>
		/// Moves the mouse to a screen point (pixels, origin bottom left) in the next frame, or with
		/// the press or release queued after it.
		/// </summary>
		public static void MoveMouse(Vector2 screenPoint)
		{
			InputEvent e = new InputEvent();
			e.kind = InputEventKind.Move;
			e.position = screenPoint;
			s_inputEvents.Enqueue(e);
		}

		/// <summary>
		/// Presses a mouse button (0 left, 1 right, 2 middle) in a frame of its own.
		/// </summary>
		public static void PressMouse(int button)
		{
			QueueButton(InputEventKind.MouseDown, button);
		}

		/// <summary>
		/// Releases a mouse button in a frame of its own.
		/// </summary>
		public static void ReleaseMouse(int button)
		{
			QueueButton(InputEventKind.MouseUp, button);
		}

		/// <summary>
		/// Presses a key: it goes down in the next frame that takes a change and up in the one after.
		/// Runs no frame itself.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			InputEvent e = new InputEvent();
			e.kind = InputEventKind.KeyDown;
			e.key = key;
			s_inputEvents.Enqueue(e);
			e.kind = InputEventKind.KeyUp;
			s_inputEvents.Enqueue(e);
		}

		private static void QueueButton(InputEventKind kind, int button)
		{
			if (!Input.IsMouseButton(button))
			{
				throw new ArgumentOutOfRangeException("button", "Mouse buttons are 0, 1 and 2.");
			}

			InputEvent e = new InputEvent();
			e.kind = kind;
			e.button = button;
			s_inputEvents.Enqueue(e);
		}

		#endregion

		#region Clicking and dragging

		/// <summary>
		/// A left click at a screen point: move and press, one frame, release, one frame.
		/// </summary>
		public static void ClickScreen(Vector2 screenPoint)
		{
			MoveMouse(screenPoint);
			PressMouse(0);
			Step(kInputFrameSeconds);
			ReleaseMouse(0);
			Step(kInputFrameSeconds);
		}

		/// <summary>
		/// A left click where the main camera shows the world point.
		/// </summary>
		public static void ClickWorld(Vector3 worldPoint)
		{
			ClickScreen(ScreenPointOf(worldPoint));
		}

		/// <summary>
		/// A left-button drag between world points: press at from (one frame), steps frames moving
		/// evenly to to, then release (one frame).
		/// </summary>
		public static void DragWorld(Vector3 from, Vector3 to, int steps)
		{
			if (steps < 1)
			{
				steps = 1;
			}

			MoveMouse(ScreenPointOf(from));
			PressMouse(0);
			Step(kInputFrameSeconds);
			for (int i = 1; i <= steps; i++)
			{
				MoveMouse(ScreenPointOf(Vector3.Lerp(from, to, (float)i / steps)));
				Step(kInputFrameSeconds);
			}

			ReleaseMouse(0);
			Step(kInputFrameSeconds);
		}

		private static Vector2 ScreenPointOf(Vector3 worldPoint)
		{
			Camera main = Camera.main;
			if (main == null)
			{
				throw new InvalidOperationException("No main camera (an enabled Camera on an active object tagged \"MainCamera\") to click through.");
			}

			return main.WorldToScreenPoint(worldPoint);
		}

		#endregion

		#region Frames

		/// <summary>
		/// Applies the queued moves up to the next press or release and that one change, so each
		/// change has a frame of its own; a change that alters nothing takes no frame.
		/// </summary>
		static partial void BeginInputFrame()
		{
			Input.BeginFrame();
			while (s_inputEvents.Count > 0)
			{
				InputEvent e = s_inputEvents.Dequeue();
				bool changed = false;
				switch (e.kind)
				{
					case InputEventKind.Move:
						Input.SetMousePosition(e.position);
						break;
					case InputEventKind.MouseDown:
						changed = Input.SetMouseButton(e.button, true);
						break;
					case InputEventKind.MouseUp:
						changed = Input.SetMouseButton(e.button, false);
						break;
					case InputEventKind.KeyDown:
						changed = Input.SetKey(e.key, true);
						break;
					case InputEventKind.KeyUp:
						changed = Input.SetKey(e.key, false);
						break;
				}

				if (changed)
				{
					break;
				}
			}
		}

		static partial void ResetInput()
		{
			s_inputEvents.Clear();
			Input.Reset();
			Physics.Reset();
		}

		#endregion
	}
}
