/*
 * Holds handlers that animation events call to set shared state objects, start action queues,
 * change the skippable lockout count, and call AllowTransition on every SpriteSequenceController
 * and AnimationController under this object. Handlers that take an AnimationEvent read their
 * target from objectReferenceParameter and their value from intParameter.
 */
using UnityEngine;

[AddComponentMenu("Miscellaneous/Animation Utils/(Veltalia) Animation Events")]
public class AnimEvents : AnimationEvents
{
	public ActionQueue[]	m_actionQueues;
	
	private SpriteSequenceController[] SSCs;
	private AnimationController[]	ACs;
	
	public void SetStateBool(AnimationEvent ae)
    {
		// The cast throws if the event's object parameter is not a StateBool. An intParameter of 0
		// clears the value, and any other number, such as 2 or -1, sets it.
		StateBool stateBool = (StateBool)ae.objectReferenceParameter;
		int boolValue = ae.intParameter;
		
		if(boolValue == 0)
			stateBool.Value = false;
		else
			stateBool.Value = true;
    }
	
	public void ToggleStateBool(StateBool stateBool)
	{
		stateBool.Value = !stateBool.Value;
	}
	
	public void EnableStateBools(StateBool[] stateBools)
	{		
		foreach(StateBool stateBool in stateBools)
		{
			stateBool.Value = true;
		}
	}
	
	public void DisableStateBools(StateBool[] stateBools)
	{		
		foreach(StateBool stateBool in stateBools)
		{
			stateBool.Value = false;
		}
	}
	
	public void SetStateInt(AnimationEvent ae)
    {
		StateInt stateInt = (StateInt)ae.objectReferenceParameter;
		
		stateInt.Value = ae.intParameter;
    }
	
	public void IncrementStateInt(StateInt stateInt)
    {
		stateInt.Value++;
    }
	
	public void DecrementStateInt(StateInt stateInt)
    {
		// The value is clamped after the decrement, so 0 stays 0 rather than becoming -1.
		stateInt.Value--;
		
		if(stateInt.Value < 0)
		{
			stateInt.Value = 0;	
		}
    }
	
	public void StartActionQueue(int aqIndex)
    {
		Debug.Log("start aq " + aqIndex);
		
		if(m_actionQueues[aqIndex] != null)
		{
			m_actionQueues[aqIndex].MakeCritical();
			
			m_actionQueues[aqIndex].StartActionQueue();
		}
    }
	
	public void AddLockout()
	{
		SkippableLockout.Add();
	}
	
	public void SubtractLockout()
	{
		SkippableLockout.Subtract();	
	}
	
	public void AllowTransitions()
	{
		// Both child lists are fetched once and then cached, so controllers added under this
		// object later are not reached.
		if(SSCs == null)
		{
			SSCs = GetComponentsInChildren<SpriteSequenceController>();			
		}
		
		foreach(SpriteSequenceController SSC in SSCs)
		{
			SSC.AllowTransition();
		}
		
		if(ACs == null)
		{
			ACs = GetComponentsInChildren<AnimationController>();
		}
		
		foreach(AnimationController AC in ACs)
		{
			AC.AllowTransition();	
		}
	}
}
