// Stand-in for the Unity engine (UnityEngine), which cannot be had here: game objects, their components and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// As in Unity 3.5, each object's active flag is its own: deactivating a parent leaves its
	/// children running (SetActiveRecursively sets the whole hierarchy).
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		private Transform m_transform;
		private bool m_active = true;
		private int m_layer;
		private string m_tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = (Transform)AddComponent(typeof(Transform));
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		private GameObject(bool bare)
		{
		}

		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active == value)
				{
					return;
				}

				m_active = value;
				foreach (Component component in m_components.ToArray())
				{
					if (value)
					{
						component.Wake();
					}
					else
					{
						component.Sleep();
						EngineHost.StopCoroutines(component);
					}
				}
			}
		}

		public bool activeSelf
		{
			get { return m_active; }
		}

		/// <summary>
		/// Unlike Unity, where activeInHierarchy is false when any parent is inactive, this stub
		/// returns the object's own flag, so it always equals activeSelf.
		/// </summary>
		public bool activeInHierarchy
		{
			get { return m_active; }
		}

		public int layer
		{
			get { return m_layer; }
			// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error
			// for others.
			set { m_layer = value; }
		}

		public string tag
		{
			get { return m_tag; }
			// The stub stores any string as the tag, while Unity rejects a tag that is not defined
			// in the tag manager.
			set { m_tag = value; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public ParticleEmitter particleEmitter
		{
			get { return GetComponent<ParticleEmitter>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public bool CompareTag(string tag)
		{
			return m_tag == tag;
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in m_transform)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		/// <summary>
		/// Poses the object as the clip would at that time.
		/// </summary>
		public void SampleAnimation(AnimationClip animation, float time)
		{
			Animation.SampleOn(this, animation, time);
		}

		#region Components

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) && m_transform != null)
			{
				return m_transform;
			}

			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (required.m_Type0 != null && GetComponent(required.m_Type0) == null)
				{
					AddComponent(required.m_Type0);
				}
			}

			Component component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			component.Wake();
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		private void Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
			if (component is Transform)
			{
				m_transform = (Transform)component;
			}

			EngineHost.s_components.Add(component);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		/// <summary>
		/// The first live component of the type; an interface type finds its implementer.
		/// </summary>
		public Component GetComponent(Type type)
		{
			foreach (Component component in m_components)
			{
				if (type.IsInstanceOfType(component) && !component.m_destroyed)
				{
					return component;
				}
			}

			return null;
		}

		/// <summary>
		/// This object's components of the type, whether it is active or not.
		/// </summary>
		public T[] GetComponents<T>() where T : Component
		{
			return (T[])ToArray(Collect(typeof(T), false, true), typeof(T));
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		/// <summary>
		/// This object's components and its descendants', depth first; inactive objects are left
		/// out unless asked for.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return (T[])ToArray(Collect(typeof(T), true, includeInactive), typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return (Component[])ToArray(Collect(type, true, false), type);
		}

		private List<Component> Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			if (m_active || includeInactive)
			{
				foreach (Component component in m_components)
				{
					if (type.IsInstanceOfType(component) && !component.m_destroyed)
					{
						found.Add(component);
					}
				}
			}

			if (children)
			{
				foreach (Transform child in m_transform)
				{
					found.AddRange(child.gameObject.Collect(type, true, includeInactive));
				}
			}

			return found;
		}

		private static Array ToArray(List<Component> found, Type type)
		{
			Array result = Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}

			return result;
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>
		/// Calls the method of that name on every script of this object; a method that takes one
		/// parameter gets the value, one that takes none is called without it. Inactive objects
		/// get no messages.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		private bool Broadcast(string methodName, object parameter)
		{
			bool received = Deliver(methodName, parameter);
			foreach (Transform child in m_transform)
			{
				received |= child.gameObject.Broadcast(methodName, parameter);
			}

			return received;
		}

		private bool Deliver(string methodName, object value)
		{
			if (!m_active || m_destroyed)
			{
				return false;
			}

			bool received = false;
			foreach (Component component in m_components.ToArray())
			{
				if (component is MonoBehaviour && !component.m_destroyed && Lifecycle.Send(component, methodName, 1, value))
				{
					received = true;
				}
			}

			return received;
		}

		#endregion

		#region Finding

		public static GameObject Find(string name)
		{
			foreach (Object o in FindObjectsOfType(typeof(GameObject)))
			{
				// The name is matched whole. Unity's Find also reads a name containing '/' as a
				// path through the hierarchy, which this stub does not do.
				if (o.name == name)
				{
					return (GameObject)o;
				}
			}

			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here (and null from FindWithTag),
			// unlike Unity, which throws.
			List<GameObject> found = new List<GameObject>();
			foreach (Object o in FindObjectsOfType(typeof(GameObject)))
			{
				if (((GameObject)o).m_tag == tag)
				{
					found.Add((GameObject)o);
				}
			}

			return found.ToArray();
		}

		#endregion

		#region Engine side

		internal void MarkKeepOnLoad()
		{
			m_keepOnLoad = true;
			foreach (Transform child in m_transform)
			{
				child.gameObject.MarkKeepOnLoad();
			}
		}

		internal override void DestroyNow()
		{
			if (m_destroyed)
			{
				return;
			}

			foreach (Transform child in m_transform.Children())
			{
				child.gameObject.DestroyNow();
			}

			for (int i = m_components.Count - 1; i >= 0; i--)
			{
				if (i < m_components.Count && !(m_components[i] is Transform))
				{
					m_components[i].DestroyNow();
				}
			}

			m_transform.parent = null;
			m_transform.DestroyNow();
			base.DestroyNow();
		}

		/// <summary>
		/// Instantiate: a copy of this hierarchy whose references into it point at the copies.
		/// </summary>
		internal GameObject Clone(Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> originals = new List<GameObject>();
			CopyShells(map, originals);
			// Every copy exists before any field is filled, so references anywhere in the hierarchy
			// can be pointed at their copies.
			foreach (GameObject original in originals)
			{
				foreach (Component component in original.m_components)
				{
					component.CopyInto((Component)map[component], map);
				}
			}

			GameObject copy = (GameObject)map[this];
			copy.name = name + "(Clone)";
			copy.m_transform.parent = parent;
			foreach (GameObject original in originals)
			{
				foreach (Component component in ((GameObject)map[original]).m_components.ToArray())
				{
					component.Wake();
				}
			}

			return copy;
		}

		private void CopyShells(Dictionary<Object, Object> map, List<GameObject> originals)
		{
			GameObject copy = new GameObject(true);
			copy.name = name;
			copy.m_active = m_active;
			copy.m_layer = m_layer;
			copy.m_tag = m_tag;
			map[this] = copy;
			originals.Add(this);
			foreach (Component component in m_components)
			{
				Component clone = component.CreateClone();
				copy.Attach(clone);
				map[component] = clone;
			}

			foreach (Transform child in m_transform)
			{
				child.gameObject.CopyShells(map, originals);
			}
		}

		#endregion
	}
}
