/*
 * A dial that turns by -60 degrees per tap once enabled, saves its angle in a state variable,
 * animates the turn and then tells its puzzle.
 */
using System.Collections;
using UnityEngine;

public class StableDoorDial : MonoBehaviour
{
	[SerializeField] StateInt			m_angle;
	[SerializeField] StableDoorPuzzle	m_parentPuzzle;
	[SerializeField] int				m_victoryAngle;
	[SerializeField] float				m_rotateSpeedInSeconds;
	[SerializeField] AudioClip			m_turnAudioClip;
	
	bool m_bEnabled;
	
	void Start()
	{
		transform.localEulerAngles = new Vector3( 0f, 0f, m_angle.Value );
	}
	
	void Update()
	{
		
	}
	
	public void Enable()
	{
		m_bEnabled = true;
	}
	
	public bool IsAtVictoryAngle()
	{
		return ( m_victoryAngle == m_angle.Value );
	}
	
	public void OnInputDown()
	{
		if ( !m_bEnabled )
		{
			return;
		}
		int oldAngle = m_angle.Value;
		// The stored angle changes at once; the coroutine only animates from oldAngle to it.
		m_angle.Value -= 60;
		StartCoroutine( _TurnDial( oldAngle ) );
	}
	
	IEnumerator _TurnDial( int oldAngle )
	{
		SkippableLockout.Add();
		if ( m_turnAudioClip != null )
		{
			AudioManager.PlaySFX( m_turnAudioClip );
		}
		
		float startTime = Time.time;
		// A duration of zero or less skips the loop and the dial snaps to its new angle.
		while ( ( Time.time - startTime ) < m_rotateSpeedInSeconds )
		{
			transform.localEulerAngles = new Vector3( 0f, 0f, Mathf.Lerp( oldAngle, m_angle.Value, ( Time.time - startTime ) / m_rotateSpeedInSeconds ) );
			yield return null;
		}
		transform.localEulerAngles = new Vector3( 0f, 0f, m_angle.Value );
		// Wraps after the animation so -300 to -360 turns forward, then stores 0; wrapping first
		// would lerp backward from -300 to 0.
		if ( m_angle.Value <= -360 )
		{
			m_angle.Value = m_angle.Value + 360;
		}
		
		m_parentPuzzle.DialTurned();
		
		SkippableLockout.Subtract();
	}
}
