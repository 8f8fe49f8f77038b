using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene object's state, read from the game state: a state is enabled when all its state
/// variables check true, and the highest enabled one is current (0 when none is). The
/// IMetaStateControlled components under it (down to a nested MetaState) keep an info entry per
/// state, matched by id; they are synced and told the state on Start and told each change.
/// </summary>
[AddComponentMenu("Game Building/Meta State")]
public class MetaState : MonoBehaviour, IStateListener
{
	public MetaStateInfo[] m_states = new MetaStateInfo[0];

	protected int m_state;

	/// <summary>
	/// The MetaState on the transform or nearest up its chain, or null.
	/// </summary>
	public static MetaState FindController(Transform t)
	{
		while (t != null)
		{
			MetaState controller = t.GetComponent<MetaState>();
			if (controller != null)
			{
				return controller;
			}

			t = t.parent;
		}

		return null;
	}

	public int State
	{
		get { return m_state; }
	}

	public MetaStateInfo[] States
	{
		get { return m_states; }
	}

	protected void Start()
	{
		foreach (MetaStateInfo info in m_states)
		{
			foreach (StateVariableChecker checker in info.m_statevars)
			{
				StateManager.Subscribe(checker.Relevant(), this);
			}
		}

		m_state = EnabledState();
		foreach (IMetaStateControlled controlled in Controlled())
		{
			controlled.SyncToMetaState();
			controlled.OnMetaStateChange();
		}
	}

	protected void OnDestroy()
	{
		foreach (MetaStateInfo info in m_states)
		{
			foreach (StateVariableChecker checker in info.m_statevars)
			{
				StateManager.Unsubscribe(checker.Relevant(), this);
			}
		}
	}

	/// <summary>
	/// A watched variable was set: the controlled components hear only of a change of state.
	/// </summary>
	public void OnStateChange()
	{
		int state = EnabledState();
		if (state != m_state)
		{
			m_state = state;
			foreach (IMetaStateControlled controlled in Controlled())
			{
				controlled.OnMetaStateChange();
			}
		}
	}

	/// <summary>
	/// Rebuilds the owner's info array in the order of the states, keeping each entry whose
	/// StateID is a state's id; states without one get a new entry.
	/// </summary>
	public void StandardSync<T>(IMetaStateControlled owner, ref T[] info) where T : IMetaStateLinked, new()
	{
		StandardSync(owner, ref info, null);
	}

	/// <summary>
	/// As StandardSync, with initNew setting up each new entry.
	/// </summary>
	public void StandardSync<T>(IMetaStateControlled owner, ref T[] info, System.Action<T> initNew) where T : IMetaStateLinked, new()
	{
		T[] synced = new T[m_states.Length];
		for (int i = 0; i < m_states.Length; i++)
		{
			bool found = false;
			for (int j = 0; info != null && j < info.Length && !found; j++)
			{
				if (info[j].StateID == m_states[i].id)
				{
					synced[i] = info[j];
					found = true;
				}
			}

			if (!found)
			{
				synced[i] = new T();
				synced[i].StateID = m_states[i].id;
				if (initNew != null)
				{
					initNew(synced[i]);
				}
			}
		}

		info = synced;
	}

	private int EnabledState()
	{
		for (int i = m_states.Length - 1; i > 0; i--)
		{
			if (m_states[i].Enabled)
			{
				return i;
			}
		}

		return 0;
	}

	/// <summary>
	/// The controlled components of the active objects under this one whose controller it is.
	/// </summary>
	private IMetaStateControlled[] Controlled()
	{
		List<IMetaStateControlled> controlled = new List<IMetaStateControlled>();
		foreach (Component component in GetComponentsInChildren(typeof(IMetaStateControlled)))
		{
			if (FindController(component.transform) == this)
			{
				controlled.Add((IMetaStateControlled)component);
			}
		}

		return controlled.ToArray();
	}
}
