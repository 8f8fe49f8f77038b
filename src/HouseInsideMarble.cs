/*
 * Represents one coloured marble slot, either in a ring or on the hub, with its colour saved as an
 * integer code in a StateInt. m_currentColor mirrors that code through SyncColorToStateInt, and
 * the sprite UV for the current colour comes from the parent puzzle. When enabled, a click moves
 * the colour out: a hub marble pushes it into the ring it faces, and a ring marble pops it into
 * the hub slot facing its ring. Either way the marble empties and the puzzle re-checks for a win.
 */
using UnityEngine;

public class HouseInsideMarble : MonoBehaviour
{
    /// <summary>
    /// Saved colour code: 0 OFF, 1 GREEN, 2 BLUE, 3 RED, 4 PURPLE, the same order as the enum.
    /// </summary>
    [SerializeField] private StateInt m_colorStateInt;
    [SerializeField] private HouseInsideDoorParent.MARBLE_COLORS m_defaultColor;
    [SerializeField] private HouseInsideDoorParent.MARBLE_COLORS m_winColor;
    private HouseInsideDoorParent.MARBLE_COLORS m_currentColor;

    [SerializeField] private HouseInsideDoorParent m_parentPuzzle;
    /// <summary>
    /// Chooses which parent handles a click: the hub when true, the ring when false.
    /// </summary>
    [SerializeField] private bool m_isConnector;
    [SerializeField] private HouseInsideRing m_parentRing;
    [SerializeField] private HouseInsideConnector m_parentConnector;
    /// <summary>
    /// Socket index; a ring compares it with its open socket, and the hub uses it to find which
    /// ring this marble faces.
    /// </summary>
    [SerializeField] private int m_idInRing;

	/// <summary>
	/// The owning ring or hub sets this only while the marble holds a colour at an open position.
	/// </summary>
	private bool m_bEnabled = false;
    private Sprite m_sprite;

	[SerializeField] private GameObject m_hover;
	[SerializeField] protected float m_heatSpeed = 4f;
	[SerializeField] protected float m_coolSpeed = 2f;

    [SerializeField] private AudioClip m_marbleAudioClip;

    #region public interface

    public void InitMarble()
    {
        // Writes the integer code for the default colour; a value outside the enum leaves the
        // state as it was.
        switch (m_defaultColor)
        {
            case HouseInsideDoorParent.MARBLE_COLORS.OFF: m_colorStateInt.Value = 0; break;
            case HouseInsideDoorParent.MARBLE_COLORS.GREEN: m_colorStateInt.Value = 1; break;
            case HouseInsideDoorParent.MARBLE_COLORS.BLUE: m_colorStateInt.Value = 2; break;
            case HouseInsideDoorParent.MARBLE_COLORS.RED: m_colorStateInt.Value = 3; break;
            case HouseInsideDoorParent.MARBLE_COLORS.PURPLE: m_colorStateInt.Value = 4; break;
        }

        m_currentColor = m_defaultColor;

        SyncColorToStateInt();
        // Depends on m_sprite from Awake; without it the update only logs an error.
        UpdateMarbleSpriteUV();
    }

	public void Enable()
	{
		m_bEnabled = true;
	}
	public void Disable()
	{
		m_bEnabled = false;
	}

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        // Awake reads the saved colour before Start runs, so a colour restored from state is
        // already current when Start sets the sprite.
        m_sprite = gameObject.GetComponent<Sprite>();

        SyncColorToStateInt();
    }

    // Use this for initialization
    private void Start()
    {
        UpdateMarbleSpriteUV();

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

    public bool IsWin()
    {
        return m_currentColor == m_winColor;
    }

    public bool IsOccupied()
    {
        // An OFF colour or a stored 0 both count as empty.
        if (m_currentColor == HouseInsideDoorParent.MARBLE_COLORS.OFF || m_colorStateInt.Value == 0)
        {
            return false;
        }

        return true;
    }

    private void SyncColorToStateInt()
    {
        // Codes outside 0 to 4 leave m_currentColor unchanged.
        switch (m_colorStateInt.Value)
        {
            case 0: m_currentColor = HouseInsideDoorParent.MARBLE_COLORS.OFF; break;
            case 1: m_currentColor = HouseInsideDoorParent.MARBLE_COLORS.GREEN; break;
            case 2: m_currentColor = HouseInsideDoorParent.MARBLE_COLORS.BLUE; break;
            case 3: m_currentColor = HouseInsideDoorParent.MARBLE_COLORS.RED; break;
            case 4: m_currentColor = HouseInsideDoorParent.MARBLE_COLORS.PURPLE; break;
        }
    }

    private void UpdateMarbleSpriteUV()
    {
        if (!m_sprite)
        {
            Debug.LogError("HouseInsideMarble::UpdateMarbleSpriteUV() - NULL m_sprite");
            return;
        }

        // For OFF the parent returns a null UV.
        m_sprite.SetSpriteUV(m_parentPuzzle.GetSpriteUVForColor(m_currentColor));
    }

    #region event listener

    public void OnInputDown()
    {
		if (!m_bEnabled)
		{
			return;
		}

        if (m_isConnector)
        {
            if (m_parentConnector.CanPushMarble(GetIdInRing()))
            {
                if (m_marbleAudioClip)
                {
                    AudioManager.PlaySFX(m_marbleAudioClip);
                }

                // The state is cleared before PushMarble, but m_currentColor keeps the old colour
                // until SyncColorToStateInt runs, so the colour passed on is the one this marble
                // held. Moving the sync above the push would send OFF instead.
                m_colorStateInt.Value = 0;
                m_parentConnector.PushMarble(GetIdInRing() , m_currentColor );
                SyncColorToStateInt();
                UpdateMarbleSpriteUV();
                // The win is checked only after this marble has emptied and the target holds the
                // colour.
                m_parentPuzzle.MarbleMoved();
            }
        }
        else
        {
            if (m_parentRing.CanPopMarble())
            {
                if (m_marbleAudioClip)
                {
                    AudioManager.PlaySFX(m_marbleAudioClip);
                }

                // Same order as the push: clear the state, hand over the old colour, then sync to
                // OFF.
                m_colorStateInt.Value = 0;
                m_parentRing.PopMarble(m_currentColor);
                SyncColorToStateInt();
                UpdateMarbleSpriteUV();
                m_parentPuzzle.MarbleMoved();
            }
        }
    }

    #endregion

    /// <summary>
    /// Goes through the integer state so the colour is saved, then mirrors it into m_currentColor
    /// and redraws.
    /// </summary>
    public void SetMarbleColor(HouseInsideDoorParent.MARBLE_COLORS c)
    {
        switch (c)
        {
            case HouseInsideDoorParent.MARBLE_COLORS.OFF: m_colorStateInt.Value = 0; break;
            case HouseInsideDoorParent.MARBLE_COLORS.GREEN: m_colorStateInt.Value = 1; break;
            case HouseInsideDoorParent.MARBLE_COLORS.BLUE: m_colorStateInt.Value = 2; break;
            case HouseInsideDoorParent.MARBLE_COLORS.RED: m_colorStateInt.Value = 3; break;
            case HouseInsideDoorParent.MARBLE_COLORS.PURPLE: m_colorStateInt.Value = 4; break;
        }

        SyncColorToStateInt();
        UpdateMarbleSpriteUV();
    }

    public int GetIdInRing()
    {
        return m_idInRing;
    }

    /// <summary>
    /// Sets the win colour; passing false does nothing.
    /// </summary>
    public void SetSolved(bool bSolved)
    {
        if (bSolved)
        {
            SetMarbleColor(m_winColor);
        }
    }
}
