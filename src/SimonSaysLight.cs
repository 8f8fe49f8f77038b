/*
 * A clickable Simon Says light that reports its assigned index to the puzzle and can stay lit or
 * flash for a set time.
 */
using System.Collections;
using UnityEngine;

public class SimonSaysLight : MonoBehaviour
{
	public SimonSaysPuzzle m_puzzle;
	
	public int LightIndex { get; set; }
	
	void Start()
	{
		TurnOff();
	}
	
	public void TurnOn( float stayLitForDuration = 0 )
	{
		// A duration of zero or less leaves the light on until TurnOff.
		if ( stayLitForDuration > 0 )
		{
			StartCoroutine( _LightForTime( stayLitForDuration ) );
		}
		else
		{
			renderer.enabled = true;
		}
	}
	
	public void TurnOff()
	{
		renderer.enabled = false;
	}
	
	void OnInputDown( Vector2 position )
	{
		m_puzzle.LightSelected( LightIndex );
	}
	
	IEnumerator _LightForTime( float duration )
	{
		TurnOn();
		yield return new WaitForSeconds( duration );
		TurnOff();
	}
}
