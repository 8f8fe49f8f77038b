/*
 * Relays its collisions and taps to the slider object by SendMessage, so the slider needs methods
 * with those names.
 */
using UnityEngine;

public class StarLockCollider : MonoBehaviour {
	public GameObject	m_slider;
	
	private void OnCollisionEnter( Collision other )
	{
		m_slider.SendMessage( "OnHitSomething", other );
	}
	
	private void OnCollisionExit( Collision other)
	{
		m_slider.SendMessage( "OnStoppedHittingSomething", other );
	}
	
	public void OnInputDown( Vector2 position )
	{
		m_slider.SendMessage( "OnInputDown", position );
	}
}
