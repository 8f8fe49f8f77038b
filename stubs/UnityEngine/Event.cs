// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the GUI event (Event, EventType).
namespace UnityEngine
{
	/// <summary>
	/// The kinds of GUI event, with Unity's numbers.
	/// </summary>
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7,
		Layout = 8,
		Used = 12
	}

	/// <summary>
	/// The GUI event being handled. The host builds one per frame from the keyboard (see
	/// EngineHost.BeginGUIFrame); outside OnGUI there is none, as in Unity.
	/// </summary>
	public sealed class Event
	{
		private static Event s_current;

		private EventType m_type = EventType.Repaint;
		private KeyCode m_keyCode = KeyCode.None;

		public Event()
		{
		}

		public static Event current
		{
			get { return s_current; }
			set { s_current = value; }
		}

		public EventType type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public KeyCode keyCode
		{
			get { return m_keyCode; }
			set { m_keyCode = value; }
		}

		/// <summary>
		/// Marks the event as handled: the controls and scripts after this one see a Used event.
		/// </summary>
		public void Use()
		{
			m_type = EventType.Used;
		}

		/// <summary>
		/// The event of a frame: the key that went down, else the key that went up, else a repaint.
		/// </summary>
		internal static Event FromKeys(KeyCode down, KeyCode up)
		{
			Event e = new Event();
			if (down != KeyCode.None)
			{
				e.m_type = EventType.KeyDown;
				e.m_keyCode = down;
			}
			else if (up != KeyCode.None)
			{
				e.m_type = EventType.KeyUp;
				e.m_keyCode = up;
			}

			return e;
		}
	}
}
