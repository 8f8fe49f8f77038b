// Stand-in for the Unity engine (UnityEngine), which cannot be had here: colliders, the shapes that raycasts and rigidbodies meet.
namespace UnityEngine
{
	/// <summary>
	/// The base of the collider shapes. Not a Behaviour, but it can be switched off: a disabled
	/// collider, or one on an inactive object, is met by no raycast and no rigidbody.
	/// </summary>
	public class Collider : Component
	{
		private bool m_enabled = true;
		private bool m_isTrigger;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>
		/// A trigger is met by raycasts but blocks no rigidbody and has no collisions.
		/// </summary>
		public bool isTrigger
		{
			get { return m_isTrigger; }
			set { m_isTrigger = value; }
		}

		/// <summary>
		/// The axis-aligned box around the shape, in world space.
		/// </summary>
		public Bounds bounds
		{
			get { return WorldBounds(); }
		}

		/// <summary>
		/// The rigidbody on this object or the nearest parent that has one, or null.
		/// </summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Whether raycasts and rigidbodies meet it now.
		/// </summary>
		internal bool Live
		{
			get { return m_enabled && m_gameObject.active && !m_gameObject.m_destroyed; }
		}

		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		/// <summary>
		/// Where the ray enters the shape: false when it misses or starts inside.
		/// </summary>
		internal bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
		{
			Bounds box = WorldBounds();
			normal = Vector3.zero;
			if (!box.IntersectRay(ray, out distance) || distance < 0f)
			{
				return false;
			}

			normal = FaceNormal(box, ray.GetPoint(distance));
			return true;
		}

		/// <summary>
		/// The outward normal of the box face nearest the point on its surface.
		/// </summary>
		private static Vector3 FaceNormal(Bounds box, Vector3 point)
		{
			Vector3 min = box.min;
			Vector3 max = box.max;
			Vector3 normal = new Vector3(-1f, 0f, 0f);
			float best = Mathf.Abs(point.x - min.x);
			Check(Mathf.Abs(max.x - point.x), new Vector3(1f, 0f, 0f), ref best, ref normal);
			Check(Mathf.Abs(point.y - min.y), new Vector3(0f, -1f, 0f), ref best, ref normal);
			Check(Mathf.Abs(max.y - point.y), new Vector3(0f, 1f, 0f), ref best, ref normal);
			Check(Mathf.Abs(point.z - min.z), new Vector3(0f, 0f, -1f), ref best, ref normal);
			Check(Mathf.Abs(max.z - point.z), new Vector3(0f, 0f, 1f), ref best, ref normal);
			return normal;
		}

		private static void Check(float gap, Vector3 faceNormal, ref float best, ref Vector3 normal)
		{
			if (gap < best)
			{
				best = gap;
				normal = faceNormal;
			}
		}
	}

	/// <summary>
	/// A box of center and size in the object's local space; in world space it is met as the
	/// axis-aligned box around its transformed corners.
	/// </summary>
	public sealed class BoxCollider : Collider
	{
		private Vector3 m_center = Vector3.zero;
		private Vector3 m_size = Vector3.one;

		public Vector3 center
		{
			get { return m_center; }
			set { m_center = value; }
		}

		public Vector3 size
		{
			get { return m_size; }
			set { m_size = value; }
		}

		internal override Bounds WorldBounds()
		{
			return transform.TransformBounds(new Bounds(m_center, m_size));
		}
	}
}
