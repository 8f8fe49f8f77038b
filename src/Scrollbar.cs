using UnityEngine;

[AddComponentMenu("GUI/Scrollbar")]
public class Scrollbar : MonoBehaviour
{
    /// <summary>
    /// The min position along the scrollbar, matching Value 0.
    /// </summary>
    public Transform m_minSliderPosition;
    /// \brief The max position along the scrollbar
    public Transform m_maxSliderPosition;
    /// \brief The slider that players can drag to scroll
    public Transform m_slider;

    // State
    protected bool m_dragging = false;
    protected float m_value = 0f;

    public float Value
    {
        get { return m_value; }
        set
        {
			// Value is always kept in 0..1 and the slider is placed linearly between the two ends.
			m_value = Mathf.Clamp01(value);
			m_slider.position = Vector3.Lerp(m_minSliderPosition.position, m_maxSliderPosition.position, m_value);
        }
    }

    protected void OnInputDown(Vector2 position)
    {
        m_dragging = true;

		// A press jumps the slider to the point's projection onto the track. With a track of
		// length 200, a press 50 along it gives 0.25.
		Vector3 maxSlide = m_maxSliderPosition.position - m_minSliderPosition.position;
		Vector2 maxSlideN = maxSlide.normalized;
		
		Vector2 comp = position - (Vector2)m_minSliderPosition.position;
		Value = Vector2.Dot(maxSlideN, comp) / ((Vector2)maxSlide).magnitude;
    }

    protected void Update()
    {
        // check if mouse went up anywhere, in case
        // it wasn't released over our collider. #455
        if (m_dragging && !HybridInput.Dragging)
        {
            m_dragging = false;
        }
        if (m_dragging)
        {
            // project mouse pos onto max slide pos
            Vector2 mousePos = HybridInput.LastInputPosition;
            Vector2 maxSlide = m_maxSliderPosition.position - m_minSliderPosition.position;
            Vector2 comp = mousePos - (Vector2)m_minSliderPosition.position;
            // Same projection as in OnInputDown, since dot(unit a, unit b) times |b| is the length
            // along the track.
            Value = Vector2.Dot(maxSlide.normalized, comp.normalized) * comp.magnitude / maxSlide.magnitude;
        }
    }
}
