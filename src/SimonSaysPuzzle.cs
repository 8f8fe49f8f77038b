/*
 * Plays a Simon Says game as a state machine: WaitToShowCode plays an intro flourish and draws a
 * random sequence, ShowCode flashes it, and WaitForGuess checks each tapped light. A finished
 * round marks the next success flag and lengthens the next sequence by one; a wrong tap clears all
 * flags and restarts from round zero. When every success flag is true the state becomes Complete,
 * which is final.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SimonSaysPuzzle : Puzzle
{
	private enum PuzzleState
	{
		ShowCode,
		WaitForGuess,
		WaitToShowCode,
		Complete,
	}
	
	[SerializeField] SimonSaysLight[]	m_lights;
	[SerializeField] StateBool[]		m_successStateVars;
	[SerializeField] GameObject			m_puppeteerEyes;
	[SerializeField] SimonSaysEvilEagle	m_evilEagle;
	[SerializeField] AudioClip			m_preSequenceSound;
	[SerializeField] AudioClip[]		m_sequenceSounds;
	[SerializeField] AudioClip[]		m_successSound;
	[SerializeField] AudioClip[]		m_failSound;
	[SerializeField] StateBool			m_puzzleDisableState;
	
	List<int> m_sequence = new List<int>();
	int m_guessIndex;
	int m_roundNum;
	PuzzleState m_state = PuzzleState.WaitToShowCode;
	
//====================================
// Puzzle
//====================================
	public override bool CanBeActive
	{
		get
		{
			return !m_puzzleDisableState.Value;
		}
	}
//------------------------------------
	
	protected override void Start()
	{
		base.Start();

		for ( int i = 0; i < m_lights.Length; ++i )
		{
			// Indexes are assigned by array position, so the scene order of m_lights defines each
			// light's index.
			m_lights[i].LightIndex = i;
		}
		
		m_puppeteerEyes.renderer.enabled = false;
		
		if ( !m_puzzleDisableState.Value )
		{
			SetState( PuzzleState.WaitToShowCode );
		}
		else
		{
			SetState( PuzzleState.Complete );
		}
	}
	
	public override void Skip()
	{
		// Stopping the coroutines halts a running flourish or sequence before the lights are
		// cleared and the state is locked as Complete.
		base.StopAllCoroutines();
		TurnOffAllLights();
		SetState( PuzzleState.Complete );
		base.Skip();
	}
//------------------------------------
	
	void SetState( PuzzleState state )
	{
		if ( m_state == PuzzleState.Complete )
		{
			// Don't go any further after having completed the puzzle
			return;
		}
		
		m_state = state;
		
		// Only the two states with coroutines start work; WaitForGuess and Complete just record
		// the state for LightSelected and the guard above.
		switch ( state )
		{
			case PuzzleState.WaitToShowCode:
				StartCoroutine( _WaitToShowCode() );
				break;
			case PuzzleState.ShowCode:
				StartCoroutine( _ShowCode() );
				break;
		}
	}
	
	void TurnOffAllLights()
	{
		foreach ( SimonSaysLight light in m_lights )
		{
			light.TurnOff();
		}
	}
	
	void TurnOnLights( int[] indexes )
	{
		foreach ( int i in indexes )
		{
			m_lights[i].TurnOn();
		}
	}
	
	IEnumerator _WaitToShowCode()
	{
		yield return new WaitForSeconds( 1 );
		
		m_puppeteerEyes.renderer.enabled = true;
		
		AudioManager.PlaySFX( m_preSequenceSound );
		TurnOffAllLights();
		yield return new WaitForSeconds( 0.15f );
		
		// The flourish uses lights and sounds 0 to 4, so both arrays need at least five entries.
		TurnOnLights( new int[]{ 0, 4 } );
		AudioManager.PlaySFX( m_sequenceSounds[0] );
		yield return new WaitForSeconds( 0.15f );
		TurnOffAllLights();
		TurnOnLights( new int[]{ 1, 3 } );
		AudioManager.PlaySFX( m_sequenceSounds[1] );
		yield return new WaitForSeconds( 0.15f );
		TurnOffAllLights();
		TurnOnLights( new int[]{ 2 } );
		AudioManager.PlaySFX( m_sequenceSounds[2] );
		yield return new WaitForSeconds( 0.15f );
		TurnOffAllLights();
		TurnOnLights( new int[]{ 1, 3 } );
		AudioManager.PlaySFX( m_sequenceSounds[3] );
		yield return new WaitForSeconds( 0.15f );
		TurnOffAllLights();
		TurnOnLights( new int[]{ 0, 4 } );
		AudioManager.PlaySFX( m_sequenceSounds[4] );
		yield return new WaitForSeconds( 0.15f );
		TurnOffAllLights();
		
		yield return new WaitForSeconds( 1 );
		
		// Pick a random sequence
		m_guessIndex = 0;
		m_sequence.Clear();
		// Length is round number plus four: 4 entries in round 0, 5 in round 1.
		for ( int i = 0; i < ( m_roundNum + 4 ); ++i )
		{
			// Range with integer bounds excludes the maximum, so each entry is a valid light
			// index.
			m_sequence.Add( Random.Range( 0, m_lights.Length ) );
		}
		
		SetState( PuzzleState.ShowCode );
	}
	
	IEnumerator _ShowCode()
	{
		// Each entry lights for 0.5 s with a 0.1 s gap, so a 4-entry sequence takes 2.4 s.
		foreach ( int i in m_sequence )
		{
			m_lights[i].TurnOn();
			AudioManager.PlaySFX( m_sequenceSounds[i] );
			
			yield return new WaitForSeconds( 0.5f );
			m_lights[i].TurnOff();
			
			yield return new WaitForSeconds( 0.1f );
		}
		
		m_puppeteerEyes.renderer.enabled = false;
		
		SetState( PuzzleState.WaitForGuess );
	}
	
	public void LightSelected( int lightIndex )
	{
		if ( m_state != PuzzleState.WaitForGuess )
		{
			return;
		}
		
		m_lights[lightIndex].TurnOn( 0.3f );
		AudioManager.PlaySFX( m_sequenceSounds[lightIndex] );
		
		if ( lightIndex == m_sequence[m_guessIndex] )
		{
			++m_guessIndex;
			
			HandleIfSequenceIsComplete();
		}
		else
		{
			// Fail
			ResetPuzzle();
			// ResetPuzzle has already queued the next WaitToShowCode, so the eagle and camera
			// animation play during its one-second wait.
			m_evilEagle.Show();
			Camera.main.GetComponent<Animation>().Play();
		}
	}
	
	void HandleIfSequenceIsComplete()
	{
		if ( m_guessIndex >= m_sequence.Count )
		{
			// Round complete
			DropNextPuppet();
			// The puppet is dropped first so the final round's flag counts; with three flags,
			// completion follows round 2's six-entry sequence.
			if ( IsComplete() )
			{
				SetState( PuzzleState.Complete );
				StartCoroutine( OnCompleted() );
			}
			else
			{
				++m_roundNum;
				SetState( PuzzleState.WaitToShowCode );
			}
		}
	}
	
	void DropNextPuppet()
	{
		AudioManager.PlaySFX(m_successSound);
		foreach( StateBool state in m_successStateVars )
		{
			// Only the first false flag is set, so flags fill in array order.
			if ( !state.Value )
			{
				state.Value = true;
				break;
			}
		}
	}
	
	void ResetPuzzle()
	{
		AudioManager.PlaySFX(m_failSound);
		ReviveAllPuppets();
		m_roundNum = 0;
		m_guessIndex = 0;
		
		SetState( PuzzleState.WaitToShowCode );
	}
	
	void ReviveAllPuppets()
	{
		foreach ( StateBool state in m_successStateVars )
		{
			state.Value = false;
		}
	}
	
	bool IsComplete()
	{
		foreach ( StateBool state in m_successStateVars )
		{
			if ( !state.Value )
			{
				return false;
			}
		}
		return true;
	}
}
