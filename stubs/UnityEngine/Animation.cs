// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the legacy Animation component, its states, clips and events (the clips' curves are missing: states keep time, nothing is posed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	/// <summary>
	/// A call, by name, to a method of the animated object's scripts when the clip's time passes
	/// the event's time.
	/// </summary>
	public sealed class AnimationEvent
	{
		private float m_time;
		private string m_functionName = string.Empty;
		private string m_stringParameter = string.Empty;
		private float m_floatParameter;
		private int m_intParameter;
		private Object m_objectReferenceParameter;
		internal AnimationState m_animationState;

		public AnimationEvent()
		{
		}

		public float time
		{
			get { return m_time; }
			set { m_time = value; }
		}

		public string functionName
		{
			get { return m_functionName; }
			set { m_functionName = value; }
		}

		public string stringParameter
		{
			get { return m_stringParameter; }
			set { m_stringParameter = value; }
		}

		public float floatParameter
		{
			get { return m_floatParameter; }
			set { m_floatParameter = value; }
		}

		public int intParameter
		{
			get { return m_intParameter; }
			set { m_intParameter = value; }
		}

		public Object objectReferenceParameter
		{
			get { return m_objectReferenceParameter; }
			set { m_objectReferenceParameter = value; }
		}

		/// <summary>
		/// The state that fired the event.
		/// </summary>
		public AnimationState animationState
		{
			get { return m_animationState; }
		}
	}

	/// <summary>
	/// A clip of a given length (its curves, the art, are missing), with its wrap mode and events.
	/// EngineHost.CreateAnimationClip makes clips of a length.
	/// </summary>
	public sealed class AnimationClip : Object
	{
		internal float m_length;
		private WrapMode m_wrapMode = WrapMode.Default;
		private float m_frameRate = 60f;
		internal List<AnimationEvent> m_events = new List<AnimationEvent>();

		public AnimationClip()
		{
		}

		/// <summary>
		/// The length in seconds: 0 for a new clip, which has no curves.
		/// </summary>
		public float length
		{
			get { return m_length; }
		}

		public WrapMode wrapMode
		{
			get { return m_wrapMode; }
			set { m_wrapMode = value; }
		}

		public float frameRate
		{
			get { return m_frameRate; }
			set { m_frameRate = value; }
		}

		/// <summary>
		/// A copy of the clip's events; setting replaces them all.
		/// </summary>
		public AnimationEvent[] events
		{
			get { return m_events.ToArray(); }
			set { m_events = value != null ? new List<AnimationEvent>(value) : new List<AnimationEvent>(); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_events.Add(evt);
		}

		internal override Object CloneObject()
		{
			AnimationClip clone = (AnimationClip)base.CloneObject();
			clone.m_events = new List<AnimationEvent>(m_events);
			return clone;
		}
	}

	/// <summary>
	/// One clip on an Animation under a name: whether it plays, its time, speed and wrap mode.
	/// </summary>
	public sealed class AnimationState
	{
		private Animation m_animation;
		private AnimationClip m_clip;
		private string m_name;
		private bool m_enabled;
		private float m_weight;
		private WrapMode m_wrapMode;
		private float m_time;
		private float m_speed = 1f;
		// Set when the state starts playing, so that events at its starting time fire too.
		private bool m_fresh;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			m_animation = animation;
			m_clip = clip;
			m_name = name;
			m_wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : animation.wrapMode;
		}

		/// <summary>
		/// Whether the state plays: its time advances each frame.
		/// </summary>
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value && !m_enabled)
				{
					m_fresh = true;
				}

				m_enabled = value;
			}
		}

		public float weight
		{
			get { return m_weight; }
			set { m_weight = value; }
		}

		public WrapMode wrapMode
		{
			get { return m_wrapMode; }
			set { m_wrapMode = value; }
		}

		public float time
		{
			get { return m_time; }
			set { m_time = value; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? m_time / length : 0f; }
			set { time = value * length; }
		}

		public float speed
		{
			get { return m_speed; }
			set { m_speed = value; }
		}

		public float length
		{
			get { return m_clip != null ? m_clip.length : 0f; }
		}

		public string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public AnimationClip clip
		{
			get { return m_clip; }
		}

		internal void Stop()
		{
			m_enabled = false;
			m_time = 0f;
		}

		internal void Rewind()
		{
			m_time = 0f;
			m_fresh = m_enabled;
		}

		/// <summary>
		/// Moves the time on by one frame as the wrap mode says, and gives the events passed, in
		/// the order they were passed.
		/// </summary>
		internal List<AnimationEvent> Advance(float deltaTime)
		{
			List<AnimationEvent> due = new List<AnimationEvent>();
			float clipLength = length;
			float delta = deltaTime * m_speed;
			bool fresh = m_fresh;
			m_fresh = false;
			WrapMode mode = m_wrapMode != WrapMode.Default ? m_wrapMode : m_animation.wrapMode;
			if (mode == WrapMode.Loop && clipLength > 0f)
			{
				// Time is followed unwrapped over one period.
				float from = m_time;
				float to = from + delta;
				m_time = Mathf.Repeat(to, clipLength);
				Collect(due, from, to, fresh, clipLength);
			}
			else
			{
				float from = Mathf.Clamp(m_time, 0f, clipLength);
				float to = from + delta;
				bool ended = (delta > 0f && to >= clipLength) || (delta < 0f && to <= 0f);
				to = Mathf.Clamp(to, 0f, clipLength);
				if (mode == WrapMode.ClampForever || mode == WrapMode.Loop || !ended)
				{
					// ClampForever stays at the end and keeps playing; so does a loop of no length.
					m_time = to;
				}
				else
				{
					// Once, Clamp and Default: at the end the state stops and rewinds.
					Stop();
				}

				Collect(due, from, to, fresh, 0f);
			}

			return due;
		}

		private class Hit
		{
			public float m_at;
			public int m_order;
			public AnimationEvent m_event;
		}

		/// <summary>
		/// The events whose time lies between from (included only when the state has just
		/// started) and to; with a period, the events repeat every period.
		/// </summary>
		private void Collect(List<AnimationEvent> due, float from, float to, bool includeFrom, float period)
		{
			if (m_clip == null || m_clip.m_events.Count == 0)
			{
				return;
			}

			bool forward = to >= from;
			List<Hit> hits = new List<Hit>();
			foreach (AnimationEvent animationEvent in m_clip.m_events)
			{
				float eventTime = animationEvent.time;
				if (period <= 0f)
				{
					AddHit(hits, eventTime, animationEvent, from, to, includeFrom, forward);
					continue;
				}

				if (eventTime < 0f || eventTime > length)
				{
					continue;
				}

				int first = Mathf.FloorToInt(Mathf.Min(from, to) / period) - 1;
				int last = Mathf.FloorToInt(Mathf.Max(from, to) / period) + 1;
				for (int k = first; k <= last; k++)
				{
					AddHit(hits, k * period + eventTime, animationEvent, from, to, includeFrom, forward);
				}
			}

			hits.Sort(delegate(Hit a, Hit b)
			{
				int byTime = forward ? a.m_at.CompareTo(b.m_at) : b.m_at.CompareTo(a.m_at);
				return byTime != 0 ? byTime : a.m_order.CompareTo(b.m_order);
			});
			foreach (Hit hit in hits)
			{
				due.Add(hit.m_event);
			}
		}

		private static void AddHit(List<Hit> hits, float at, AnimationEvent animationEvent, float from, float to, bool includeFrom, bool forward)
		{
			bool passed = forward ? (at > from || (includeFrom && at == from)) && at <= to : (at < from || (includeFrom && at == from)) && at >= to;
			if (passed)
			{
				Hit hit = new Hit();
				hit.m_at = at;
				hit.m_order = hits.Count;
				hit.m_event = animationEvent;
				hits.Add(hit);
			}
		}
	}

	/// <summary>
	/// The legacy Animation component: named states over clips, played, stopped and advanced
	/// each frame by their wrap modes; clip events call the object's scripts by name. The clips'
	/// curves are missing, so nothing is posed.
	/// </summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		private AnimationClip m_clip;
		private bool m_playAutomatically = true;
		private WrapMode m_wrapMode = WrapMode.Default;
		private List<AnimationState> m_states = new List<AnimationState>();
		// What Sample or GameObject.SampleAnimation last posed, and at what time (the clips have
		// no curves, so that is all sampling does here).
		internal AnimationClip m_sampledClip;
		internal float m_sampledTime;

		/// <summary>
		/// The default clip, which Play() plays; it gets a state under its name if it has none.
		/// </summary>
		public AnimationClip clip
		{
			get { return m_clip; }
			set
			{
				m_clip = value;
				if (value != null && StateOf(value) == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		/// <summary>
		/// Whether the default clip plays when the component is enabled.
		/// </summary>
		public bool playAutomatically
		{
			get { return m_playAutomatically; }
			set { m_playAutomatically = value; }
		}

		/// <summary>
		/// Setting it sets every state's wrap mode; states added later whose clip has the Default
		/// mode take it.
		/// </summary>
		public WrapMode wrapMode
		{
			get { return m_wrapMode; }
			set
			{
				m_wrapMode = value;
				foreach (AnimationState state in m_states)
				{
					state.wrapMode = value;
				}
			}
		}

		/// <summary>
		/// True while any state plays.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_states)
				{
					if (state.enabled)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// The state of that name, or null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in m_states)
				{
					if (state.name == name)
					{
						return state;
					}
				}

				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_states.ToArray().GetEnumerator();
		}

		#region Clips

		/// <summary>
		/// Adds the clip as a state of that name, replacing a state of the same name.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				Debug.LogError("AddClip: the animation clip is null.");
				return;
			}

			AnimationState existing = this[newName];
			if (existing != null)
			{
				m_states.Remove(existing);
			}

			m_states.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(AnimationClip clip)
		{
			m_states.RemoveAll(delegate(AnimationState state) { return state.clip == clip; });
		}

		public void RemoveClip(string clipName)
		{
			m_states.RemoveAll(delegate(AnimationState state) { return state.name == clipName; });
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state != null ? state.clip : null;
		}

		public int GetClipCount()
		{
			return m_states.Count;
		}

		#endregion

		#region Playing

		/// <summary>
		/// Plays the default clip; false when there is none.
		/// </summary>
		public bool Play()
		{
			if (m_clip == null)
			{
				return false;
			}

			AnimationState state = StateOf(m_clip);
			if (state == null)
			{
				AddClip(m_clip, m_clip.name);
				state = StateOf(m_clip);
			}

			PlayState(state);
			return true;
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		/// <summary>
		/// Plays the state without blending and stops the others (there are no layers here, so
		/// both modes stop every other state). A state already playing is not rewound.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return false;
			}

			PlayState(state);
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
		}

		/// <summary>
		/// There is no blending here: as Play.
		/// </summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		/// <summary>
		/// Stops every state and rewinds it.
		/// </summary>
		public void Stop()
		{
			foreach (AnimationState state in m_states)
			{
				state.Stop();
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.Stop();
			}
		}

		public void Rewind()
		{
			foreach (AnimationState state in m_states)
			{
				state.Rewind();
			}
		}

		public void Rewind(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.Rewind();
			}
		}

		/// <summary>
		/// Poses the object as the playing states say; the clips have no curves, so only the last
		/// clip and time sampled are noted.
		/// </summary>
		public void Sample()
		{
			foreach (AnimationState state in m_states)
			{
				if (state.enabled)
				{
					m_sampledClip = state.clip;
					m_sampledTime = state.time;
				}
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		/// <summary>
		/// GameObject.SampleAnimation: the clip has no curves, so sampling poses nothing; the clip
		/// and time are noted on the object's Animation, if it has one.
		/// </summary>
		internal static void SampleOn(GameObject go, AnimationClip clip, float time)
		{
			Animation animation = go.GetComponent<Animation>();
			if (animation != null)
			{
				animation.m_sampledClip = clip;
				animation.m_sampledTime = time;
			}
		}

		private AnimationState StateOf(AnimationClip clip)
		{
			foreach (AnimationState state in m_states)
			{
				if (state.clip == clip)
				{
					return state;
				}
			}

			return null;
		}

		private AnimationState Find(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found on " + gameObject.name + ".");
			}

			return state;
		}

		private void PlayState(AnimationState state)
		{
			foreach (AnimationState other in m_states)
			{
				if (other != state && other.enabled)
				{
					other.Stop();
				}
			}

			state.weight = 1f;
			state.enabled = true;
		}

		#endregion

		#region Engine side

		private void OnEnable()
		{
			if (m_playAutomatically && m_clip != null)
			{
				Play();
			}
		}

		/// <summary>
		/// Each frame every playing state moves on by the frame's time and the events it passed
		/// are sent.
		/// </summary>
		private void Update()
		{
			float deltaTime = Time.deltaTime;
			foreach (AnimationState state in m_states.ToArray())
			{
				if (!state.enabled || !m_states.Contains(state))
				{
					continue;
				}

				foreach (AnimationEvent animationEvent in state.Advance(deltaTime))
				{
					FireEvent(animationEvent, state);
				}
			}
		}

		/// <summary>
		/// Calls the event's method on every script of the object (no receiver is no error),
		/// passing the event itself, or the parameter of the method's type, or nothing.
		/// </summary>
		private void FireEvent(AnimationEvent animationEvent, AnimationState state)
		{
			if (m_destroyed || !gameObject.active)
			{
				return;
			}

			animationEvent.m_animationState = state;
			foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
			{
				if (script.m_destroyed)
				{
					continue;
				}

				MethodInfo method = Lifecycle.Find(script.GetType(), animationEvent.functionName, 1);
				if (method == null)
				{
					continue;
				}

				object[] arguments = EventArguments(method, animationEvent);
				if (arguments == null)
				{
					Debug.LogError("AnimationEvent '" + animationEvent.functionName + "' on " + gameObject.name + ": the method's parameter type can not be passed by an animation event.");
					continue;
				}

				Lifecycle.Run(method, script, arguments);
			}
		}

		private static object[] EventArguments(MethodInfo method, AnimationEvent animationEvent)
		{
			ParameterInfo[] parameters = method.GetParameters();
			if (parameters.Length == 0)
			{
				return new object[0];
			}

			Type type = parameters[0].ParameterType;
			if (type == typeof(AnimationEvent))
			{
				return new object[] { animationEvent };
			}

			if (type == typeof(string))
			{
				return new object[] { animationEvent.stringParameter };
			}

			if (type == typeof(float))
			{
				return new object[] { animationEvent.floatParameter };
			}

			if (type == typeof(int))
			{
				return new object[] { animationEvent.intParameter };
			}

			if (typeof(Object).IsAssignableFrom(type))
			{
				Object reference = animationEvent.objectReferenceParameter;
				if (ReferenceEquals(reference, null) || type.IsInstanceOfType(reference))
				{
					return new object[] { reference };
				}
			}

			return null;
		}

		/// <summary>
		/// A copy gets states of its own over the same clips, not playing, as a new object has.
		/// </summary>
		internal override void CopyInto(Component clone, Dictionary<Object, Object> map)
		{
			base.CopyInto(clone, map);
			Animation copy = (Animation)clone;
			copy.m_states = new List<AnimationState>();
			foreach (AnimationState state in m_states)
			{
				copy.m_states.Add(new AnimationState(copy, state.clip, state.name));
			}

			copy.m_sampledClip = null;
			copy.m_sampledTime = 0f;
		}

		#endregion
	}
}
