/*
 * Scales this particle emitter's emission by DifficultyManager.s_quality. The original rates are
 * read only once, so repeated calls don't compound: defaults of 10 and 20 at quality 0.5 give 5
 * and 10.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class ParticleQualityController : MonoBehaviour
{
	private bool m_haveDefaults;
	public float m_defaultMinEmitRate;
	public float m_defaultMaxEmitRate;
	
	public ParticleQualityController()
	{
	}
	
	void Start()
	{
		SetQuality();
	}
	
	public void SetQuality()
	{
		if(m_haveDefaults == false)
		{
			m_defaultMinEmitRate = particleEmitter.minEmission;
			m_defaultMaxEmitRate = particleEmitter.maxEmission;
			m_haveDefaults = true;
		}
		
		particleEmitter.minEmission = DifficultyManager.s_quality * m_defaultMinEmitRate;
		particleEmitter.maxEmission = DifficultyManager.s_quality * m_defaultMaxEmitRate;
	}
}
