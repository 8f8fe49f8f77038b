/*
 * Each frame, sets the hint button's label text, colour and hover glow from the registered hint
 * user's current mode and charge; a press is forwarded to HintStatus. When a hint or skip becomes
 * ready, it plays the ready sound and bursts every emitter once. m_playedChargedEffect keeps that
 * effect from repeating until the button falls back to charging.
 */
using UnityEngine;

[AddComponentMenu("GUI/Simple Hint Button")]
public class SimpleHintButton : MonoBehaviour
{
	[SerializeField] protected Color m_fullTextColor;
	[SerializeField] protected Color m_notFullTextColor;
	[SerializeField] protected Local3dText m_label;
	[SerializeField] protected TaggedText m_hintText;
	[SerializeField] protected TaggedText m_skipText;
	[SerializeField] protected TaggedText m_skipChargingText;
	[SerializeField] protected AudioClip m_readySFX;
	[SerializeField] protected ParticleEmitter[] m_emitter;
	[SerializeField] protected HoverGlow m_hoverGlow;
	/// <summary>
	/// Set after the ready effect plays, and cleared only by HINT below full charge or by CANTSKIP.
	/// A full HINT followed by SKIP therefore shares one effect.
	/// </summary>
	protected bool m_playedChargedEffect;
	
	// ======================= Framework ========================
	
	void OnInputDown()
	{
		HintStatus.PressedHintButton();
	}
	
	// Update is called once per frame
	protected void Update()
	{
		// update text and state
		if((MonoBehaviour)HintStatus.RegisteredHintUser)
		{
			HintMode mode = HintStatus.DetectCurrentMode();
			
			switch(mode)
			{
			case HintMode.HINT:
				if(HintStatus.Fullness >= 1)
				{
					m_label.m_text = m_hintText;
					m_label.renderer.material.color = m_fullTextColor;
					if(!m_playedChargedEffect)
					{
						AudioManager.PlaySFX(m_readySFX);
						for(int i = 0; i < m_emitter.Length; i++)
						{
							m_emitter[i].Emit();
						}
						m_playedChargedEffect = true;
					}
				}
				else 
				{
                    // Below full charge the label is blank, and the effect is rearmed for when the
                    // charge fills.
                    m_playedChargedEffect = false;
					m_label.m_text = null;
				}
				break;
			case HintMode.CANTSKIP:
				m_label.m_text = m_skipChargingText;
				m_label.renderer.material.color = m_notFullTextColor;
				m_playedChargedEffect = false;
				break;
			case HintMode.SKIP:
				m_label.renderer.material.color = m_fullTextColor;
				m_label.m_text = m_skipText;
				if(!m_playedChargedEffect)
				{
					AudioManager.PlaySFX(m_readySFX);
					for(int i = 0; i < m_emitter.Length; i++)
					{
						m_emitter[i].Emit();
					}
					m_playedChargedEffect = true;
				}
				break;
			}
			
			if(m_hoverGlow)
			{
				// The button glows only at exactly full charge: a charge of 0.99 gives no glow.
				m_hoverGlow.CanGlow = HintStatus.Fullness == 1;
			}
		}
		else
		{
			// With no registered hint user the label is blank, but the button can still glow.
			m_label.m_text = null;
			if(m_hoverGlow)
			{
				m_hoverGlow.CanGlow = true;
			}
		}
	}
}
