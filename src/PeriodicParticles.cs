/*
 * Emits a particle burst with a sound at random intervals. When the skippable lockout is active or
 * the meta state marks the current state off, it retries every m_missedDelay seconds instead. The
 * controller is looked up lazily, and always again in the editor outside play mode.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Effects/Periodic Particles")]
public class PeriodicParticles : MonoBehaviour, IMetaStateControlled
{
	public float m_minDelay = 2.0f;
	public float m_maxDelay = 8.0f;
	public float m_missedDelay = 1.0f;
	public AudioClip[] m_sfx;

	[HideInInspector]
	public LinkedBool[] m_info;
	
	protected ParticleEmitter m_emitter;
	
	protected MetaState m_controller;
    public MetaState Controller { 
		get
		{
			// In edit mode the lookup runs on every access, so hierarchy changes are picked up.
			if ( (Application.isEditor && !Application.isPlaying) || !m_controller )
				m_controller = MetaState.FindController(this.transform);
			
			return m_controller;
		}
		set
		{
			m_controller = value;
		}
	}
	public void SyncToMetaState()
	{
		if (Controller != null)
			Controller.StandardSync(this, ref m_info, delegate(LinkedBool lb){ lb.val = true; });
	}
	public void OnMetaStateChange()
	{ }
	
	protected IEnumerator Start()
	{
		m_emitter = GetComponent<ParticleEmitter>();
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(m_minDelay, m_maxDelay));
			// m_info is indexed by the controller's current state, so it must have an entry for
			// each state.
			while ( SkippableLockout.Active || (Controller && !m_info[Controller.State].val) )
				yield return new WaitForSeconds(m_missedDelay);
			
			AudioManager.PlaySFX(m_sfx);
			m_emitter.Emit();
		}
	}
}
