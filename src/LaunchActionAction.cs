/*
 * Starts another action queue from the queue holding this component, first making the launched
 * queue critical if it requires it. When this queue was critical but the launch does not need
 * criticality, the current profile is saved. The criticality check reports REMOVES whenever the
 * launched queue, searched recursively, requires criticality.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Launch action action.
/// Launches another action queue, making it critical if it requires it.
/// </summary>
[AddComponentMenu("")]
public class LaunchActionAction : Action 
{
	public ActionQueue m_actionQueueToLaunch;
	
	public override string    ActionName   { get { return "Launch Action"; } }
	public override bool      RequiresCritical { get { return false; } }
	public override bool      RemovesCritical { get { return CanLaunchCritical(); } }
	
	public ActionQueue        ActionQueueToLaunch { 
		get { return m_actionQueueToLaunch; }
	}
	
	protected override IEnumerator _StartAction()
	{
		ActionQueue prompter = GetComponent<ActionQueue>();
		// Read before the launch, because the save decision below depends on the prompting queue's
		// state at that point.
		bool hasCritical = prompter.IsCritical;
		
		if( m_actionQueueToLaunch != null )
		{
			bool launchRequiresCritical = m_actionQueueToLaunch.RequiresCritical;
			if( ActionQueueToLaunch != null )
			{
				if( launchRequiresCritical )
				{
					Debug.Log("Making critical."+name);
					ActionQueueToLaunch.MakeCritical();
				}
				yield return ActionQueueToLaunch.StartActionQueue( prompter );
			}
			// Saves only when this queue was critical, the launched queue does not require
			// criticality, and a profile is loaded.
			if( hasCritical && !launchRequiresCritical && ProfileManager.CurrentProfile != null ) {
				Debug.Log("Crit-removing launch action saving [Launched AQ noncritical]! "+name);
				ProfileManager.CurrentProfile.Save();
			}
		}
		else if( hasCritical && ProfileManager.CurrentProfile != null ) {
			Debug.Log("Crit-removing launch action saving [No launched AQ]! "+name);
			ProfileManager.CurrentProfile.Save();
		}
		yield break;
	}

	public override ActionCriticality CheckCriticality(ActionCriticality incoming, HashSet<ActionQueue> visited)
	{
		// Error state is reset rather than appended to, so each check starts clean for this
		// action.
		ErrorDetected = false;
		ErrorText = string.Empty;
		if( RecursiveRequiresCritical(incoming, visited) ) {
			
			if(incoming == ActionCriticality.REMOVES) {
				ErrorDetected = true;
				ErrorText += "Cannot perform action \"" + ActionName + "\", criticality is removed by a prior action\n";
			}
			return ActionCriticality.REMOVES;
		}
		return ActionCriticality.NONE;
	}

	protected bool RecursiveRequiresCritical(ActionCriticality incoming, HashSet<ActionQueue> visited) {
		if(ActionQueueToLaunch == null) {
			return false;
		}
		// The copy keeps queues seen along this branch from being marked as visited in the
		// caller's set.
		HashSet<ActionQueue> visitedCopy = new HashSet<ActionQueue>(visited);
		if(ActionQueueToLaunch.RecursiveRequiresCritical(incoming, visitedCopy)) {
			return true;
		}
		return false;
	}
	
	protected bool CanLaunchCritical() {
		if(ActionQueueToLaunch == null) {
			return false;
		}
		if( ActionQueueToLaunch.RequiresCritical ) {
			return true;
		}
		return false;
	}
}
