using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("")]
public abstract class ActionQueueElement : MonoBehaviour
{
	// work around constructor serialization problem
	public bool m_isEditingDescription = false;
	
	// so that we don't erase this guy after creation, only bubble
	// up an error if it turns out that it wasn't given a compatible subclass
	public bool m_errorDetected = false;

	public string m_description = string.Empty;
	public bool m_isExpanded = true;
	
	// override in subclass to set the name of the action for the editor
	public virtual string ActionName
	{
		get{ return "AQ Element"; }
	}

	public virtual bool RequiresCritical
	{
		get{ return false; }
	}

	public virtual bool RemovesCritical
	{
		get{ return false; }
	}

	public virtual bool ErrorDetected
	{
		get{ return m_errorDetected; }
		set{ m_errorDetected = value; }
	}

	public string ErrorText
	{
		get;

		set;
	}

	public virtual bool Waits
	{
		get
		{
			return false;
		}
	}

	// override these stubs in subclasses

	public abstract ActionQueueElement[] Children
	{
		get;
	}
	

	// return overhead if queue needs to stop executing while this is playing
	public abstract Coroutine StartAction();
	
	
	// adjust any variables that need to be set if we skipped this action (isVisible, etc.)
	public abstract void SkipPostPlay();

	// stop playing this action nicely
	public abstract void SkipWhilePlaying();

	// called if we are to skip back over this node
	// queue.Skip() - return overhead for controlled skipping, or null if queue doesn't need to stop executing
	public abstract Coroutine Skip();


	// recursive method for updating criticality error messages and requiresCritical
	public abstract ActionCriticality CheckCriticality(ActionCriticality incoming, HashSet<ActionQueue> visited);
}
