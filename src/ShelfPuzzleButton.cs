/*
 * A shelf puzzle button that, once enabled, asks its puzzle to apply the press and, if accepted,
 * plays a click and hides its renderer for 0.3 seconds as the press visual.
 */
using System.Collections;
using UnityEngine;

public class ShelfPuzzleButton : MonoBehaviour
{
	[SerializeField] private ShelfPuzzleLight[]	m_attachedLights;
	[SerializeField] private ShelfPuzzle		m_parentPuzzle;
	[SerializeField] private AudioClip m_buttonAudioClip;
	
//====================================
// Public Functions
//====================================

	public bool Enabled { get; set; }
	public ShelfPuzzleLight[] AttachedLights { get { return m_attachedLights; } }
	
	protected void Awake()
	{
		// Buttons stay inert until the puzzle enables them.
		Enabled = false;
	}
	
	public void OnInputDown()
	{
		if ( !Enabled )
		{
			return;
		}
	
		if ( m_parentPuzzle.ButtonPushed( this ) )
		{
			StartCoroutine( _PushButton() );
		}
	}
	
//------------------------------------
	
	
	IEnumerator _PushButton()
	{
		// Paired with Subtract at the end so the lockout spans the whole animation.
		SkippableLockout.Add();
		if( m_buttonAudioClip != null ) {
			AudioManager.PlaySFX(m_buttonAudioClip);
		}
		
		renderer.enabled = false;
		yield return new WaitForSeconds( 0.3f );
		renderer.enabled = true;
		
		SkippableLockout.Subtract();
	}
}
