// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the base of every engine object.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped in this stub, unlike Unity, which keeps it to place the script
		/// in its Add Component menu.
		/// </summary>
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		/// <summary>
		/// The name is dropped in this stub, unlike Unity, which keeps it as the label of the item
		/// it adds to the component's context menu in the Inspector.
		/// </summary>
		public ContextMenu(string name)
		{
		}
	}

	/// <summary>
	/// Engine objects: a destroyed object compares equal to null and tests false, as in Unity.
	/// </summary>
	public class Object
	{
		internal static List<Object> s_live = new List<Object>();
		private static int s_nextID;

		private string m_name = string.Empty;
		private int m_instanceID;
		internal bool m_destroyed;
		internal bool m_keepOnLoad;

		public Object()
		{
			m_instanceID = ++s_nextID;
			s_live.Add(this);
		}

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public int GetInstanceID()
		{
			return m_instanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return this == (other as Object);
		}

		public override int GetHashCode()
		{
			return m_instanceID;
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && !exists.m_destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x;
			bool yNull = !y;
			if (xNull || yNull)
			{
				// A destroyed object equals null, but two different destroyed objects stay apart.
				return xNull && yNull && (ReferenceEquals(x, null) || ReferenceEquals(y, null) || ReferenceEquals(x, y));
			}

			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		#region Destroying

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>
		/// The object goes at the end of the frame, or t seconds of game time later.
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			if (!obj)
			{
				return;
			}

			EngineHost.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
			{
				obj.DestroyNow();
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (component != null)
			{
				go = component.gameObject;
			}

			if (go != null)
			{
				go.transform.root.gameObject.MarkKeepOnLoad();
			}
			else if (target != null)
			{
				target.m_keepOnLoad = true;
			}
		}

		internal virtual void DestroyNow()
		{
			m_destroyed = true;
			s_live.Remove(this);
		}

		#endregion

		#region Finding

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// The live objects of the type, leaving out components of inactive game objects; the array
		/// is of the asked type, so "as T[]" works as it does in Unity.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return FindAll(type, false);
		}

		internal static Object[] FindAll(Type type, bool includeInactive)
		{
			// s_live holds no destroyed object, and nothing below changes it.
			List<Object> found = new List<Object>();
			foreach (Object o in s_live)
			{
				if (!type.IsInstanceOfType(o))
				{
					continue;
				}

				Component component = o as Component;
				GameObject go = o as GameObject;
				if (!includeInactive && ((component != null && !component.gameObject.active) || (go != null && !go.active)))
				{
					continue;
				}

				found.Add(o);
			}

			Object[] result = (Object[])Array.CreateInstance(type.IsInterface || !typeof(Object).IsAssignableFrom(type) ? typeof(Object) : type, found.Count);
			found.CopyTo(result);
			return result;
		}

		#endregion

		#region Instantiating

		public static Object Instantiate(Object original)
		{
			if (original is GameObject)
			{
				return ((GameObject)original).Clone(null);
			}

			if (original is Component)
			{
				Component component = (Component)original;
				GameObject copy = component.gameObject.Clone(null);
				return copy.GetComponents<Component>()[Array.IndexOf(component.gameObject.GetComponents<Component>(), component)];
			}

			// A null original reaches this line and fails with a NullReferenceException in this
			// stub, unlike Unity, which checks first and throws an ArgumentException.
			Object clone = original.CloneObject();
			clone.name = original.name + "(Clone)";
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : (clone is Component ? ((Component)clone).transform : null);
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}

			return clone;
		}

		/// <summary>
		/// A field-by-field copy that is registered as a new live object.
		/// </summary>
		internal virtual Object CloneObject()
		{
			Object clone = (Object)MemberwiseClone();
			clone.m_instanceID = ++s_nextID;
			clone.m_destroyed = false;
			s_live.Add(clone);
			return clone;
		}

		internal static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					yield return field;
				}
			}
		}

		#endregion
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(className);
				if (type != null && typeof(ScriptableObject).IsAssignableFrom(type))
				{
					return CreateInstance(type);
				}
			}

			Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
			return null;
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			// Assets live across scene loads; a scene's assets wake once it is loaded, named.
			instance.m_keepOnLoad = true;
			if (EngineHost.Loading)
			{
				EngineHost.s_pendingAssets.Add(instance);
			}
			else
			{
				Wake(instance);
			}

			return instance;
		}

		internal static void Wake(ScriptableObject instance)
		{
			Lifecycle.Invoke(instance, "Awake");
			Lifecycle.Invoke(instance, "OnEnable");
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		internal override void DestroyNow()
		{
			if (!m_destroyed)
			{
				Lifecycle.Invoke(this, "OnDisable");
				Lifecycle.Invoke(this, "OnDestroy");
			}

			base.DestroyNow();
		}
	}
}
