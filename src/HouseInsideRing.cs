/*
 * Drives one rotating ring of marbles in the door puzzle and keeps its angle and open-socket index
 * in StateInts. Each click moves the open socket on by one, subtracts a fixed step from the angle
 * and animates the turn. Only the marble at the open socket accepts clicks, and only if it holds a
 * colour. That marble can pop its colour into the hub slot facing this ring's m_ringPos. The hub
 * can push a colour into the open socket while that socket is empty. The ring wins when each of
 * its marbles shows its win colour.
 */
using System.Collections;
using UnityEngine;

public class HouseInsideRing : MonoBehaviour
{
    [SerializeField] private StateInt m_angle;
    /// <summary>
    /// Index of the open socket; it cycles through 0 to 5 and is matched against each marble's
    /// GetIdInRing.
    /// </summary>
    [SerializeField] private StateInt m_socket;
    [SerializeField] private HouseInsideMarble[] m_marbles;
    [SerializeField] private float m_rotateSpeedInSeconds;
    [SerializeField] private int m_howManyDegreeToRotate;
    [SerializeField] private HouseInsideDoorParent m_parentPuzzle;
    [SerializeField] private HouseInsideConnector m_connector;
    [SerializeField] private AudioClip m_turnAudioClip;

	private bool m_bEnabled = false;
	[SerializeField] private GameObject m_hover;
    [SerializeField] private int m_id;
    /// <summary>
    /// The hub position this ring faces; it is passed to the hub when popping.
    /// </summary>
    [SerializeField] private HouseInsideConnector.RING_POS m_ringPos;

	[SerializeField] protected float m_heatSpeed = 4f;
	[SerializeField] protected float m_coolSpeed = 2f;

    #region public interface

    public void InitRing()
    {
        // The open socket restarts at 0 when the puzzle seeds its first-run colours.
        m_socket.Value = 0;
        foreach (HouseInsideMarble m in m_marbles)
        {
            m.InitMarble();
        }
    }

	public void Enable()
	{
		m_bEnabled = true;
        SetupOpenSocket();
	}

	public void Disable()
	{
		m_bEnabled = false;
	}

    #endregion
    
    #region MonoBehaviour

    // Use this for initialization
    private void Start()
    {
        transform.localEulerAngles = new Vector3(0,0, m_angle.Value);

		if (m_hover)
		{
			// hide the glow
			Color c = m_hover.renderer.material.color;
			c.a = 0;
			m_hover.renderer.material.color = c;
			m_hover.renderer.enabled = false;
		}

        // The open socket's marble takes input only once the puzzle enables the ring.
        if (m_bEnabled)
        {
            SetupOpenSocket();
        }
    }

    /// <summary>
    /// True only when every marble is in its win colour; an empty array counts as a win.
    /// </summary>
    public bool IsWin()
    {
        foreach (HouseInsideMarble m in m_marbles)
        {
            if (!m.IsWin())
            {
                return false;
            }
        }
        return true;
    }
	protected void Update()
	{
        if (!m_hover)
        {
            return;
        }

		if (!m_bEnabled)
		{
			Color c = m_hover.renderer.material.color;
			if (c.a != 0)
			{
				c.a = 0;
				m_hover.renderer.material.color = c;
			}
		}
		else
		{
			if (HybridInput.LastHovered == gameObject)
			{
				m_hover.renderer.enabled = true;

				Color c = m_hover.renderer.material.color;
				c.a = Mathf.Min(0.5f, c.a + m_heatSpeed*Time.deltaTime);
				m_hover.renderer.material.color = c;
			}
			else
			{
				Color c = m_hover.renderer.material.color;
				c.a = Mathf.Max(0.0f, c.a - m_coolSpeed*Time.deltaTime);
				m_hover.renderer.material.color = c;
			}
		}
	}

    #endregion

    #region events listener
    public void OnInputDown()
    {
		if (!m_bEnabled)
		{
			return;
		}
        // The open socket moves on at the click rather than after the animation, so a different
        // marble becomes clickable while the ring is still turning.
        IncOpenSocket();
        int old = m_angle.Value;
        m_angle.Value -= m_howManyDegreeToRotate;
        StartCoroutine(_TurnRing(old));
    }

    #endregion


    private void IncOpenSocket()
    {
        m_socket.Value++;
        // Wraps after 5: from 5 the increment gives 6, which resets to 0, so the six sockets are
        // visited in turn.
        if (m_socket.Value > 5)
        {
            m_socket.Value = 0;
        }

        SetupOpenSocket();
    }

    private void SetupOpenSocket()
    {
        // Every marble is disabled first, so the marble enabled at the previous socket stops
        // taking clicks.
        foreach (HouseInsideMarble m in m_marbles)
        {
            m.Disable();
        }
        
        foreach (HouseInsideMarble m in m_marbles)
        {
            if (m.GetIdInRing() == m_socket.Value)
            {
                if (m.IsOccupied())
                {
                    m.Enable();
                }
            }
        }
    }

    #region IEnumerator

    private IEnumerator _TurnRing(int oldAngle)
    {
        SkippableLockout.Add();


        if (m_turnAudioClip)
        {
            AudioManager.PlaySFX(m_turnAudioClip);
        }

        float startTime = Time.time;

        while (Time.time - startTime < m_rotateSpeedInSeconds)
        {
            // Lerps from the old angle to the stored angle by the elapsed fraction of
            // m_rotateSpeedInSeconds.
            transform.localEulerAngles = new Vector3(0 , 0 , Mathf.Lerp(oldAngle , m_angle.Value , (Time.time-startTime)/m_rotateSpeedInSeconds));
            yield return null;
        }

        // Same wrap as the hub: a turn landing at -360 or lower adds 360 only after the animation,
        // so the lerp never jumps.
        if (m_angle.Value <= -360)
        {
            m_angle.Value += 360;
        }

        transform.localEulerAngles = new Vector3(0 , 0 , m_angle.Value);

        SkippableLockout.Subtract();
    }
    #endregion

    /// <summary>
    /// A ring marble may pop only when the hub marble facing m_ringPos is empty.
    /// </summary>
    public bool CanPopMarble()
    {
        if (m_connector.IsSlotOpenedForRing(m_ringPos))
        {
            return true;
        }
        return false;
    }

    public void PopMarble(HouseInsideDoorParent.MARBLE_COLORS color)
    {
        m_connector.OccupySlot(m_ringPos , color );
        SetupOpenSocket();
    }

    /// <summary>
    /// Open when the marble at the current socket is empty; false if no marble has that id.
    /// </summary>
    public bool IsRingOpenedForMarble()
    {
        foreach (HouseInsideMarble m in m_marbles)
        {
            if (m_socket.Value == m.GetIdInRing())
            {
                if (!m.IsOccupied())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Colours each marble whose id matches the open socket, then refreshes which marble is
    /// clickable.
    /// </summary>
    public void OccupySocket(HouseInsideDoorParent.MARBLE_COLORS c)
    {
        foreach (HouseInsideMarble m in m_marbles)
        {
            if (m_socket.Value == m.GetIdInRing())
            {
                m.SetMarbleColor(c);
            }
        }

        SetupOpenSocket();
    }

    /// <summary>
    /// Sets each marble to its win colour; passing false does nothing.
    /// </summary>
    public void SetSolved(bool bSolved)
    {
        if (bSolved)
        {
            foreach (HouseInsideMarble m in m_marbles)
            {
                m.SetSolved(true);
            }
        }
    }
}
