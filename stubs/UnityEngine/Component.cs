// Stand-in for the Unity engine (UnityEngine), which cannot be had here: components, behaviours and the lifecycle messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awake;
		internal bool m_started;
		internal bool m_enabledCalled;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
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

		/// <summary>
		/// Whether the lifecycle messages reach this component now.
		/// </summary>
		internal virtual bool Running
		{
			get { return m_gameObject.active; }
		}

		public bool CompareTag(string tag)
		{
			return m_gameObject.CompareTag(tag);
		}

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>() where T : Component
		{
			return m_gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return m_gameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return m_gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return m_gameObject.GetComponentsInChildren(type);
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			m_gameObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName)
		{
			m_gameObject.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			m_gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			m_gameObject.BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			m_gameObject.BroadcastMessage(methodName, parameter, options);
		}

		#region Lifecycle

		/// <summary>
		/// Awake once, then OnEnable, when the component comes to run.
		/// </summary>
		internal void Wake()
		{
			if (m_destroyed || EngineHost.Loading)
			{
				return;
			}

			if (!m_awake && m_gameObject.active)
			{
				m_awake = true;
				// The engine's components that are not Behaviours have no Start: once awake they
				// take the frame's messages.
				m_started = !(this is Behaviour);
				Lifecycle.Invoke(this, "Awake");
			}

			if (m_awake && !m_enabledCalled && Running && !m_destroyed)
			{
				m_enabledCalled = true;
				Lifecycle.Invoke(this, "OnEnable");
			}
		}

		internal void Sleep()
		{
			if (m_enabledCalled)
			{
				m_enabledCalled = false;
				Lifecycle.Invoke(this, "OnDisable");
			}
		}

		internal override void DestroyNow()
		{
			if (m_destroyed)
			{
				return;
			}

			Sleep();
			if (m_awake)
			{
				Lifecycle.Invoke(this, "OnDestroy");
			}

			EngineHost.StopCoroutines(this);
			if (m_gameObject != null)
			{
				m_gameObject.m_components.Remove(this);
			}

			EngineHost.s_components.Remove(this);
			base.DestroyNow();
		}

		/// <summary>
		/// The copy for Instantiate: the game's scripts get a new instance, the engine's own
		/// components a copy of all their fields (CopyInto points their references at the copies).
		/// </summary>
		internal Component CreateClone()
		{
			Component clone;
			if (GetType().Assembly == typeof(Component).Assembly)
			{
				clone = (Component)CloneObject();
			}
			else
			{
				clone = (Component)Activator.CreateInstance(GetType(), true);
			}

			clone.m_gameObject = null;
			clone.m_awake = false;
			clone.m_started = false;
			clone.m_enabledCalled = false;
			return clone;
		}

		/// <summary>
		/// Copies the serialized fields of a script, as Unity's serialization does.
		/// </summary>
		internal virtual void CopyInto(Component clone, Dictionary<Object, Object> map)
		{
			if (GetType().Assembly == typeof(Component).Assembly)
			{
				return;
			}

			foreach (FieldInfo field in AllFields(GetType()))
			{
				if (field.DeclaringType.Assembly == typeof(Component).Assembly || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || field.IsStatic)
				{
					continue;
				}

				if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
				{
					field.SetValue(clone, Serialization.Copy(field.GetValue(this), map));
				}
			}
		}

		#endregion
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}

				m_enabled = value;
				if (value)
				{
					Wake();
				}
				else
				{
					Sleep();
				}
			}
		}

		internal override bool Running
		{
			get { return m_enabled && m_gameObject.active; }
		}

		internal override void CopyInto(Component clone, Dictionary<Object, Object> map)
		{
			base.CopyInto(clone, map);
			((Behaviour)clone).m_enabled = m_enabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}

			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopCoroutines(this);
		}
	}

	#region Coroutines

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal bool m_done;
		internal int m_frame;
		internal float m_resumeTime;
		internal bool m_endOfFrame;
		internal Coroutine m_waitingFor;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	#endregion

	/// <summary>
	/// Finds and calls the messages Unity sends, at any access level, as Unity does by name.
	/// </summary>
	internal static class Lifecycle
	{
		// Per type, per number of parameters allowed (0 or 1), the method found under each name
		// (null when there is none).
		private static Dictionary<Type, Dictionary<string, MethodInfo>[]> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo>[]>();

		internal static MethodInfo Find(Type type, string name, int maxParameters)
		{
			Dictionary<string, MethodInfo>[] byParameters;
			if (!s_cache.TryGetValue(type, out byParameters))
			{
				byParameters = new Dictionary<string, MethodInfo>[] { new Dictionary<string, MethodInfo>(), new Dictionary<string, MethodInfo>() };
				s_cache.Add(type, byParameters);
			}

			Dictionary<string, MethodInfo> byName = byParameters[maxParameters];
			MethodInfo found;
			if (byName.TryGetValue(name, out found))
			{
				return found;
			}

			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == name && method.GetParameters().Length <= maxParameters && !method.IsAbstract)
					{
						found = method;
						if (method.GetParameters().Length == maxParameters)
						{
							break;
						}
					}
				}
			}

			byName[name] = found;
			return found;
		}

		/// <summary>
		/// Calls the message on the component if its type has it, passing the value to a method
		/// that takes one parameter (a value type's default for null) and nothing to one that takes
		/// none; false when there is no such method.
		/// </summary>
		internal static bool Send(Component target, string name, int maxParameters, object value)
		{
			MethodInfo method = Find(target.GetType(), name, maxParameters);
			if (method == null)
			{
				return false;
			}

			object[] arguments = new object[0];
			ParameterInfo[] parameters = method.GetParameters();
			if (parameters.Length == 1)
			{
				Type parameterType = parameters[0].ParameterType;
				arguments = new object[] { value == null && parameterType.IsValueType ? Activator.CreateInstance(parameterType) : value };
			}

			Run(method, target, arguments);
			return true;
		}

		/// <summary>
		/// Calls the method; an IEnumerator it returns runs as the script's coroutine, as Unity runs
		/// a Start or a message written as one.
		/// </summary>
		internal static void Run(MethodInfo method, Component target, object[] arguments)
		{
			object result = Call(method, target, arguments);
			MonoBehaviour script = target as MonoBehaviour;
			if (result is IEnumerator && script != null)
			{
				script.StartCoroutine((IEnumerator)result);
			}
		}

		/// <summary>
		/// Calls a message with no argument; an exception is logged, as Unity does, and the frame goes on.
		/// </summary>
		internal static object Invoke(object target, string name)
		{
			MethodInfo method = Find(target.GetType(), name, 0);
			if (method == null)
			{
				return null;
			}

			return Call(method, target, new object[0]);
		}

		internal static object Call(MethodInfo method, object target, object[] arguments)
		{
			try
			{
				return method.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}

	/// <summary>
	/// Unity's copy of serialized values for Instantiate: lists, arrays and serializable classes are
	/// copied, engine objects inside the copied hierarchy point at their copies.
	/// </summary>
	internal static class Serialization
	{
		internal static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
			{
				return null;
			}

			Object unityObject = value as Object;
			if (unityObject != null)
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}

			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate)
			{
				return value;
			}

			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Copy(array.GetValue(i), map), i);
				}

				return copy;
			}

			IList list = value as IList;
			if (list != null && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					copy.Add(Copy(item, map));
				}

				return copy;
			}

			if (!type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType)
			{
				return value;
			}

			object result = type.IsValueType ? value : Activator.CreateInstance(type, true);
			foreach (FieldInfo field in Object.AllFields(type))
			{
				if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsStatic)
				{
					field.SetValue(result, Copy(field.GetValue(value), map));
				}
			}

			return result;
		}
	}
}
