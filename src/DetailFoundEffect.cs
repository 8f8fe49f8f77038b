/*
 * Turns off this object's particle emission once m_emitTime has passed, so the live particles can
 * finish, and then destroys the object after m_lifeTime.
 */
using UnityEngine;

[AddComponentMenu("Effects/Detail Found")]
public class DetailFoundEffect : MonoBehaviour
{
	public float m_emitTime;
	public float m_lifeTime;
	protected float m_timeAlive;
	protected bool m_emitting = true;
	
	protected void Update()
	{
		m_timeAlive += Time.deltaTime;
		if(m_timeAlive > m_emitTime && m_emitting == true)
		{
			m_emitting = false;
			GetComponent<ParticleEmitter>().emit = false;
		}
		
		if(m_timeAlive > m_lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
