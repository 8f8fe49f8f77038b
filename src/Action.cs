using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("")]
public abstract class Action : ActionQueueElement
{
	// may be utilized by subclasses
	protected bool m_skipping = false;

	/// <summary>
	/// When true, the queue waits for this action's coroutine before starting the next element.
	/// </summary>
	public bool m_wait = true;
	
	// override in subclass to set the name of the action for the editor
	public override string ActionName
	{
		get{ return "Abstract Action"; }
	}

	public override bool Waits
	{
		get
		{
			return m_wait;
		}
	}

	public virtual bool AlwaysWaits
	{
		get
		{
			return false;
		}
	}

	// override these stubs in subclasses
	public override ActionQueueElement[] Children
	{
		get{ return new ActionQueueElement[0]; } // no children!
	}
	
	// the coroutine that the action queue should wait for
	public override Coroutine StartAction()
	{
		m_skipping = false;
		return StartCoroutine(_StartAction());
	}
	
	// the actual stuff that the action does
	protected virtual IEnumerator _StartAction()
	{
		Debug.LogWarning("Action does not override StartAction");
		yield break;
	}
	
	// adjust any variables that need to be set if we skipped this action
	public override void SkipPostPlay()
	{
		// no-op
	}
	
	// stop playing this action nicely
	public override void SkipWhilePlaying()
	{
		// Subclasses read m_skipping to cut their coroutine short.
		m_skipping = true;
	}
	
	// queue.Skip() - return overhead for controlled skipping, or null if queue doesn't need to stop executing
	public override Coroutine Skip()
	{
		// A critical action must still run while skipping, so without an override it is played in
		// full with m_skipping set, and nothing is returned to wait on.
		if(RequiresCritical)
		{
			Debug.LogError("Critical Action does not override Skip()! Playing action normally", this);
			m_skipping = true;
			StartCoroutine(_StartAction());
		}
		
		return null;	// no overhead
	}
	

	// implemented here, since the vast majority of actions do not impact critical AQs
	// if it's explicitly used, we know Skip() is implemented. Typically try/catched in
	// the editor via the method call on Children
	public override ActionCriticality CheckCriticality(ActionCriticality incoming, HashSet<ActionQueue> visited)
	{
		ErrorDetected = false;
		ErrorText = string.Empty;
		
		if(RemovesCritical)
		{
			if(incoming == ActionCriticality.REMOVES)
			{
				ErrorDetected = true;
				ErrorText = "Cannot perform action \"" + ActionName + "\", criticality is removed by a prior action\n";
			}
			return ActionCriticality.REMOVES;
		}
		else if(RequiresCritical)
		{
			if(incoming == ActionCriticality.REMOVES)
			{
				ErrorDetected = true;
				ErrorText = "Cannot perform action \"" + ActionName + "\", criticality is removed by a prior action\n";
			}
			return ActionCriticality.REQUIRES;
		}
		else
		{
			return ActionCriticality.NONE;
		}
	}
}
