using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Game Building/Action Queue")]
public class ActionQueue : MonoBehaviour, ISkippable
{
	#region Fields

	/// <summary>
	/// At most one queue is critical at a time. MakeCritical sets it; a removing action or Cleanup
	/// clears it.
	/// </summary>
	private static ActionQueue m_criticalQueue;

	// array of actions
	public ActionQueueElement[] m_actions;

	public bool m_lockout;
	public bool m_skippable = false;

	public bool m_requiresCritical;
	
	private ActionQueueElement m_currentAction;
	private List<ActionQueueElement> m_pastActions;
	private ActionQueue m_parent;

	public string m_error = string.Empty;

	// whether it's being played appropriately
	private bool m_isPlaying = false;
	private bool m_registeredSkippable = false;
	private bool m_skipping = false;
	
	// for skipping
	// currently running coroutine, for termination
	private Coroutine m_coroutine;
	
	// allow descendants to keep track of ascendants for releasing skip lockout
	private HashSet<ActionQueue> m_children = new HashSet<ActionQueue>();
	
	#endregion

	#region EditorStuff

	protected static void AllCheckRequiresCritical()
	{
		Object[] actionQueues = Resources.FindObjectsOfTypeAll(typeof(ActionQueue));

		foreach(Object actionQueueObj in actionQueues)
		{
			ActionQueue aq = (ActionQueue)actionQueueObj;
			aq.CheckRequiresCritical();

			if(aq.m_error != string.Empty)
			{
				Debug.LogError(aq.name + ": " + aq.m_error, aq);
			}
		}
	}
	#endregion

	#region Properties

	public bool RequiresCritical
	{
		get { return m_requiresCritical; }
	}

	public bool IsCritical
	{
		get { return m_criticalQueue == this; }
	}

	private ActionQueue Parent
	{
		get
		{
			return m_parent;
		}
		set
		{
			m_parent = value;
			if(m_parent != null)
			{
				m_parent.AddChild(this);
			}
		}
	}

	#endregion


	#region PublicMethods

	public Coroutine StartActionQueue()
	{
		return StartActionQueue(null);
	}
	
	public Coroutine StartActionQueue(ActionQueue parent)
	{
		Parent = parent;

		m_children.Clear();
		
		m_coroutine = StartCoroutine(_StartActionQueue());
		return m_coroutine;
	}

	protected IEnumerator _StartActionQueue()
	{
		// A queue that needs criticality refuses to run unless it was made critical first. It
		// aborts before registering anything, so there is nothing to undo.
		if(RequiresCritical && !IsCritical)
		{
			Debug.LogError("Critical-Requiring Action Queue " + name + " started without being Critical. Aborting.");
			yield break;
		}

		// mark that we're playing so that we can skip
		m_isPlaying = true;
		
		if(m_skippable)
		{
			SkipManager.AddSkippable(this);
			m_registeredSkippable = true;
		}

		if(m_lockout)
		{
			SkippableLockout.Add();
		}
		
		// depth-first iteration
		List<ActionQueueElement> queue = new List<ActionQueueElement>(m_actions);
		m_pastActions = new List<ActionQueueElement>();
		
		while(queue.Count > 0)
		{
			// grab the element from the front of the queue
			ActionQueueElement currentAction = m_currentAction = queue[0];
			queue.RemoveAt(0);
			
			// if we're skipping, skip!
			if(m_skipping)
			{
				// While skipping, each element's Skip is used instead of StartAction, and the
				// queue waits only if Skip returned a coroutine.
				Coroutine skippingAction = m_currentAction.Skip();

				if(skippingAction != null)
				{
					yield return skippingAction;
				}

			}
			// actually act like normal
			else
			{
				Coroutine runningAction = currentAction.StartAction();
				
				
				// Criticality is cleared right after a removing action starts, without waiting for
				// it to finish.
				if(currentAction.RemovesCritical && IsCritical)
				{
					m_criticalQueue = null;
				}

				// Actions that do not wait run alongside the elements that follow them.
				if(currentAction.Waits)
				{
					yield return runningAction;

				}
			}

			
			// keep track of things so that we can go back if skipping
			m_pastActions.Add(currentAction);
			queue.InsertRange(0, currentAction.Children);
		}
		
		// Cleanup is guarded by m_isPlaying and resets it, so it runs at most once per play.
		if(m_isPlaying)
		{
			// must've finished cleanly
			Cleanup();
		}
	}
	
	public Coroutine Skip()
	{
		return Skip(null);
	}

	/// <summary>
	/// If playing, completed elements get SkipPostPlay, the current one gets SkipWhilePlaying, and
	/// the running coroutine is returned for the caller to wait on. If not playing, the queue
	/// starts already in skip mode, so every element's Skip is used.
	/// </summary>
	public Coroutine Skip(ActionQueue parent)
	{			
		m_skipping = true;
		
		if(m_isPlaying)
		{
			// skip back and insert skipping behavior

			foreach(ActionQueueElement aqe in m_pastActions)
			{
				aqe.SkipPostPlay();
			}

			if(m_currentAction != null)
			{
				m_currentAction.SkipWhilePlaying();
			}
			else
			{
				Debug.LogWarning(name + " could not skip current action, it was null");
			}

			return m_coroutine;
		}
		else
		{
			return StartActionQueue(parent);
		}
	}

	/// <summary>
	/// The skip flag is always cleared from the root down, so the whole tree stops together.
	/// </summary>
	public void StopSkipping()
	{
		// find the top parent and stop skipping there
		if(Parent != null)
		{
			Parent.StopSkipping();
		}
		else
		{
			StopSkippingRecursive();
		}
	}

	public void MakeCritical()
	{
		m_criticalQueue = this;
	}

	// best-first search ultimately determined that the order of the following
	// lines does not matter, there's no time when order matters, even when looking for matching actions
	public void CheckRequiresCritical()
	{
		bool previously = m_requiresCritical;
		m_requiresCritical = false;
		m_error = string.Empty;
		ActionCriticality criticalityLevel = ActionCriticality.NONE;

		foreach(ActionQueueElement a in m_actions)
		{
			ActionCriticality nextCriticalityLevel = a.CheckCriticality(criticalityLevel, new HashSet<ActionQueue>());
			m_error += a.ErrorText;
			
			if(nextCriticalityLevel > criticalityLevel)
			{
				criticalityLevel = nextCriticalityLevel;
			}
		}
		
		m_requiresCritical = (criticalityLevel != ActionCriticality.NONE);
		
		
		// if we just finished processing a change in criticality, go ahead and process
		// the criticality of all connected AQs, and force them to refresh their error strings

		// also, need the previous i, otherwise an infinite chain of calls will happen
		if(!previously && m_requiresCritical)
		{
			AllCheckRequiresCritical();
		}
		
	}
	
	/// <summary>
	/// The visited set stops cycles between queues. Returns true as soon as any element reports a
	/// level above NONE.
	/// </summary>
	public bool RecursiveRequiresCritical(ActionCriticality incoming, HashSet<ActionQueue> visited)
	{
		if(visited.Contains(this))
		{
			return false;
		}
		else
		{
			visited.Add(this);
		}
		
		ActionCriticality criticalityLevel = incoming;
		
		// best-first search ultimately determined that the order of the following
		// lines does not matter, there's no time when order matters
		foreach(ActionQueueElement a in m_actions)
		{
			ActionCriticality next = a.CheckCriticality(criticalityLevel, visited);
			
			if(next > criticalityLevel)
			{
				criticalityLevel = next;
			}
			
			if(next > ActionCriticality.NONE)
			{
				return true;
			}
		}
		
		return false;
	}

	#endregion
	
	// add an empty ActionQueueElement and return it - for the editor
	public ActionQueueElement AddAction(System.Type actionType)
	{
		ActionQueueElement[] newActions = new ActionQueueElement[m_actions.Length + 1];
		
		for(int i = 0; i < newActions.Length - 1; i++)
		{
			newActions[i] = m_actions[i];
		}
		
		// Create a new child object to add to this ActionQueue in the hierarchy
		ActionQueueElement newAction = gameObject.AddComponent(actionType) as ActionQueueElement;
		newActions[newActions.Length - 1] = newAction;
		m_actions = newActions;
		
		return newAction;
	}

	#region HelperMethods

	// clean up
	protected void Cleanup()
	{
		if(!m_isPlaying)
		{
			return;
		}
		
		if(m_lockout)
		{
			SkippableLockout.Subtract();
		}
		
		if(m_registeredSkippable)
		{
			SkipManager.RemoveSkippable(this);
			m_registeredSkippable = false;
		}

		// Resets each PlayAnimationAction's clip to its first frame unless its persist flag
		// matches how the queue ended. Play, Rewind, Sample and Stop together apply frame zero and
		// then leave the animation stopped.
		for(int i = m_actions.Length - 1; i >= 0; i--)
		{
			if(m_actions[i] is PlayAnimationAction)
			{
				PlayAnimationAction playAnimation = (PlayAnimationAction)m_actions[i];
				
				if(playAnimation == null)
					continue;
					
				if(m_skipping && playAnimation.m_persistIfSkipped)
					continue;
					
				if(!m_skipping && playAnimation.m_persistIfNotSkipped)
					continue;
				
				playAnimation.m_animation.clip = playAnimation.m_clip;
				
				playAnimation.m_animation.Play();
				playAnimation.m_animation.Rewind();
				
				playAnimation.m_animation.Sample();
				
				playAnimation.m_animation.Stop();
			}
		}
		
		m_isPlaying = false;
		m_skipping = false;
        m_currentAction = null;

		// Only a critical queue clears the critical slot and saves the profile when it finishes.
		if(IsCritical)
		{
			m_criticalQueue = null;
			
			if(ProfileManager.CurrentProfile != null)
			{
				Debug.Log("Post AQ Saving! " +name);
				ProfileManager.CurrentProfile.Save();
			}
		}
	}

	protected void AddChild(ActionQueue child)
	{
		m_children.Add(child);
	}
	
	protected void StopSkippingRecursive()
	{
		Debug.Log(name + " stopped skipping");
		
		m_skipping = false;
		
		foreach(ActionQueue child in m_children)
		{
			child.StopSkippingRecursive();
		}
	}

	// shouldn't happen, but adding in case anyway
	protected void OnDisable()
	{
		// something external broke us, do our best to undo our stuff
		if(m_isPlaying && m_lockout)
		{
			if(IsCritical)
			{
				Debug.LogWarning("Left node during Critical ActionQueue " + name + "! Something might've broke!");
			}
			
			SkippableLockout.Subtract();
		}

		if(m_registeredSkippable)
		{
			Debug.LogWarning("Skippable ActionQueue " + name + "  did not get a chance to clean up after itself");
			SkipManager.RemoveSkippable(this);
			m_registeredSkippable = false;
		}
		// Undone: a later Cleanup or OnDisable does not undo it again.
		m_isPlaying = false;
	}

	protected void Reset()
	{
		// Editor Reset starts the queue with no actions.
		m_actions = new Action[0];
	}

	#endregion
}
