/*
 * Plays the audio clips set for the current state of the nearest MetaState controller, through
 * AudioManager as SFX, ambience or music. The first state change after setup, or after a zoomup
 * finishes opening, only restores the state's trailing looping clip. Later changes play the
 * state's whole clip list in order, reading m_altStateInfo when the state index fell and the
 * controller is bidirectional. Each sequence carries a coroutine ID, so starting a new one or
 * closing a zoomup ends the old one at its next step. Controllers under a root named Zoomups or
 * Zoomins ignore changes while that zoomup is closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SFXController : MonoBehaviour, IMetaStateControlled
{
	public AudioType audioType = AudioType.SFX;
	public SFXControllerInfo[] m_stateInfo = new SFXControllerInfo[0];
	public SFXControllerInfo[] m_altStateInfo = new SFXControllerInfo[0];
	public bool m_isBiDirectional;
	
	protected bool m_useAltState;
	protected bool m_isInZoomup;
	protected bool m_zoomupIsOpen;
	protected int m_currentCoroutineID;
	protected int m_prevStateIndex;
	
	private AudioSource m_currentSource;
	
	private bool m_setCurrentState;
	protected void Awake()
	{
		// Walks up to the root transform, whose name decides whether this controller counts as
		// part of a zoomup.
		Transform curTransform = transform;
		while(curTransform.parent != null)
		{
			if(curTransform.parent != null)
			{
				curTransform = curTransform.parent;
			}			
			else
			{
				break;	
			}
		}
		
		if(curTransform.name == "Zoomups" || curTransform.name == "Zoomins")
		{
			m_isInZoomup = true;
		}	
	}
	
	public void OnZoomupFinishedOpening()
	{
		// Clearing this flag makes the following call take the restore path in OnMetaStateChange.
		m_setCurrentState = false;
		m_zoomupIsOpen = true;
		OnMetaStateChange();
	}
	
	/// <summary>
	/// Looping sources would otherwise keep playing after the zoomup closes; the object is
	/// destroyed after 5 seconds. A running sequence quits at its next step.
	/// </summary>
	public void OnZoomupStartedClosing()
	{
		m_zoomupIsOpen = false;
		GetNewCoroutineID();
		
		if(m_currentSource != null && m_currentSource.loop)
		{
			m_currentSource.Stop();
			Destroy(m_currentSource.gameObject, 5);
		}
	}
	
	protected int GetNewCoroutineID()
	{	
		return ++m_currentCoroutineID;
	}
	
	protected int CurrentCoroutineID
	{
		get{ return m_currentCoroutineID; }
	}
	
	private IEnumerator _PlayLastClip()
	{	
		SFXControllerInfo sfxci = CurrentStateInfo();
	
		// Only a non-null, looping last clip is restored. For clips [A, B, C] with C looping, only
		// C starts; if C does not loop, nothing plays.
		if(sfxci.TotalClips > 0 && sfxci.m_clips[sfxci.TotalClips - 1] != null && sfxci.m_loop[sfxci.TotalClips - 1])
		{
			switch(audioType)
			{
				case AudioType.SFX:
					m_currentSource = AudioManager.PlaySFX(sfxci.m_clips[sfxci.TotalClips - 1],
						false,
						sfxci.m_loop[sfxci.TotalClips - 1]);
					break;
				case AudioType.AMB:
					// Ambience and music switch only when the clip differs from the one already
					// playing, so re-entering a state does not restart them.
					if(AudioManager.AmbClip != sfxci.m_clips[sfxci.TotalClips - 1])
					{
						AudioManager.CancelAmb(AudioManager.AmbClip);
						AudioManager.PlayAmb(sfxci.m_clips[sfxci.TotalClips - 1],
							10);
					}
					break;
				case AudioType.BGM:
					if(AudioManager.BGMClip != sfxci.m_clips[sfxci.TotalClips - 1])
					{
						AudioManager.CancelBGM(AudioManager.BGMClip);
						AudioManager.PlayBGM(sfxci.m_clips[sfxci.TotalClips - 1],
							10);
					}
					break;
			}
		}

		yield return null;	
	}
	
	private IEnumerator _PlayClips()
	{	
		int id = GetNewCoroutineID();
		
		SFXControllerInfo sfxci = CurrentStateInfo();
		
		for(int i = 0; i < sfxci.TotalClips; i++)
		{	
			if(id != CurrentCoroutineID)
			{
				yield break;
			}
			
			// A null entry moves on without waiting and stops whatever source is current, looping
			// or not. For [A (2 s), null, B looping], A plays, is stopped after 2 seconds, and B
			// then loops until the next change or closing.
			if(sfxci.m_clips[i] != null)
			{
				// A looping source from an earlier step is stopped before the next clip starts,
				// while non-looping ones are left to finish.
				if(m_currentSource != null && m_currentSource.loop)
				{
					m_currentSource.Stop();
					Destroy(m_currentSource.gameObject, 5);
				}

				switch(audioType)
				{
					case AudioType.SFX:
						m_currentSource = AudioManager.PlaySFX(sfxci.m_clips[i],
							false,
							sfxci.m_loop[i]);
						break;
					case AudioType.AMB:
						if(AudioManager.AmbClip != sfxci.m_clips[i])
						{
							AudioManager.CancelAmb(AudioManager.AmbClip);
							AudioManager.PlayAmb(sfxci.m_clips[i],
								10);
						}
						break;
					case AudioType.BGM:
						if(AudioManager.BGMClip != sfxci.m_clips[i])
						{
							AudioManager.CancelBGM(AudioManager.BGMClip);
							AudioManager.PlayBGM(sfxci.m_clips[i],
								10);
						}
						break;
				}
				
				yield return new WaitForSeconds(sfxci.m_clips[i].length);
			}
			else
			{
				if(m_currentSource != null)
				{
					m_currentSource.Stop();
					Destroy(m_currentSource.gameObject, 5);
				}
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
		
		if(m_isInZoomup)
		{
			if(!m_zoomupIsOpen)
				return;
		}
		
		if(!m_setCurrentState)
		{		
			StartCoroutine(_PlayLastClip());
			m_setCurrentState = true;
		}
		else
		{
			// Direction is measured against the last handled state: going from state 3 to 1
			// selects the alternate infos, and going from 1 to 3 selects the normal ones.
			if(m_prevStateIndex > Controller.State)
			{
				m_useAltState = true;
			}
			else
			{
				m_useAltState = false;
			}
				
			StartCoroutine(_PlayClips());
		}
		
		// The state is recorded on the restore path too, but not when an early return above
		// skipped the change.
		m_prevStateIndex = Controller.State;
		
	}
	
	public void SyncToMetaState()
	{
		if(Controller != null)
		{
			Controller.StandardSync<SFXControllerInfo>(this, ref m_stateInfo);
			Controller.StandardSync<SFXControllerInfo>(this, ref m_altStateInfo);
		}
		
		
	}
	
	public SFXControllerInfo CurrentStateInfo()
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
