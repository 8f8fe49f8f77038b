/*
 * One clickable valve in the sewer sequence. When enabled, it forwards clicks to its controller
 * with its id and fades a hover overlay in and out. Its lit state lives in a persistent StateBool,
 * so Start restores the light, and SetLight writes the state before showing it.
 */
using UnityEngine;

public class Sewer3Valve : MonoBehaviour
{
    [SerializeField] private Sewer3Controller m_parent;
    [SerializeField] private int m_valveId;
    [SerializeField] private Sewer3Light m_light;
    [SerializeField] private StateBool m_lightActive;

    [SerializeField] private GameObject m_hover;
    private bool m_bEnabled;
    /// <summary>
    /// Alpha gained per second while hovered, capped at 0.5; at 4, rising from 0 takes 0.125 s.
    /// </summary>
    [SerializeField] protected float m_heatSpeed = 4.0f;
    /// <summary>
    /// Alpha lost per second once hovering ends; at 2, falling from 0.5 to 0 takes 0.25 s.
    /// </summary>
    [SerializeField] protected float m_coolSpeed = 2.0f;

    public void Enable()
    {
        m_bEnabled = true;
    }

    public void Disable()
    {
        m_bEnabled = false;
    }

    // Use this for initialization
    void Start ()
    {
        UpdateLight();
        if (m_hover)
        {
            // The overlay starts hidden and fully transparent. Update enables its renderer on the
            // first hover, and after that shows or hides it through alpha alone.
            Color c = m_hover.renderer.material.color;
            c.a = 0.0f;
            m_hover.renderer.material.color = c;
            m_hover.renderer.enabled = false;
        }
    }

    protected void Update()
    {
        if (!m_hover)
        {
            return;
        }
        // A disabled valve drops the overlay to zero alpha at once.
        if (!m_bEnabled)
        {
            Color c = m_hover.renderer.material.color;

            if (c.a != 0.0f)
            {
                c.a = 0.0f;
                m_hover.renderer.material.color = c;
            }
            return;
        }

        if (HybridInput.LastHovered == gameObject)
        {
            m_hover.renderer.enabled = true;
            Color c = m_hover.renderer.material.color;
            c.a = Mathf.Min(0.5f, c.a + m_heatSpeed * Time.deltaTime);
            m_hover.renderer.material.color = c;
        }
        else
        {
            Color c = m_hover.renderer.material.color;
            c.a = Mathf.Max(0.0f, c.a - m_coolSpeed * Time.deltaTime);
            m_hover.renderer.material.color = c;
        }
    }

    public void OnInputDown()
    {
        // Clicks are ignored until the controller enables the valve.
        if (!m_bEnabled)
        {
            return;
        }
        m_parent.ValveClicked(m_valveId);
    }

    public int GetId()
    {
        return m_valveId;
    }

    public void SetLight(bool lit)
    {
        m_lightActive.Value = lit;
        UpdateLight();
    }

    private void UpdateLight()
    {
        if (m_lightActive.Value)
        {
            m_light.SetLight(true);
        }
        else
        {
            m_light.SetLight(false);
        }
    }
}
