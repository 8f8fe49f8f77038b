/*
 * Moves one sliding token of a door puzzle between numbered slots and keeps its slot number in a
 * StateInt, so the position survives reloads. On start the token places itself in its saved or
 * default slot and marks that slot occupied on the parent puzzle. After Enable has been called, a
 * click asks the puzzle whether the token may move and which slot's free connector to take, then
 * updates occupancy. A coroutine animates the slide and reports TokenMoved to the puzzle when it
 * ends. The win highlight follows the slot after each move, and the hover glow follows the hover
 * state every frame.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class HouseDoorToken : MonoBehaviour
{
    [SerializeField] private HouseDoorPuzzle m_parentPuzzle;

    [SerializeField]private float m_slideSpeedInSeconds;
    [SerializeField] private AudioClip m_tokenAudioClip;

    /// <summary>
    /// Slot id that counts as solved; IsWin and SetSolved both compare against it.
    /// </summary>
    [SerializeField] private int m_winId;
    [SerializeField] private HouseDoorSlot m_defaultSlot;
    /// <summary>
    /// Persistent slot id; Start treats a stored 0 as unset.
    /// </summary>
    [SerializeField] private StateInt m_slotId;
    [SerializeField] private GameObject m_highlight;
	/// <summary>
	/// Stays false until Enable is called; while false, clicks are ignored and the glow is held at
	/// zero alpha.
	/// </summary>
	private bool m_bEnabled = false;


	[SerializeField] private GameObject m_hover;
	[SerializeField] protected float m_heatSpeed = 4f;
	[SerializeField] protected float m_coolSpeed = 2f;

    public int TokenSlotId 
    {
        get 
        {
            return m_slotId.Value;
        }
        set 
        {
            m_slotId.Value = value;
        }
    }

    #region MonoBehaviour

    private void Start()
    {
        // A stored 0 means no slot was saved yet, so the token starts in its default slot.
        if (m_slotId.Value == 0)
        {
            TokenSlotId = m_defaultSlot.Id;
        }

        CheckHighlight();

        m_parentPuzzle.SetOccupied(TokenSlotId , true);

        // move it to its cell
        transform.localPosition = m_parentPuzzle.GetSlotPos(TokenSlotId);

		// hide the glow
		Color c = m_hover.renderer.material.color;
		c.a = 0;
		m_hover.renderer.material.color = c;
		// The renderer stays off until the first hover in Update turns it back on.
		m_hover.renderer.enabled = false;
    }

    #endregion

    #region public interface

	public void Enable()
	{
		m_bEnabled = true;
	}

    public bool IsWin() 
    {
        if (m_slotId.Value == m_winId)
        {
            return true;
        }
        return false;
    }

    #endregion

    #region event listener

    public void OnInputDown()
    {
		if (!m_bEnabled)
		{
			return;
		}

        if (m_parentPuzzle.CanMoveToken(this))
        {
            HouseDoorSlot tokenSlot = m_parentPuzzle.GetTokenSlot(this);

            if (!tokenSlot)
            {
                Debug.Log("HouseDoorToken OnInputDown: invalid tokenSlot received!");
                return;
            }

            int oldPos = TokenSlotId;

            // GetFreeConnectorId returns a negative id when no connector is free; that case is
            // logged below.
            TokenSlotId = tokenSlot.GetFreeConnectorId();

            // The old slot is released before the new one is claimed; oldPos is kept so the slide
            // can start from its position.
            m_parentPuzzle.SetOccupied(oldPos , false);
            m_parentPuzzle.SetOccupied(TokenSlotId , true);

            if (TokenSlotId < 0)
            {
                Debug.Log("HouseDoorToken OnInputDown: invalid tokenSlotId received! No Free connector reported.");
                return;
            }

            StartCoroutine(_MoveToken(m_parentPuzzle.GetSlotPos(oldPos) , m_parentPuzzle.GetSlotPos(TokenSlotId)));
        }
    }


    private IEnumerator _MoveToken(Vector3 origin , Vector3 end)
    {
        // Paired with Subtract at the end of this coroutine, so the two calls must both run for
        // each move.
        SkippableLockout.Add();

        if (m_tokenAudioClip)
        {
            AudioManager.PlaySFX(m_tokenAudioClip);
        }

        float t = 0;
        // t grows by frame time only after each yield, so the first frame draws the start
        // position, and SmoothStep eases n from 0 toward 1. With a duration of 0 the loop is
        // skipped and the token jumps straight to end.
        while (t < m_slideSpeedInSeconds)
        {
            float n = t / m_slideSpeedInSeconds;

            transform.localPosition = Vector3.Lerp(origin , end , Mathf.SmoothStep(0 , 1 , n));

            yield return null;
            t += Time.deltaTime;
        }

        // Snaps to the exact end, because the last loop step stops with n below 1.
        transform.localPosition = end;

        m_parentPuzzle.TokenMoved();

        CheckHighlight();

        SkippableLockout.Subtract();
    }

    #endregion

    #region private functions

    private void CheckHighlight()
    {
        if (IsWin())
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
		if (!m_bEnabled)
		{
			// While disabled, the glow alpha is forced to 0, and the material is written only when
			// the alpha differs.
			Color c = m_hover.renderer.material.color;
			if (c.a != 0)
			{
				c.a = 0;
				m_hover.renderer.material.color = c;
			}
		}
		else
		{
			// A token that cannot move cools as an unhovered one does.
			if (HybridInput.LastHovered == gameObject && m_parentPuzzle.CanMoveToken(this))
			{
				m_hover.renderer.enabled = true;

				Color c = m_hover.renderer.material.color;
				// Alpha rises at m_heatSpeed per second, capped at 0.5; with the default of 4 it
				// reaches 0.5 after 0.125 s.
				c.a = Mathf.Min(0.5f, c.a + m_heatSpeed*Time.deltaTime);
				m_hover.renderer.material.color = c;
			}
			else
			{
				Color c = m_hover.renderer.material.color;
				// Alpha falls at m_coolSpeed per second down to 0; with the default of 2, fading
				// from 0.5 takes 0.25 s.
				c.a = Mathf.Max(0.0f, c.a - m_coolSpeed*Time.deltaTime);
				m_hover.renderer.material.color = c;
			}
		}
	}

    public void SetSolved(bool bSolved)
    {
        if (bSolved)
        {
            // Jumps straight to the winning slot with no animation and no lockout, then refreshes
            // the highlight.
            m_slotId.Value = m_winId;
            transform.localPosition = m_parentPuzzle.GetSlotPos(m_winId);
            CheckHighlight();
        }
    }
    #endregion
}
