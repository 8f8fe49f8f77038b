/*
 * Fades its glow renderers in while HybridInput.LastHovered is this object and CanGlow is on, and
 * fades them out otherwise.
 */
using UnityEngine;

/// <summary>
/// This component glows when its game object is being touched.
/// It fades in and out and generally looks slick.
/// </summary>
[AddComponentMenu("GUI/Hover Glow")]
public class HoverGlow : MonoBehaviour
{
	[SerializeField] protected Renderer[]	m_renderer;
	[SerializeField] protected float 		m_heatSpeed = 4.0f;
	[SerializeField] protected float 		m_coolSpeed = 2.0f;

	[SerializeField] protected bool			m_canGlow = true;

	public bool CanGlow
	{
		get { return m_canGlow; }
		set { m_canGlow = value; }
	}

	protected void Start()
	{
		for(int i = 0; i < m_renderer.Length; ++i)
		{
			m_renderer[i].enabled = false;
		}
	}
	
	protected void Update()
	{
		if(m_canGlow
		&& HybridInput.LastHovered == gameObject)
		{
			for(int i = 0; i < m_renderer.Length; ++i)
			{
				m_renderer[i].enabled = true;
				
				Color clr = m_renderer[i].material.color;
				// Alpha rises at m_heatSpeed per second up to 0.5; at the default 4 it reaches 0.5
				// from zero in 0.125 s.
				clr.a = Mathf.Min(0.5f, clr.a+m_heatSpeed*Time.deltaTime);
				m_renderer[i].material.color = clr;
			}
		}
		else
		{
			for(int i = 0; i < m_renderer.Length; ++i)
			{
				Color clr = m_renderer[i].material.color;
				clr.a = Mathf.Max(0, clr.a-m_coolSpeed*Time.deltaTime);
				m_renderer[i].material.color = clr;
				
				// Renderers switch off only once fully faded, so the glow fades out instead of
				// vanishing.
				if(clr.a == 0)
				{
					m_renderer[i].enabled = false;
				}
			}
		}
	}
}
