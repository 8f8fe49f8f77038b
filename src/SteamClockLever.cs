/*
 * Ignores clicks once the puzzle is complete. Before the puzzle is enabled, a click runs the
 * optional queue. Otherwise the lever plays a sound, flips its own state and has the puzzle flip
 * its linked steam states and check for victory.
 */
using UnityEngine;

public class SteamClockLever : MonoBehaviour
{
	public SteamClockPuzzle m_puzzle;	
	public StateBool m_leverState;
	public StateBool [] m_steamStates;
	public AudioClip[] m_leverSounds;
	public ActionQueue m_clickBeforeEnabledActionQueue;
	
	public void OnInputDown()
	{     
		if( m_puzzle.IsComplete() == true )
		{
			return;
		}
		
		if( m_puzzle.IsEnabled() == false )
		{
			if( m_clickBeforeEnabledActionQueue != null )
			{
				if( m_clickBeforeEnabledActionQueue.RequiresCritical == true )
				{
					m_clickBeforeEnabledActionQueue.MakeCritical();
				}
				
				m_clickBeforeEnabledActionQueue.StartActionQueue();
			}			
			return;
		}
		
		AudioManager.PlaySFX( m_leverSounds );
		
		m_leverState.Value = ( m_leverState.Value == false );
		m_puzzle.LeverWasToggled( this );
	}	
}
