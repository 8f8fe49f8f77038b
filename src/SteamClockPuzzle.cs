using UnityEngine;

public class SteamClockPuzzle : MonoBehaviour
{
	public StateBool[] m_prerequisiteStates;
	public StateBool m_initState;
	public StateBool m_victoryState;
	public StateBool[] m_steamStates;
	public StateBool[] m_leverStates;	

	public ActionQueue m_onCompleteActionQueue;
		
	void Start()
	{
		// initialize the steam to the off state the first time we come in and we're enabled
		if( IsEnabled() )
		{
			if( m_initState.Value == false )
			{
			Debug.Log( "Turn on the steam!" );
				foreach( StateBool stateBool in m_steamStates )
				{
					stateBool.Value = false;
				}
				m_initState.Value = true;
			}
		}
		else
		{
			Debug.Log( "Turn off the steam!" );
			foreach( StateBool stateBool in m_steamStates )
			{
				stateBool.Value = true;
			}
		
		}
	}

	public bool IsEnabled()
	{
		// An empty prerequisite list makes the puzzle always enabled.
		foreach (StateBool stateBool in m_prerequisiteStates)
		{
			if (stateBool.Value == false)
			{
				return false;
			}
		}
		return true;		
	}

	public bool IsComplete()
	{			
		return m_victoryState.Value;
	}
	
	public void LeverWasToggled( SteamClockLever lever )
	{
		// toggle the steam valve states coming from the lever
		foreach( StateBool stateBool in lever.m_steamStates )
		{
			// Valves shared by several levers are toggled by each of them, so the order of presses
			// does not matter, only how many times each is pressed.
			stateBool.Value = ( stateBool.Value == false );
		}
		
		// check if they are all on, and trigger victory if so
		bool bAllOn = true;
		// Victory needs every listed steam state on; an empty list wins on the first toggle.
		foreach( StateBool stateBool in m_steamStates )
		{
			if( stateBool.Value == false )
			{
				bAllOn = false;
				break;
			}	
		}
			
		if( bAllOn )
		{		
			m_victoryState.Value = true;
			// All levers are forced on at victory, whatever their positions were.
			foreach( StateBool stateBool in m_leverStates )
			{
				stateBool.Value = true;
			}			
						
			if( m_onCompleteActionQueue.RequiresCritical == true )
			{
				m_onCompleteActionQueue.MakeCritical();
			}
			m_onCompleteActionQueue.StartActionQueue();
		}
	
    	// The profile is saved after every toggle, win or not.
    	ProfileManager.CurrentProfile.Save();
	}
}
