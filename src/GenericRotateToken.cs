/*
 * A dial that steps back by a fixed number of degrees on each click while enabled, keeping its
 * angle in a shared integer state. The turn is animated by a coroutine that blocks skipping, wraps
 * the angle, reports to the parent puzzle and refreshes a highlight shown at any victory angle. A
 * hover overlay fades in while the pointer is over the token and fades out otherwise.
 */
using UnityEngine;
using System.Collections;

public class GenericRotateToken : MonoBehaviour
{
    [SerializeField]
    private StateInt m_angle;
    [SerializeField]
    private int m_defaultAngle;

    [SerializeField]
    private GenericRotatePuzzle m_parentPuzzle;
    [SerializeField]
    private int[]	m_victoryAngles;
    [SerializeField]
    private int		m_howManyDegreeToRotate;
    [SerializeField]
    private float	m_rotateSpeedInSeconds;
    [SerializeField]
	private AudioClip m_turnAudioClip;
	
	[SerializeField]
	private GameObject	m_hover;
	[SerializeField]
	private GameObject	m_highlight;
	
	/// <summary>
	/// Starts false; the parent puzzle enables the token once it can be active.
	/// </summary>
	private bool	m_bEnabled = false;
	
	[SerializeField]
	protected float		m_heatSpeed		= 4.0f;
	[SerializeField]
	protected float		m_coolSpeed		= 2.0f;

	/*!
		\brief Called once by the puzzle to put the token at its default starting angle.
	*/
	public void InitToken()
	{
		m_angle.Value = m_defaultAngle;
		transform.localEulerAngles = new Vector3(0f, 0f, m_angle.Value);
	}

    private void Start()
    {
        // Applies the saved angle without resetting it, unlike InitToken.
        transform.localEulerAngles = new Vector3(0f, 0f, m_angle.Value);
		CheckHighlight();
		
		if (m_hover)
		{
			// The hover overlay starts fully transparent and hidden; Update turns its renderer on
			// when hovered.
			Color	color = m_hover.renderer.material.color;
			color.a = 0.0f;
			m_hover.renderer.material.color = color;
			m_hover.renderer.enabled = false;
		}
    }
	
	public void Enable()
	{
		m_bEnabled = true;
	}
	
	public void Disable()
	{
		m_bEnabled = false;
	}

    public bool IsAtVictoryAngle()
    {
        foreach (int angle in m_victoryAngles)
        {
            // Exact match only: a stored angle of -90 does not match a victory angle of 270.
            if (m_angle.Value == angle)
            {
                return true;
            }
        }
        return false;
    }

    public void OnInputDown()
    {
		if (!m_bEnabled)
		{
			return;
		}
		// The pre-turn angle is kept for the animation, while the state changes immediately,
		// before the animation finishes.
		int	angle = m_angle.Value;
        m_angle.Value -= m_howManyDegreeToRotate;
        StartCoroutine(_TurnDial(angle));
    }
    
    private IEnumerator _TurnDial(int oldAngle)
	{
		// Skipping stays locked out for the whole animation and is released only after the puzzle
		// has been told of the turn.
		SkippableLockout.Add();
		if (m_turnAudioClip)
		{
			AudioManager.PlaySFX(m_turnAudioClip);
		}
        float startTime = Time.time;
        while (Time.time - startTime < m_rotateSpeedInSeconds)
        {
            // Interpolates raw degrees, so with a step of 90 from -270 the dial sweeps toward -360
            // before the value is wrapped.
            transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(oldAngle, m_angle.Value, (Time.time - startTime) / m_rotateSpeedInSeconds));
            yield return null;
        }
        // Wraps once per turn: from -270 a step of 90 gives -360, which is stored as 0.
        if (m_angle.Value <= -360)
        {
            m_angle.Value += 360;
        }
        // Snaps to the exact final angle, since the loop ends before the interpolation reaches 1.
        transform.localEulerAngles = new Vector3(0f, 0f, m_angle.Value);
        // Reported after the wrap, so the puzzle's win check sees the normalized angle.
        m_parentPuzzle.TokenTurned();
		CheckHighlight();
		SkippableLockout.Subtract();
    }
	
	private void CheckHighlight()
	{
		if (!m_highlight)
		{
			return;
		}
		if (IsAtVictoryAngle())
		{
			m_highlight.SetActiveRecursively(true);
		}
		else
		{
			m_highlight.SetActiveRecursively(false);
		}
	}
	
	protected void Update()
	{
		if (!m_hover)
		{
			return;
		}
		// A disabled token forces the overlay alpha to zero but leaves its renderer enabled.
		if (!m_bEnabled)
		{
			Color	color = m_hover.renderer.material.color;
			if (color.a != 0.0f)
			{
				color.a = 0.0f;
				m_hover.renderer.material.color = color;
			}
			return;
		}
		
		if (HybridInput.LastHovered == gameObject)
		{
			m_hover.renderer.enabled = true;
			Color color = m_hover.renderer.material.color;
			// Heats toward an alpha cap of 0.5; at the default heat speed of 4 it reaches the cap
			// in about 0.125 seconds.
			color.a = Mathf.Min(0.5f, color.a + (m_heatSpeed * Time.deltaTime));
			m_hover.renderer.material.color = color;
		}
		else
		{
			Color color = m_hover.renderer.material.color;
			// Cools toward zero; at the default 2 per second a full 0.5 alpha fades in 0.25
			// seconds, with the renderer left enabled.
			color.a = Mathf.Max(0.0f, color.a - (m_coolSpeed * Time.deltaTime));
			m_hover.renderer.material.color = color;
		}
	}
	
	/*!
		\brief Puts the token into a state as if the player had solved the puzzle, for use with skipping
	*/
	public void SetSolved(bool bSolved)
	{
		// Passing false does nothing; true needs at least one victory angle in the array.
		if (bSolved)
		{
			m_angle.Value = m_victoryAngles[0];
			transform.localEulerAngles = new Vector3(0f, 0f, m_angle.Value);
			CheckHighlight();
		}
	}
}
