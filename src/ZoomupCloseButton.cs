using UnityEngine;

public class ZoomupCloseButton : MonoBehaviour {

	private Color m_color;
	
	public float m_fadeRate = 5.0f;

	private void Start()
	{
		// Starts invisible; Update fades it in only while hovered.
		m_color = renderer.material.color;
		m_color.a = 0.0f;
		renderer.material.color = m_color;
	}
	
	private void Update()
	{
		if( HybridInput.LastHovered == gameObject )
		{
			FadeTo(1.0f);
			renderer.enabled = true;
		}
		else
		{
			FadeTo(0.0f);
			// The renderer is hidden only once FadeTo has snapped alpha to exactly zero.
			if( m_color.a == 0.0f )
			{
				renderer.enabled = false;
			}
		}
	}
	
	protected void OnInputUp( Vector2 inputPosition )
	{
		if( Zoomup.Current != null && !Zoomup.Current.Transitioning )
		{
			// We either went up inside the box, which we caught and close, or we went up
			// somewhere we're not supposed to be, which was caught by us and rethrown.
			// Either way, we need to close.
			Zoomup.Current.Close();
		}
	}
	
	private void FadeTo( float targetAlpha )
	{
		if( m_color.a != targetAlpha )
		{
			m_color.a = Mathf.Lerp( m_color.a, targetAlpha, Time.deltaTime * m_fadeRate );
			renderer.material.color = m_color;
			
			// Snap the alpha at the end
			if( (int)(10.0f * (targetAlpha - m_color.a)) == 0)
			{
				m_color.a = targetAlpha;	
				renderer.material.color = m_color;
			}
		}
	}
}
