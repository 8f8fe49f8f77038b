// Stand-in for the Unity engine (UnityEngine), which cannot be had here: cameras and the conversions between world, viewport and screen points.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A camera that draws nothing but maps points as Unity's does: it looks along its transform's
	/// forward (+z), its viewport (0..1) covers rect of the screen, and a screen or viewport point's
	/// z is the distance in front of the camera. Orthographic: orthographicSize is half the view's
	/// height in world units. Perspective: fieldOfView is the vertical angle in degrees.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		private const string kMainCameraTag = "MainCamera";

		private bool m_orthographic;
		private float m_orthographicSize = 5f;
		private float m_fieldOfView = 60f;
		private float m_nearClipPlane = 0.3f;
		private float m_farClipPlane = 1000f;
		private float m_depth;
		private int m_cullingMask = -1;
		private Color m_backgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 0f);
		// The normalized viewport rect, kept in doubles so pixel rects set on it come back exact.
		private double m_rectX;
		private double m_rectY;
		private double m_rectWidth = 1.0;
		private double m_rectHeight = 1.0;
		private float m_aspect;
		private bool m_aspectSet;

		#region Finding

		/// <summary>
		/// The first enabled camera on an active object tagged "MainCamera", or null.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in ActiveCameras())
				{
					if (camera.CompareTag(kMainCameraTag))
					{
						return camera;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Every enabled camera on an active object.
		/// </summary>
		public static Camera[] allCameras
		{
			get { return ActiveCameras().ToArray(); }
		}

		private static List<Camera> ActiveCameras()
		{
			List<Camera> found = new List<Camera>();
			foreach (Object o in FindObjectsOfType(typeof(Camera)))
			{
				Camera camera = (Camera)o;
				if (camera.enabled)
				{
					found.Add(camera);
				}
			}

			return found;
		}

		#endregion

		#region Settings

		public bool orthographic
		{
			get { return m_orthographic; }
			set { m_orthographic = value; }
		}

		public float orthographicSize
		{
			get { return m_orthographicSize; }
			set { m_orthographicSize = value; }
		}

		public float fieldOfView
		{
			get { return m_fieldOfView; }
			set { m_fieldOfView = value; }
		}

		public float nearClipPlane
		{
			get { return m_nearClipPlane; }
			set { m_nearClipPlane = value; }
		}

		public float farClipPlane
		{
			get { return m_farClipPlane; }
			set { m_farClipPlane = value; }
		}

		public float depth
		{
			get { return m_depth; }
			set { m_depth = value; }
		}

		public int cullingMask
		{
			get { return m_cullingMask; }
			set { m_cullingMask = value; }
		}

		public Color backgroundColor
		{
			get { return m_backgroundColor; }
			set { m_backgroundColor = value; }
		}

		/// <summary>
		/// Where the camera draws, as a fraction of the screen: (0, 0, 1, 1) is the whole screen.
		/// </summary>
		public Rect rect
		{
			get { return new Rect((float)m_rectX, (float)m_rectY, (float)m_rectWidth, (float)m_rectHeight); }
			set
			{
				m_rectX = value.x;
				m_rectY = value.y;
				m_rectWidth = value.width;
				m_rectHeight = value.height;
			}
		}

		/// <summary>
		/// Where the camera draws, in screen pixels: rect scaled by the screen's size.
		/// </summary>
		public Rect pixelRect
		{
			get
			{
				double width = Screen.width;
				double height = Screen.height;
				return new Rect((float)(m_rectX * width), (float)(m_rectY * height), (float)(m_rectWidth * width), (float)(m_rectHeight * height));
			}
			set
			{
				double width = Screen.width;
				double height = Screen.height;
				m_rectX = value.x / width;
				m_rectY = value.y / height;
				m_rectWidth = value.width / width;
				m_rectHeight = value.height / height;
			}
		}

		/// <summary>
		/// Width over height of the view: the pixel rect's, until it is set.
		/// </summary>
		public float aspect
		{
			get { return (float)Aspect(); }
			set
			{
				m_aspect = value;
				m_aspectSet = true;
			}
		}

		#endregion

		#region Conversions

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreen(WorldToViewport(position));
		}

		/// <summary>
		/// The world point at a screen point; its z is the distance in front of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorld(ScreenToViewport(position));
		}

		/// <summary>
		/// The ray from the near plane through the screen point: along forward for an orthographic
		/// camera, away from the camera's position for a perspective one.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, m_nearClipPlane));
			Vector3 direction = m_orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, direction);
		}

		#endregion

		#region Projection

		// The maths runs in doubles so that whole pixels and world units map to each other exactly.

		private double Aspect()
		{
			if (m_aspectSet)
			{
				return m_aspect;
			}

			return (m_rectWidth * Screen.width) / (m_rectHeight * Screen.height);
		}

		/// <summary>Half the view's height at the distance depth in front of the camera.</summary>
		private double HalfHeight(double depth)
		{
			if (m_orthographic)
			{
				return m_orthographicSize;
			}

			return depth * Math.Tan(m_fieldOfView * Math.PI / 360.0);
		}

		private double[] WorldToViewport(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			double halfHeight = HalfHeight(local.z);
			double halfWidth = halfHeight * Aspect();
			return new double[] { 0.5 + 0.5 * local.x / halfWidth, 0.5 + 0.5 * local.y / halfHeight, local.z };
		}

		private Vector3 ViewportToWorld(double[] viewport)
		{
			double halfHeight = HalfHeight(viewport[2]);
			double halfWidth = halfHeight * Aspect();
			Vector3 local = new Vector3((float)((viewport[0] - 0.5) * 2.0 * halfWidth), (float)((viewport[1] - 0.5) * 2.0 * halfHeight), (float)viewport[2]);
			return transform.position + transform.rotation * local;
		}

		private double[] ScreenToViewport(Vector3 position)
		{
			double width = Screen.width;
			double height = Screen.height;
			return new double[] { (position.x - m_rectX * width) / (m_rectWidth * width), (position.y - m_rectY * height) / (m_rectHeight * height), position.z };
		}

		private Vector3 ViewportToScreen(double[] viewport)
		{
			double width = Screen.width;
			double height = Screen.height;
			return new Vector3((float)(m_rectX * width + viewport[0] * m_rectWidth * width), (float)(m_rectY * height + viewport[1] * m_rectHeight * height), (float)viewport[2]);
		}

		#endregion
	}
}
