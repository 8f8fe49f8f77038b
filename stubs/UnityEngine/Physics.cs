// Stand-in for the Unity engine (UnityEngine), which cannot be had here: raycasts, ignored collider pairs and the contacts between colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// What a raycast met.
	/// </summary>
	public struct RaycastHit
	{
		private Vector3 m_Point;
		private Vector3 m_Normal;
		private float m_Distance;
		private Collider m_Collider;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Normal = normal;
			m_Distance = distance;
		}

		/// <summary>Where the ray met the collider, in world space.</summary>
		public Vector3 point
		{
			get { return m_Point; }
			set { m_Point = value; }
		}

		/// <summary>The surface's outward normal there.</summary>
		public Vector3 normal
		{
			get { return m_Normal; }
			set { m_Normal = value; }
		}

		/// <summary>From the ray's origin to the point.</summary>
		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Transform transform
		{
			get { return m_Collider != null ? m_Collider.transform : null; }
		}

		public Rigidbody rigidbody
		{
			get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
		}
	}

	/// <summary>
	/// Raycasts meet the enabled colliders of active objects whose layer is in the mask (layer 2,
	/// "Ignore Raycast", is left out by the default mask); a ray that starts inside a collider does
	/// not meet it. Rigidbodies (see Rigidbody) move against the other colliders and report their
	/// contacts with OnCollisionEnter and OnCollisionExit.
	/// </summary>
	public class Physics
	{
		public const int kIgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~kIgnoreRaycastLayer;
		public const int AllLayers = -1;

		/// <summary>How close two colliders must come to be in contact.</summary>
		internal const float kContactTolerance = 0.001f;

		private static readonly Vector3 kDefaultGravity = new Vector3(0f, -9.81f, 0f);

		private static Vector3 s_gravity = kDefaultGravity;
		private static List<Collider[]> s_ignoredPairs = new List<Collider[]>();
		private static List<Collider[]> s_contacts = new List<Collider[]>();

		public static Vector3 gravity
		{
			get { return s_gravity; }
			set { s_gravity = value; }
		}

		#region Raycasts

		/// <summary>
		/// The nearest collider the ray meets within distance, on a layer in the mask; of colliders
		/// at the same distance, the one made first.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in LiveColliders())
			{
				float along;
				Vector3 normal;
				if (((1 << collider.gameObject.layer) & layerMask) != 0 && collider.IntersectRay(ray, out along, out normal) && along <= distance
					&& (!found || along < hitInfo.distance))
				{
					hitInfo = new RaycastHit(collider, ray.GetPoint(along), normal, along);
					found = true;
				}
			}

			return found;
		}

		/// <summary>
		/// The enabled colliders of active objects.
		/// </summary>
		internal static List<Collider> LiveColliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (Component component in EngineHost.s_components)
			{
				Collider collider = component as Collider;
				if (collider != null && collider.Live)
				{
					found.Add(collider);
				}
			}

			return found;
		}

		#endregion

		#region Ignored pairs

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		/// <summary>
		/// Whether the two colliders pass through each other (they still meet raycasts).
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			int index = FindPair(s_ignoredPairs, collider1, collider2);
			if (ignore && index < 0)
			{
				s_ignoredPairs.Add(new Collider[] { collider1, collider2 });
			}
			else if (!ignore && index >= 0)
			{
				s_ignoredPairs.RemoveAt(index);
			}
		}

		internal static bool IsIgnored(Collider a, Collider b)
		{
			return FindPair(s_ignoredPairs, a, b) >= 0;
		}

		private static int FindPair(List<Collider[]> pairs, Collider a, Collider b)
		{
			for (int i = 0; i < pairs.Count; i++)
			{
				Collider[] pair = pairs[i];
				if ((ReferenceEquals(pair[0], a) && ReferenceEquals(pair[1], b)) || (ReferenceEquals(pair[0], b) && ReferenceEquals(pair[1], a)))
				{
					return i;
				}
			}

			return -1;
		}

		#endregion

		#region Contacts

		/// <summary>
		/// After a rigidbody's step: the pairs of its colliders and others that touch now. New pairs
		/// get OnCollisionEnter, pairs of this body that no longer touch get OnCollisionExit.
		/// </summary>
		internal static void UpdateContacts(Rigidbody body, List<Collider[]> touching)
		{
			foreach (Collider[] pair in s_contacts.ToArray())
			{
				if (!pair[0] || !pair[1])
				{
					// A destroyed collider leaves its contacts without a message.
					s_contacts.Remove(pair);
					continue;
				}

				if (pair[0].attachedRigidbody != body && pair[1].attachedRigidbody != body)
				{
					continue;
				}

				if (FindPair(touching, pair[0], pair[1]) < 0)
				{
					s_contacts.Remove(pair);
					Report("OnCollisionExit", pair[0], pair[1]);
					Report("OnCollisionExit", pair[1], pair[0]);
				}
			}

			foreach (Collider[] pair in touching)
			{
				if (FindPair(s_contacts, pair[0], pair[1]) < 0)
				{
					s_contacts.Add(pair);
					Report("OnCollisionEnter", pair[0], pair[1]);
					Report("OnCollisionEnter", pair[1], pair[0]);
				}
			}
		}

		/// <summary>
		/// Sends the message to the object of self, and to its rigidbody's object if that is another.
		/// </summary>
		private static void Report(string message, Collider self, Collider other)
		{
			Collision collision = new Collision(other);
			GameObject selfObject = self.gameObject;
			selfObject.SendMessage(message, collision, SendMessageOptions.DontRequireReceiver);
			Rigidbody selfBody = self.attachedRigidbody;
			if (selfBody != null && selfBody.gameObject != selfObject)
			{
				selfBody.gameObject.SendMessage(message, collision, SendMessageOptions.DontRequireReceiver);
			}
		}

		#endregion

		internal static void Reset()
		{
			s_gravity = kDefaultGravity;
			s_ignoredPairs.Clear();
			s_contacts.Clear();
		}
	}
}
