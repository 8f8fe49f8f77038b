/*
 * Drives the SpriteAnimation on this object from per-state lists of sprite sequences belonging to
 * the nearest MetaState controller. The first state change only shows the state's last sequence.
 * Later changes play every sequence in order, each for its animation's duration, and use
 * m_altStateInfo when the index fell and the controller is bidirectional. A sequence flagged to
 * delay transitions makes the next state change wait until AllowTransition is called, as
 * AnimEvents.AllowTransitions does. Coroutine IDs end superseded sequences, and a separate watcher
 * restarts looping sprite animations whenever their synced Animation clip starts playing again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteSequenceController : MonoBehaviour, IMetaStateControlled
{
	public SpriteSequenceControllerInfo[] m_stateInfo = new SpriteSequenceControllerInfo[0];
	public SpriteSequenceControllerInfo[] m_altStateInfo = new SpriteSequenceControllerInfo[0];
	public bool m_isBiDirectional;
	
	protected bool m_useAltState;
	protected int m_currentCoroutineID;
	protected int m_loopWatchID;
	protected int m_prevStateIndex;
	protected bool m_allowTransition = true;
	
	private Sprite m_refSprite;
	private SpriteAnimation m_refSpriteAnim;
	
	private bool m_setCurrentState;
	
	protected int GetNewCoroutineID()
	{	
		return ++m_currentCoroutineID;
	}
	
	protected int CurrentCoroutineID
	{
		get{ return m_currentCoroutineID; }
	}
	
    private Sprite m_sprite
    {
		get
		{
			if(m_refSprite == null)
			{
				m_refSprite = GetComponent<Sprite>();
			}
			
			return m_refSprite;
		}
    }
    
    private SpriteAnimation m_spriteAnimation
    {
		get
		{
			if(m_refSpriteAnim == null)
			{
				m_refSpriteAnim = gameObject.GetComponent<SpriteAnimation>();
			}
			
			return m_refSpriteAnim;
		}
    }
    
    private void setCurrentSpriteAnimationState(int index)
    {
		SpriteSequenceControllerInfo ssci = CurrentStateInfo();
	
		if(m_spriteAnimation.m_sequence != null)
		{
			m_spriteAnimation.Stop();	
		}	
		
        // An empty slot resets the animation to the same defaults that a new slot gets in
        // SpriteSequenceControllerInfo and clears any pending transition delay. It also fades the
        // sprite to no image using that slot's fading factor.
        if(ssci.m_spriteSequences[index] == null)
        {
            m_spriteAnimation.m_sequence = null;
            m_spriteAnimation.m_secondsPerFrame = 0.5f;
            m_spriteAnimation.m_fadingFactor = 0;
            m_spriteAnimation.m_syncAnim = null;
            m_spriteAnimation.m_syncClip = null;
            m_spriteAnimation.m_loop = false;
            m_spriteAnimation.m_useOffsets = false;
			m_delayTransition = false;
			
            m_sprite.FadeToSpriteUV(null, ssci.m_fadingFactor[index]);
        }
        else
        {
			if(ssci.m_fixPosition[index])
			{
				transform.localPosition = ssci.m_fixedPosition[index];
			}
			
            m_spriteAnimation.m_sequence        = ssci.m_spriteSequences[index];
            m_spriteAnimation.m_secondsPerFrame = ssci.m_secondsPerFrame[index];
            m_spriteAnimation.m_fadingFactor    = ssci.m_fadingFactor[index];
            m_spriteAnimation.m_syncAnim        = ssci.m_syncAnim[index];
            m_spriteAnimation.m_syncClip        = ssci.m_syncClip[index];
            m_spriteAnimation.m_loop            = ssci.m_loop[index];
            m_spriteAnimation.m_useOffsets      = ssci.m_useOffsets[index];
			m_delayTransition					= ssci.m_delayTransition[index];
			
			m_spriteAnimation.Play();
			
			// Only looping sequences with both a sync Animation and a sync clip get a watcher. A
			// watcher from an earlier slot ends when a newer one starts or when these settings no
			// longer meet its loop condition.
			if(m_spriteAnimation.m_loop
				&& m_spriteAnimation.m_syncAnim != null
				&& m_spriteAnimation.m_syncClip != null)
			{
				StartCoroutine(_LoopWatch());
			}
        }

    }
    
    private IEnumerator _LoopWatch()
    {
		// A newer watcher takes over from this one.
		int id = ++m_loopWatchID;
		AnimationState playingState =
			m_spriteAnimation.m_syncAnim[m_spriteAnimation.m_syncClip.name];
		
		bool isPlaying = m_spriteAnimation.m_syncAnim.IsPlaying(playingState.name);
		
		while(id == m_loopWatchID
			&& m_spriteAnimation.m_loop
			&& m_spriteAnimation.m_syncAnim != null
			&& m_spriteAnimation.m_syncClip != null)
		{
			// Only changes in the clip's playing state matter. A switch to playing restarts the
			// sprite animation and waits out its duration, while a switch to stopped is only
			// recorded.
			if(isPlaying != m_spriteAnimation.m_syncAnim.IsPlaying(playingState.name))
			{
				isPlaying = m_spriteAnimation.m_syncAnim.IsPlaying(playingState.name);
				
				if(isPlaying)
				{
					m_spriteAnimation.Play();
					
					yield return new WaitForSeconds(m_spriteAnimation.Duration);
				}
			}
			
			yield return null;
		}
    }
	
	private IEnumerator _PlaySpriteSequences()
	{	
		int id = GetNewCoroutineID();
		
		SpriteSequenceControllerInfo ssci = CurrentStateInfo();
		
		for(int i = 0; i < ssci.TotalSpriteSequences; i++)
		{	
			if(id != CurrentCoroutineID)
			{
				yield break;
			}
			
			setCurrentSpriteAnimationState(i);
			
	        // An empty slot moves on after one frame instead of waiting out a duration.
	        if(m_spriteAnimation.m_sequence != null)
	        {
				yield return new WaitForSeconds(m_spriteAnimation.Duration);
			}
			else
			{
				yield return null;
			}
		}		
	}
	
    protected MetaState m_controller;
    public  MetaState Controller
    {
        get
        {
            if((Application.isEditor && !Application.isPlaying)
            	||(!m_controller))
            {
	            // always get controller if in the editor or
	            // if the cached controller reference is null
	            m_controller = MetaState.FindController(transform);
			}
			
			return m_controller;
        }
        
        set{ m_controller = value; }
    }

	public void AllowTransition()
	{
		if(m_allowTransition == false)
		{
			m_allowTransition = true;
		}
	}
	
	protected bool m_delayTransition;
	
	protected IEnumerator _DelayTransition()
	{
		// Each pending transition polls once per frame until AllowTransition sets the flag back.
		// The direction and the sequence then use the state current at release, not the state when
		// the change was requested.
		m_allowTransition = false;
		
		while(m_allowTransition == false)
		{
			yield return null;	
		}

		if(m_prevStateIndex > Controller.State)
		{
			m_useAltState = true;
		}
		else
		{
			m_useAltState = false;
		}
		
		// Several pending calls all resume on the same release. Each takes a newer coroutine ID,
		// so only the last sequence to start keeps running.
		StartCoroutine(_PlaySpriteSequences());
		
		m_prevStateIndex = Controller.State;
		
		yield break;
	}

    public void OnMetaStateChange()
    {
		if(Controller == null)
		{
			Debug.LogWarning(name + " cannot handle callback without MetaState component");
			return;
		}
		
		if(Controller.State >= m_stateInfo.Length)
		{
			Debug.LogWarning(name + " lacks info for state " + Controller.State + ", is it synced?");
			return;
		}
		
		// This path returns before m_prevStateIndex and m_setCurrentState are touched;
		// _DelayTransition updates the index once it is released.
		if(m_delayTransition)
		{	
			StartCoroutine(_DelayTransition());
			
			return;
		}
		
		if(!m_setCurrentState)
		{
			SpriteSequenceControllerInfo ssci = CurrentStateInfo();
			
			// For a state with 3 sequences, index 2 is shown directly, without playing 0 and 1
			// first.
			int targetIndex = ssci.TotalSpriteSequences - 1;
			
			// A state with no sequences has nothing to show.
			if(targetIndex >= 0)
				setCurrentSpriteAnimationState(targetIndex);
			
			if(targetIndex >= 0 && ssci.m_spriteSequences[targetIndex] != null)
			{
				// A non-looping last sequence is stopped right after it starts. With offsets on,
				// the object moves to the x and y offset of that sequence's final sprite and keeps
				// its z, so for 8 sprites offsets[7] is used.
				if(!ssci.m_loop[targetIndex])
				{					
					m_spriteAnimation.Stop();
					
					if(ssci.m_useOffsets[targetIndex])
					{
						int offsetIndex = ssci.m_spriteSequences[targetIndex].sprites.Length - 1;
						
						m_spriteAnimation.gameObject.transform.localPosition = new Vector3(ssci.m_spriteSequences[targetIndex].offsets[offsetIndex].x, 
																						 ssci.m_spriteSequences[targetIndex].offsets[offsetIndex].y,
																						 m_spriteAnimation.gameObject.transform.localPosition.z);
					}
				}				
			}
			
			m_setCurrentState = true;
		}
		else
		{
			if(m_prevStateIndex > Controller.State)
			{
				m_useAltState = true;
			}
			else
			{
				m_useAltState = false;
			}
				
			StartCoroutine(_PlaySpriteSequences());
		}
		
		m_prevStateIndex = Controller.State;	
    }
    
    public void SyncToMetaState()
    {
        if(Controller != null)
        {
            Controller.StandardSync<SpriteSequenceControllerInfo>(this, ref m_stateInfo);      
            Controller.StandardSync<SpriteSequenceControllerInfo>(this, ref m_altStateInfo);      
        }
    }
    
    public SpriteSequenceControllerInfo CurrentStateInfo()
    {
		if(m_useAltState && m_isBiDirectional)
		{
	        return m_altStateInfo[Controller.State];
		}
		else
		{
	        return m_stateInfo[Controller.State];
		}
    }
    
}
