// Stand-in for the Unity engine (UnityEngine), which cannot be had here: rigidbodies that move by their velocity and stop against colliders, and the collisions they report.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A plain rigid body. Each frame a body that is not kinematic takes its forces and gravity
	/// into its velocity and moves by velocity * deltaTime, one axis at a time (x, y, z); where its
	/// colliders (its own and its children's) would run into another collider that is solid, not
	/// its own and not ignored, the move on that axis stops at the contact and that axis's velocity
	/// becomes 0. Contacts are reported with OnCollisionEnter and OnCollisionExit. There is no
	/// rotation, bounce, friction or push between bodies.
	/// </summary>
	public sealed class Rigidbody : Component
	{
		private Vector3 m_velocity = Vector3.zero;
		private bool m_isKinematic;
		private bool m_useGravity = true;
		private float m_mass = 1f;
		private float m_drag;
		private Vector3 m_force = Vector3.zero;

		/// <summary>World units per second.</summary>
		public Vector3 velocity
		{
			get { return m_velocity; }
			set { m_velocity = value; }
		}

		/// <summary>The transform's world position; setting it moves the body there at once.</summary>
		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>A kinematic body is not moved by its velocity (only by setting its position).</summary>
		public bool isKinematic
		{
			get { return m_isKinematic; }
			set { m_isKinematic = value; }
		}

		public bool useGravity
		{
			get { return m_useGravity; }
			set { m_useGravity = value; }
		}

		public float mass
		{
			get { return m_mass; }
			set { m_mass = value; }
		}

		/// <summary>How much of its velocity the body loses per second.</summary>
		public float drag
		{
			get { return m_drag; }
			set { m_drag = value; }
		}

		/// <summary>
		/// A force for the next step: the velocity grows by force / mass * deltaTime.
		/// </summary>
		public void AddForce(Vector3 force)
		{
			m_force = m_force + force;
		}

		#region Stepping

		private void Update()
		{
			Step(Time.deltaTime);
		}

		private void Step(float deltaTime)
		{
			List<Collider> own = OwnColliders();
			List<Collider> others = new List<Collider>();
			List<Bounds> otherBounds = new List<Bounds>();
			foreach (Collider collider in Physics.LiveColliders())
			{
				if (collider.isTrigger || collider.attachedRigidbody == this)
				{
					continue;
				}

				// A kinematic body only meets bodies that move into it.
				Rigidbody otherBody = collider.attachedRigidbody;
				if (m_isKinematic && (otherBody == null || otherBody.isKinematic))
				{
					continue;
				}

				others.Add(collider);
				otherBounds.Add(collider.bounds);
			}

			List<Bounds> ownBounds = new List<Bounds>();
			foreach (Collider collider in own)
			{
				ownBounds.Add(collider.bounds);
			}

			Vector3 impactVelocity = Vector3.zero;
			if (!m_isKinematic)
			{
				Vector3 v = m_velocity + m_force * (deltaTime / Mathf.Max(m_mass, 0.0000001f));
				if (m_useGravity)
				{
					v = v + Physics.gravity * deltaTime;
				}

				m_velocity = v * Mathf.Clamp01(1f - m_drag * deltaTime);
				impactVelocity = m_velocity;
				for (int axis = 0; axis < 3; axis++)
				{
					MoveAlong(axis, Get(m_velocity, axis) * deltaTime, own, ownBounds, others, otherBounds);
				}
			}

			m_force = Vector3.zero;
			List<Collider[]> touching = new List<Collider[]>();
			for (int i = 0; i < own.Count; i++)
			{
				for (int j = 0; j < others.Count; j++)
				{
					if (Touch(ownBounds[i], otherBounds[j]) && !Physics.IsIgnored(own[i], others[j]))
					{
						touching.Add(new Collider[] { own[i], others[j] });
					}
				}
			}

			Physics.UpdateContacts(this, touching, impactVelocity);
		}

		/// <summary>
		/// The solid colliders that move with this body: on this object and its children, enabled,
		/// on active objects, with no nearer rigidbody of their own.
		/// </summary>
		private List<Collider> OwnColliders()
		{
			List<Collider> own = new List<Collider>();
			foreach (Collider collider in GetComponentsInChildren<Collider>())
			{
				if (collider.Live && !collider.isTrigger && collider.attachedRigidbody == this)
				{
					own.Add(collider);
				}
			}

			return own;
		}

		/// <summary>
		/// Moves the body by delta on the axis, less where one of its colliders would run into
		/// another; then that axis's velocity is 0. The boxes of its colliders move along.
		/// </summary>
		private void MoveAlong(int axis, float delta, List<Collider> own, List<Bounds> ownBounds, List<Collider> others, List<Bounds> otherBounds)
		{
			if (delta == 0f)
			{
				return;
			}

			float allowed = delta;
			for (int i = 0; i < own.Count; i++)
			{
				for (int j = 0; j < others.Count; j++)
				{
					Bounds mine = ownBounds[i];
					Bounds theirs = otherBounds[j];
					if (!Across(mine, theirs, (axis + 1) % 3) || !Across(mine, theirs, (axis + 2) % 3) || Physics.IsIgnored(own[i], others[j]))
					{
						continue;
					}

					// Only a collider ahead (or touching) stops the move; one already overlapped lets
					// the body move out.
					float gap = delta > 0f ? Get(theirs.min, axis) - Get(mine.max, axis) : Get(mine.min, axis) - Get(theirs.max, axis);
					if (gap < -Physics.kContactTolerance)
					{
						continue;
					}

					gap = Mathf.Max(gap, 0f);
					allowed = delta > 0f ? Mathf.Min(allowed, gap) : Mathf.Max(allowed, -gap);
				}
			}

			if (allowed != 0f)
			{
				Vector3 shift = Set(Vector3.zero, axis, allowed);
				transform.position = transform.position + shift;
				for (int i = 0; i < ownBounds.Count; i++)
				{
					Bounds moved = ownBounds[i];
					moved.center = moved.center + shift;
					ownBounds[i] = moved;
				}
			}

			if (allowed != delta)
			{
				m_velocity = Set(m_velocity, axis, 0f);
			}
		}

		/// <summary>
		/// Whether the boxes cross on the axis by more than the tolerance (a box flat on it crosses
		/// when it lies within the other), so boxes side by side slide past each other.
		/// </summary>
		private static bool Across(Bounds a, Bounds b, int axis)
		{
			float overlap = Mathf.Min(Get(a.max, axis), Get(b.max, axis)) - Mathf.Max(Get(a.min, axis), Get(b.min, axis));
			float thinnest = Mathf.Min(Get(a.size, axis), Get(b.size, axis));
			if (thinnest <= 2f * Physics.kContactTolerance)
			{
				return overlap >= 0f;
			}

			return overlap > Physics.kContactTolerance;
		}

		/// <summary>
		/// Whether the boxes overlap or come within the tolerance of each other on every axis.
		/// </summary>
		private static bool Touch(Bounds a, Bounds b)
		{
			for (int axis = 0; axis < 3; axis++)
			{
				float overlap = Mathf.Min(Get(a.max, axis), Get(b.max, axis)) - Mathf.Max(Get(a.min, axis), Get(b.min, axis));
				if (overlap < -Physics.kContactTolerance)
				{
					return false;
				}
			}

			return true;
		}

		private static float Get(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
		}

		private static Vector3 Set(Vector3 v, int axis, float value)
		{
			if (axis == 0)
			{
				v.x = value;
			}
			else if (axis == 1)
			{
				v.y = value;
			}
			else
			{
				v.z = value;
			}

			return v;
		}

		#endregion
	}

	/// <summary>
	/// One point where two colliders meet.
	/// </summary>
	public struct ContactPoint
	{
		private Vector3 m_Point;
		private Vector3 m_Normal;
		private Collider m_ThisCollider;
		private Collider m_OtherCollider;

		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			m_Point = point;
			m_Normal = normal;
			m_ThisCollider = thisCollider;
			m_OtherCollider = otherCollider;
		}

		public Vector3 point
		{
			get { return m_Point; }
		}

		/// <summary>Points from the other collider toward this one.</summary>
		public Vector3 normal
		{
			get { return m_Normal; }
		}

		public Collider thisCollider
		{
			get { return m_ThisCollider; }
		}

		public Collider otherCollider
		{
			get { return m_OtherCollider; }
		}
	}

	/// <summary>
	/// A contact as the receiving object sees it: collider is the other one. OnCollisionExit
	/// carries no contact points.
	/// </summary>
	public class Collision
	{
		private Collider m_collider;
		private Rigidbody m_rigidbody;
		private Vector3 m_relativeVelocity;
		private ContactPoint[] m_contacts;

		internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			m_collider = other;
			m_rigidbody = other.attachedRigidbody;
			m_relativeVelocity = relativeVelocity;
			m_contacts = contacts;
		}

		public Collider collider
		{
			get { return m_collider; }
		}

		public Rigidbody rigidbody
		{
			get { return m_rigidbody; }
		}

		/// <summary>The other's rigidbody's object when it has one, else the collider's.</summary>
		public GameObject gameObject
		{
			get { return m_rigidbody != null ? m_rigidbody.gameObject : m_collider.gameObject; }
		}

		public Transform transform
		{
			get { return m_rigidbody != null ? m_rigidbody.transform : m_collider.transform; }
		}

		/// <summary>The other's velocity less this one's.</summary>
		public Vector3 relativeVelocity
		{
			get { return m_relativeVelocity; }
		}

		public ContactPoint[] contacts
		{
			get { return m_contacts; }
		}
	}
}
