using System;
using UnityEngine;

/// <summary>
/// The world input layer: each frame it finds the object under the mouse (through the cameras,
/// the front one first, on the input layers) and sends it OnInputDown when the left button goes
/// down, OnInputUp when it comes up, with the world position; while the button is held the
/// pressed object gets OnInputDrag. An interloper sees each of these first and may swallow it.
/// A press in progress when the skippable lockout begins is let go: its drag and release are not
/// sent. One instance lives in the title scene and is kept across scene loads.
/// </summary>
[AddComponentMenu("Input/Hybrid Input")]
public class HybridInput : MonoBehaviour, ILockoutWatcher
{
	private static HybridInput s_instance;

	private static IInputInterloper s_interloper;
	private static GameObject s_lastHovered;
	private static GameObject s_pressed;
	private static Camera s_dragCamera;
	private static bool s_dragging;
	private static Vector2 s_lastInputPosition;
	private static Vector2 s_touchscreenOffset;

	#region Properties

	/// <summary>
	/// True from the frame the left button goes down until the frame it comes up or is let go.
	/// </summary>
	public static bool Dragging
	{
		get { return s_dragging; }
	}

	/// <summary>
	/// The object under the input this frame, or null.
	/// </summary>
	public static GameObject LastHovered
	{
		get { return s_lastHovered; }
	}

	/// <summary>
	/// Where the input is, in the world of the camera it is seen through (during a drag, the
	/// camera of the press).
	/// </summary>
	public static Vector2 LastInputPosition
	{
		get { return s_lastInputPosition; }
	}

	/// <summary>
	/// Added to a touch's position, so a finger does not cover what it drags; a mouse has none.
	/// </summary>
	public static Vector2 TouchscreenOffset
	{
		get { return s_touchscreenOffset; }
		set { s_touchscreenOffset = value; }
	}

	public static IInputInterloper CurrentInterloper
	{
		get { return s_interloper; }
	}

	#endregion

	/// <summary>
	/// Puts an interloper in front of all world input; null removes it.
	/// </summary>
	public static void RegisterInterloper(IInputInterloper interloper)
	{
		s_interloper = interloper;
	}

	protected void Awake()
	{
		if (s_instance)
		{
			return;
		}

		s_instance = this;
		DontDestroyOnLoad(gameObject);
		SkippableLockout.RegisterWatcher(this);
	}

	public void OnLockoutEnable()
	{
		s_dragging = false;
		s_pressed = null;
	}

	public void OnLockoutDisable()
	{
	}

	protected void Update()
	{
		if (s_instance != this)
		{
			return;
		}

		Camera camera;
		GameObject hit = Pick(Input.mousePosition, out camera);
		s_lastHovered = hit;
		if (s_dragging && s_dragCamera)
		{
			camera = s_dragCamera;
		}

		if (camera)
		{
			s_lastInputPosition = camera.ScreenToWorldPoint(Input.mousePosition);
			if (Input.touchCount > 0)
			{
				s_lastInputPosition += s_touchscreenOffset;
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			s_dragging = true;
			s_pressed = hit;
			s_dragCamera = camera;
			if (s_interloper == null || !s_interloper.InputDown(s_lastInputPosition, hit))
			{
				Send(hit, "OnInputDown");
			}
		}
		else if (s_dragging && Input.GetMouseButton(0))
		{
			if (s_interloper == null || !s_interloper.InputDrag(s_lastInputPosition, s_pressed))
			{
				Send(s_pressed, "OnInputDrag");
			}
		}
		else if (s_dragging)
		{
			s_dragging = false;
			s_pressed = null;
			if (s_interloper == null || !s_interloper.InputUp(s_lastInputPosition, hit))
			{
				Send(hit, "OnInputUp");
			}
		}
	}

	private static void Send(GameObject target, string message)
	{
		if (target)
		{
			target.SendMessage(message, s_lastInputPosition, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The object under a screen point: the cameras whose view holds the point are tried from the
	/// front (highest depth) back, each against the input layers it shows. camera is the one that
	/// hit, else the main camera.
	/// </summary>
	private static GameObject Pick(Vector3 screenPoint, out Camera camera)
	{
		Camera[] cameras = Camera.allCameras;
		Array.Sort(cameras, delegate(Camera a, Camera b) { return b.depth.CompareTo(a.depth); });
		foreach (Camera candidate in cameras)
		{
			RaycastHit hitInfo;
			if (candidate.pixelRect.Contains(screenPoint)
				&& Physics.Raycast(candidate.ScreenPointToRay(screenPoint), out hitInfo, Mathf.Infinity, candidate.cullingMask & Layer.kInputMask))
			{
				camera = candidate;
				return hitInfo.collider.gameObject;
			}
		}

		camera = Camera.main;
		return null;
	}
}
