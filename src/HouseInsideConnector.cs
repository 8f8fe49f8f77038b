/*
 * Drives a rotating hub with a marble at each of its four corners, set between the rings of the
 * marble door puzzle. The hub's angle is kept in a StateInt and drops by a fixed step per click,
 * with the turn animated in a coroutine. Integer division of that angle by 90 picks which marble
 * faces which ring position, and which ring each marble faces. Rings call IsSlotOpenedForRing and
 * OccupySlot to pop marbles into the hub. The hub's own marbles call CanPushMarble and PushMarble
 * to send a colour into the facing ring's open socket. After each change, SetupOpenSockets enables
 * only the marbles that hold a colour.
 */
using System.Collections;
using UnityEngine;

public class HouseInsideConnector : MonoBehaviour
{
    /// <summary>
    /// Ring positions around the hub, named by compass corner; they select the rows of the rotation
    /// tables in GetMarbleForRing.
    /// </summary>
    public enum RING_POS
    {
        NORTH_WEST = 0 ,
        NORTH_EAST ,
        SOUTH_EAST ,
        SOUTH_WEST ,
    };

    /// <summary>
    /// Persistent rotation in degrees; clicks subtract from it, and a turn that reaches -360 or
    /// lower adds 360 back.
    /// </summary>
    [SerializeField] private StateInt m_angle;
    [SerializeField] private HouseInsideMarble m_topLeftMarble;
    [SerializeField] private HouseInsideMarble m_topRightMarble;
    [SerializeField] private HouseInsideMarble m_bottomLeftMarble;
    [SerializeField] private HouseInsideMarble m_bottomRightMarble;
    [SerializeField] private HouseInsideRing m_topLeftRing;
    [SerializeField] private HouseInsideRing m_topRighttRing;
    [SerializeField] private HouseInsideRing m_bottomLeftRing;
    [SerializeField] private HouseInsideRing m_bottomRightRing;
    [SerializeField] private float m_rotateSpeedInSeconds;
    /// <summary>
    /// Degrees subtracted from the angle on each click.
    /// </summary>
    [SerializeField] private int m_howManyDegreeToRotate;

    [SerializeField] private HouseInsideDoorParent m_parentPuzzle;

    [SerializeField] private AudioClip m_turnAudioClip;

	private bool m_bEnabled = false;


	[SerializeField] private GameObject m_hover;
	[SerializeField] protected float m_heatSpeed = 4f;
	[SerializeField] protected float m_coolSpeed = 2f;

    #region public interface

    /// <summary>
    /// Resets the four marbles to their default colours; the parent puzzle calls this while its
    /// init flag is still false.
    /// </summary>
    public void InitRing()
    {
        m_topLeftMarble.InitMarble();
        m_topRightMarble.InitMarble();
        m_bottomLeftMarble.InitMarble();
        m_bottomRightMarble.InitMarble();
    }

	/// <summary>
	/// Enabling also re-evaluates which marbles may be clicked.
	/// </summary>
	public void Enable()
	{
		m_bEnabled = true;
        SetupOpenSockets();
	}
	public void Disable()
	{
		m_bEnabled = false;
	}

    #endregion

    #region MonoBehaviour

    // Use this for initialization
    void Start()
    {
        // Restores the saved rotation instantly, without animation.
        transform.localEulerAngles = new Vector3(0,0, m_angle.Value);

		if (m_hover)
		{
			// hide the glow
			Color c = m_hover.renderer.material.color;
			c.a = 0;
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
			// Alpha rises to at most 0.5 while hovered and decays to 0 otherwise, at m_heatSpeed
			// and m_coolSpeed per second.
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
        // The new angle is stored at once, before the animation runs, so the lookup tables use the
        // target rotation as soon as the click is taken; with a step of 90, an angle of 0 becomes
        // -90.
        int old = m_angle.Value;
        m_angle.Value -= m_howManyDegreeToRotate;
        StartCoroutine(_TurnRing(old));
    }

    #endregion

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

        // Wraps one full turn: with a step of 90, -270 becomes -360 and then 0. The wrap happens
        // only after the animation, so the lerp above runs on to -360 instead of spinning back.
        if (m_angle.Value <= -360)
        {
            m_angle.Value += 360;
        }

        transform.localEulerAngles = new Vector3(0 , 0 , m_angle.Value);

        SkippableLockout.Subtract();
    }
    #endregion

    #region private function

    /// <summary>
    /// All four marbles are disabled first, then each marble holding a colour is enabled again, so
    /// empty marbles take no clicks.
    /// </summary>
    private void SetupOpenSockets()
    {
        m_topLeftMarble.Disable();
        m_topRightMarble.Disable();
        m_bottomLeftMarble.Disable();
        m_bottomRightMarble.Disable();
        
        if (m_topLeftMarble.IsOccupied())
        {
            m_topLeftMarble.Enable();
        }
        if (m_topRightMarble.IsOccupied())
        {
            m_topRightMarble.Enable();
        }
        if (m_bottomLeftMarble.IsOccupied())
        {
            m_bottomLeftMarble.Enable();
        }
        if (m_bottomRightMarble.IsOccupied())
        {
            m_bottomRightMarble.Enable();
        }
    }

    #endregion

    #region public function

    /// <summary>
    /// A marble can be pushed only when the ring it faces at the current angle has an empty marble
    /// at its open socket.
    /// </summary>
    public bool CanPushMarble(int mId)
    {
        if (GetRingForMarble(mId).IsRingOpenedForMarble())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the colour into the facing ring's open socket; the marble that called this clears
    /// itself afterwards.
    /// </summary>
    public void PushMarble(int mId , HouseInsideDoorParent.MARBLE_COLORS color)
    {
        GetRingForMarble(mId).OccupySocket(color);
        SetupOpenSockets();
    }


    /// <summary>
    /// True when the marble facing rPos is empty, which lets that ring pop a marble into it.
    /// </summary>
    public bool IsSlotOpenedForRing(RING_POS rPos)
    {
        if (!GetMarbleForRing(rPos).IsOccupied())
        {
            return true;
        }
        return false;
    }

    #endregion

    #region getter

    private HouseInsideMarble GetMarbleForRing(RING_POS rPos)
    {
        // Integer division truncates toward zero and Abs drops the sign, so -90 gives 1, -180
        // gives 2 and -270 gives 3; an angle between steps, such as -135, also gives 1. Each case
        // moves every marble one corner onward: the top-left marble faces NORTH_WEST in case 0 and
        // NORTH_EAST in case 1.
        switch ( Mathf.Abs(m_angle.Value/90) )
        {
            case 0: // node
                switch (rPos)
                {
                    case RING_POS.NORTH_WEST: return m_topLeftMarble;
                    case RING_POS.NORTH_EAST: return m_topRightMarble;
                    case RING_POS.SOUTH_EAST: return m_bottomRightMarble;
                    case RING_POS.SOUTH_WEST: return m_bottomLeftMarble;
                }
            break;
            case 1: // 90 deg
                switch (rPos)
                {
                    case RING_POS.NORTH_WEST: return m_bottomLeftMarble;
                    case RING_POS.NORTH_EAST: return m_topLeftMarble;
                    case RING_POS.SOUTH_EAST: return m_topRightMarble;
                    case RING_POS.SOUTH_WEST: return m_bottomRightMarble;
                }
            break;
            case 2: // 180 deg
                switch (rPos)
                {
                    case RING_POS.NORTH_WEST: return m_bottomRightMarble;
                    case RING_POS.NORTH_EAST: return m_bottomLeftMarble;
                    case RING_POS.SOUTH_EAST: return m_topLeftMarble;
                    case RING_POS.SOUTH_WEST: return m_topRightMarble;
                }
            break;
            case 3: // 270 deg
                switch (rPos)
                {
                    case RING_POS.NORTH_WEST: return m_topRightMarble;
                    case RING_POS.NORTH_EAST: return m_bottomRightMarble;
                    case RING_POS.SOUTH_EAST: return m_bottomLeftMarble;
                    case RING_POS.SOUTH_WEST: return m_topLeftMarble;
                }
            break;
        }

        // Reached when the quotient lies outside 0 to 3 (for example, -360 before the wrap gives
        // 4) or when rPos is not one of the four values.
        Debug.LogError("HouseInsideConnector::GetMarbleById() - NULL marble");
        return null;
    }

    #endregion

    /// <summary>
    /// Stores the colour popped from a ring in the marble facing rPos, then refreshes which marbles
    /// are clickable.
    /// </summary>
    public void OccupySlot(RING_POS rPos , HouseInsideDoorParent.MARBLE_COLORS c)
    {
        GetMarbleForRing(rPos).SetMarbleColor(c);
        SetupOpenSockets();
    }

    /// <summary>
    /// Matches mId against each marble's id, then maps the rotation case to the ring that marble
    /// faces, the inverse of the table in GetMarbleForRing. In case 1, for example, the top-left
    /// marble faces NORTH_EAST, so the top-right ring is returned.
    /// </summary>
    private HouseInsideRing GetRingForMarble(int mId)
    {
        if (m_bottomLeftMarble.GetIdInRing() == mId)
        {
            switch ( Mathf.Abs(m_angle.Value/90) )
            {
                case 0: // node
                        return m_bottomLeftRing;
                case 1: // 90 deg
                        return m_topLeftRing;
                case 2: // 180 deg
                        return m_topRighttRing;
                case 3: // 270 deg
                        return m_bottomRightRing;
            }
        }
        if (m_bottomRightMarble.GetIdInRing() == mId)
        {
            switch ( Mathf.Abs(m_angle.Value/90) )
            {
                case 0: // node
                        return m_bottomRightRing;
                case 1: // 90 deg
                        return m_bottomLeftRing;
                case 2: // 180 deg
                        return m_topLeftRing;
                case 3: // 270 deg
                        return m_topRighttRing;
            }

        }
        if (m_topLeftMarble.GetIdInRing() == mId)
        {
            switch ( Mathf.Abs(m_angle.Value/90) )
            {
                case 0: // node
                        return m_topLeftRing;
                case 1: // 90 deg
                        return m_topRighttRing;
                case 2: // 180 deg
                        return m_bottomRightRing;
                case 3: // 270 deg
                        return m_bottomLeftRing;
            }

        }

        if (m_topRightMarble.GetIdInRing() == mId)
        {
            switch ( Mathf.Abs(m_angle.Value/90) )
            {
                case 0: // node
                        return m_topRighttRing;
                case 1: // 90 deg
                        return m_bottomRightRing;
                case 2: // 180 deg
                        return m_bottomLeftRing;
                case 3: // 270 deg
                        return m_topLeftRing;
            }

        }

        // Logged when no marble has mId, or when the angle quotient lies outside 0 to 3.
        Debug.LogError("HouseInsideConnector::GetMarbleById() - NULL ring");
        return null;
    }

    /// <summary>
    /// Sets every hub marble to its win colour; passing false does nothing.
    /// </summary>
    public void SetSolved(bool bSolved)
    {
        if (bSolved)
        {
            m_topLeftMarble.SetSolved(true);
            m_topRightMarble.SetSolved(true);
            m_bottomLeftMarble.SetSolved(true);
            m_bottomRightMarble.SetSolved(true);
        }
    }
}
