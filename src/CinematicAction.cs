/*
 * Plays a movie clip as a mesh renderer's texture, raising the material alpha while it plays and
 * stopping the clip when playback ends or a skip sets m_skipping; the skip overrides may also run
 * FadeOut, which lowers alpha to zero over kDieOffTime.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Cinematic action.
/// Plays a movie on a target renderer, fading it in.
/// </summary>
[AddComponentMenu("")]
public class CinematicAction : Action 
{
	public MovieTexture m_movieClip;
	public MeshRenderer	m_renderTarget;
	public bool m_hideCursor;
	
	protected float m_startTime;
	protected float m_endTime;
	
	public const float kDieOffTime = 0.2f;
	
	
	public override string ActionName      { get { return "Play Cinematic"; } }
	
	
	/// <summary>
	/// Hides the target with zero alpha before the action ever runs.
	/// </summary>
	void  Start(){
		m_renderTarget.material.mainTexture = m_movieClip;
		Color newc = m_renderTarget.material.color;
		newc.a = 0;
		m_renderTarget.material.color = newc;
	}
	
	protected override IEnumerator _StartAction()
	{
		m_renderTarget.material.mainTexture = m_movieClip;
		m_movieClip.Play();
		m_startTime = Time.time;
		m_endTime   = m_startTime + m_movieClip.duration;
		Color newc = m_renderTarget.material.color;
		newc.a = 0;
		m_renderTarget.material.color = newc;
		// Alpha rises by the frame time, so it reaches 1 after about one second of play; setting
		// m_skipping ends this loop on its next frame.
		while( m_movieClip.isPlaying && !m_skipping )
		{
			
			newc.a+=Time.deltaTime;
			if(newc.a>1.0f)
				newc.a=1.0f;
			m_renderTarget.material.color = newc;
			yield return null;
		}

		m_movieClip.Stop();
	}
	
	/// <summary>
	/// Fades only while more than kDieOffTime remains: a clip ending at time 15 fades out if
	/// skipped before 14.8.
	/// </summary>
	public override void SkipPostPlay() {
		// Just let the movie finish gracefully
		if( Time.time < m_endTime - kDieOffTime )
		{
			StartCoroutine(FadeOut());
		}
	}

	public override void SkipWhilePlaying() {
		m_skipping = true;
		if( Waits && Time.time < m_endTime - kDieOffTime )
		{
			StartCoroutine(FadeOut());
		}
	}
	
	protected IEnumerator FadeOut()
	{
		Color originalColor = m_renderTarget.material.color;
		Color newColor = originalColor;
		float t = 0;
		while( t < kDieOffTime )
		{
			newColor.a = Mathf.Lerp( originalColor.a, 0, Mathf.InverseLerp( 0, kDieOffTime, t ) );
			m_renderTarget.material.color = newColor;
			
			yield return null;
			
			t += Time.deltaTime;
		}
		
		m_movieClip.Stop();
	}
}
