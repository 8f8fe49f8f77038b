/*
 * Holding or dragging on this arrow moves the linked scrollbar by m_rate per second; the scrollbar
 * clamps the result to 0 through 1.
 */
using UnityEngine;

[AddComponentMenu("GUI/Scrollbar Arrow")]
public class ScrollbarArrow : MonoBehaviour
{
    public Scrollbar m_scrollbar;

    public float m_rate = 0.6f;

    protected void OnInputDown()
    {
        m_scrollbar.Value += m_rate * Time.deltaTime;
    }

    protected void OnInputDrag()
    {
        OnInputDown();
    }
}
