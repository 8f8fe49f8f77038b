// Stand-in for the Unity engine (UnityEngine), which cannot be had here: rigidbodies that move by their velocity and stop against colliders, and the collisions they report.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A plain rigid body. Each frame a body that is not kinematic takes gravity into its
	/// velocity and moves by velocity * deltaTime, one axis at a time (x, y, z); where its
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

			if (!m_isKinematic)
			{
				if (m_useGravity)
				{
					m_velocity = m_velocity + Physics.gravity * deltaTime;
				}

				for (int axis = 0; axis < 3; axis++)
				{
					MoveAlong(axis, m_velocity[axis] * deltaTime, own, ownBounds, others, otherBounds);
				}
			}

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

			Physics.UpdateContacts(this, touching);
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
					float gap = delta > 0f ? theirs.min[axis] - mine.max[axis] : mine.min[axis] - theirs.max[axis];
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
				Vector3 shift = Vector3.zero;
				shift[axis] = allowed;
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
				m_velocity[axis] = 0f;
			}
		}

		/// <summary>
		/// Whether the boxes cross on the axis by more than the tolerance (a box flat on it crosses
		/// when it lies within the other), so boxes side by side slide past each other.
		/// </summary>
		private static bool Across(Bounds a, Bounds b, int axis)
		{
			float overlap = Mathf.Min(a.max[axis], b.max[axis]) - Mathf.Max(a.min[axis], b.min[axis]);
			float thinnest = Mathf.Min(a.size[axis], b.size[axis]);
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
				float overlap = Mathf.Min(a.max[axis], b.max[axis]) - Mathf.Max(a.min[axis], b.min[axis]);
				if (overlap < -Physics.kContactTolerance)
				{
					return false;
				}
			}

			return true;
		}

		#endregion
	}

	/// <summary>
	/// A contact as the receiving object sees it: the other collider's object, or its rigidbody's
	/// when it has one.
	/// </summary>
	public class Collision
	{
		private GameObject m_gameObject;

		internal Collision(Collider other)
		{
			Rigidbody body = other.attachedRigidbody;
			m_gameObject = body != null ? body.gameObject : other.gameObject;
		}

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}
	}
}
