// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// lossyScale here multiplies the local scales axis by axis and ignores rotation, whereas Unity
	/// derives it from the world matrix. For a child turned 90° about z under a parent scaled (2,
	/// 1, 1), this stub gives (2, 1, 1) and Unity gives about (1, 2, 1). Setting parent keeps this
	/// stub's lossyScale, so it inherits the difference.
	/// </summary>
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		private Vector3 m_localPosition = Vector3.zero;
		private Quaternion m_localRotation = Quaternion.identity;
		private Vector3 m_localScale = Vector3.one;
		private Transform m_parent;
		private List<Transform> m_children = new List<Transform>();

		#region Local

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		#endregion

		#region World

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 local = m_localRotation * Vector3.Scale(m_localScale, position) + m_localPosition;
			return m_parent != null ? m_parent.TransformPoint(local) : local;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 local = m_parent != null ? m_parent.InverseTransformPoint(position) : position;
			Vector3 unrotated = Quaternion.Inverse(m_localRotation) * (local - m_localPosition);
			return new Vector3(Divide(unrotated.x, m_localScale.x), Divide(unrotated.y, m_localScale.y), Divide(unrotated.z, m_localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		/// <summary>
		/// The axis-aligned world box around the eight corners of a box in this transform's space.
		/// </summary>
		internal Bounds TransformBounds(Bounds local)
		{
			Vector3 lo = local.min;
			Vector3 hi = local.max;
			Bounds world = new Bounds(TransformPoint(lo), Vector3.zero);
			for (int corner = 1; corner < 8; corner++)
			{
				Vector3 point = new Vector3((corner & 1) != 0 ? hi.x : lo.x, (corner & 2) != 0 ? hi.y : lo.y, (corner & 4) != 0 ? hi.z : lo.z);
				world.Encapsulate(TransformPoint(point));
			}

			return world;
		}

		private static float Divide(float value, float scale)
		{
			return scale == 0f ? 0f : value / scale;
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles);
			}
			else
			{
				rotation = Quaternion.Euler(eulerAngles) * rotation;
			}
		}

		#endregion

		#region Hierarchy

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale, as in Unity.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent == value)
				{
					return;
				}

				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}

				m_parent = value;
				if (m_parent != null)
				{
					m_parent.m_children.Add(this);
				}

				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = m_parent != null ? m_parent.lossyScale : Vector3.one;
				m_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
		}

		public Transform root
		{
			get { return m_parent != null ? m_parent.root : this; }
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException in this stub,
			// where Unity throws a UnityException.
			return m_children[index];
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_parent)
			{
				if (t == parent)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A child by name, or by a path of names separated by '/'.
		/// </summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}

				if (next == null)
				{
					return null;
				}

				current = next;
			}

			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void DetachChildren()
		{
			foreach (Transform child in m_children.ToArray())
			{
				child.parent = null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			// This stub enumerates a snapshot of the children, so a child that is reparented or
			// detached inside a foreach is still visited. Unity's enumerator reads the live
			// children by index and can skip such children.
			return Children().GetEnumerator();
		}

		internal Transform[] Children()
		{
			return m_children.ToArray();
		}

		internal override void CopyInto(Component clone, Dictionary<Object, Object> map)
		{
			Transform copy = (Transform)clone;
			copy.m_children = new List<Transform>();
			foreach (Transform child in m_children)
			{
				copy.m_children.Add((Transform)map[child]);
			}

			Object mappedParent;
			copy.m_parent = m_parent != null && map.TryGetValue(m_parent, out mappedParent) ? (Transform)mappedParent : null;
		}

		#endregion
	}
}
