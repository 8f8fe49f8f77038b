/*
 * Unlocks a set of dials once every dial-placed state passes its checker and the object is on the
 * input layer, and finishes when all dials sit at their victory angles. Dial checks re-run at
 * start, on any subscribed state change and when the zoom-up opens; a state change that enables
 * the dials also runs the dial-placed action queue.
 */
using UnityEngine;

public class StableDoorPuzzle : Puzzle, IStateListener
{
	[SerializeField] StateBool[]			m_dialStates;
	[SerializeField] StableDoorDial[]	m_dials;
	
	public ActionQueue m_dialPlacedAQ = null;
	
	StateVariableChecker[] m_dialStateVC = null;

//====================================
// MonoBehaviour
//====================================

	protected override void Start()
	{
		foreach ( StateBool state in m_dialStates )
		{
			StateManager.Subscribe( state, this );
		}
		
		// Checkers are built before CanBeActive is read below or by OnStateChange.
		m_dialStateVC = new StateVariableChecker[ m_dialStates.Length ];
		for ( int i = 0; i < m_dialStates.Length; ++i )
		{
			m_dialStateVC[i] = new StateVariableChecker( m_dialStates[i] );
		}
		
		base.Start();
		
		if ( CanBeActive )
		{
			foreach ( StableDoorDial dial in m_dials )
			{
				dial.Enable();
			}
			Active = true;
		}
	}
	
	public override bool CanBeActive
	{
		get
		{
			return Layer.IsInputLayer( gameObject ) && AllDialsPlaced();
		}
	}
	
	bool AllDialsPlaced()
	{
		// With no dial states this returns true.
		foreach ( StateVariableChecker stateVC in m_dialStateVC )
		{
			if ( !stateVC.Check() )
			{
				return false;
			}
		}
		return true;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		foreach ( StateBool state in m_dialStates )
		{
			StateManager.Unsubscribe( state, this );
		}
	}
//------------------------------------

	public void DialTurned()
	{
		bool isDone = true;
		foreach ( StableDoorDial dial in m_dials )
		{
			if ( !dial.IsAtVictoryAngle() )
			{
				isDone = false;
				break;
			}
		}
		// Completion deactivates the puzzle and runs the inherited completion queue directly, made
		// critical first when it requires it.
		if ( isDone )
		{
			Active = false;
			if ( m_actionQueueOnCompleted != null )
			{
				if ( m_actionQueueOnCompleted.RequiresCritical )
				{
					m_actionQueueOnCompleted.MakeCritical();
				}
				m_actionQueueOnCompleted.StartActionQueue();
			}
		}
	}
	
	public void OnStateChange()
	{
		if ( CanBeActive )
		{
			foreach ( StableDoorDial dial in m_dials )
			{
				dial.Enable();
			}
			if ( m_dialPlacedAQ != null )
			{
				if ( m_dialPlacedAQ.RequiresCritical )
				{
					m_dialPlacedAQ.MakeCritical();
				}
				m_dialPlacedAQ.StartActionQueue();
			}
			Active = true;
		}
	}
	
	protected override void OnZoomupFinishedOpening()
	{
		if ( CanBeActive )
		{
			foreach ( StableDoorDial dial in m_dials )
			{
				dial.Enable();
			}
			Active = true;
		}
	}
}
