/*
 * Hidden until Show, which flashes a growing, fading sprite over one second and then hides it
 * again.
 */
using System.Collections;
using UnityEngine;

public class SimonSaysEvilEagle : MonoBehaviour
{
	void Start()
	{
		renderer.enabled = false;
	}
	
	public void Show()
	{
		renderer.enabled = true;
		
		StartCoroutine( _Showing() );
	}
	
	IEnumerator _Showing()
	{
		float startTime = Time.time;
		float t = 0f;
		float duration = 1f;
		
		while ( t < 1f )
		{
			t = ( Time.time - startTime ) / duration;
			if ( t > 1f )
			{
				t = 1f;
			}
			// Scale grows from 0 to 10 while alpha falls from 0.5 to 0; at t = 0.5 scale is 5 and
			// alpha 0.25.
			transform.localScale = new Vector3( t * 10, t * 10, 1f );
			renderer.material.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f - t * 0.5f );
			yield return null;
		}
		
		transform.localScale = new Vector3( 1f, 1f, 1f );
		renderer.material.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
		renderer.enabled = false;
	}
}
