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
			get { return !m_destroyed && m_enabled && m_gameObject != null && m_gameObject.active && !m_gameObject.m_destroyed; }
		}

		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		/// <summary>
		/// Where the ray enters the shape: false when it misses or starts inside.
		/// </summary>
		internal virtual bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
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
			Vector3 half = m_size * 0.5f;
			Bounds box = new Bounds(transform.TransformPoint(m_center - half), Vector3.zero);
			for (int corner = 1; corner < 8; corner++)
			{
				Vector3 local = new Vector3(
					(corner & 1) != 0 ? m_center.x + half.x : m_center.x - half.x,
					(corner & 2) != 0 ? m_center.y + half.y : m_center.y - half.y,
					(corner & 4) != 0 ? m_center.z + half.z : m_center.z - half.z);
				box.Encapsulate(transform.TransformPoint(local));
			}

			return box;
		}
	}

	/// <summary>
	/// A sphere of center and radius in local space; the radius is scaled by the largest axis of
	/// the object's world scale.
	/// </summary>
	public sealed class SphereCollider : Collider
	{
		private Vector3 m_center = Vector3.zero;
		private float m_radius = 0.5f;

		public Vector3 center
		{
			get { return m_center; }
			set { m_center = value; }
		}

		public float radius
		{
			get { return m_radius; }
			set { m_radius = value; }
		}

		private Vector3 WorldCenter()
		{
			return transform.TransformPoint(m_center);
		}

		private float WorldRadius()
		{
			Vector3 scale = transform.lossyScale;
			return m_radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
		}

		internal override Bounds WorldBounds()
		{
			float diameter = WorldRadius() * 2f;
			return new Bounds(WorldCenter(), new Vector3(diameter, diameter, diameter));
		}

		internal override bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 center = WorldCenter();
			float radius = WorldRadius();
			Vector3 toCenter = center - ray.origin;
			distance = 0f;
			normal = Vector3.zero;
			if (toCenter.sqrMagnitude < radius * radius)
			{
				// The ray starts inside.
				return false;
			}

			float along = Vector3.Dot(toCenter, ray.direction);
			float missSquared = toCenter.sqrMagnitude - along * along;
			if (along < 0f || missSquared > radius * radius)
			{
				return false;
			}

			distance = Mathf.Max(along - Mathf.Sqrt(radius * radius - missSquared), 0f);
			normal = (ray.GetPoint(distance) - center).normalized;
			return true;
		}
	}
}
