/*
 * Runs a token-and-slot puzzle that activates and enables its tokens once it is on an input layer
 * and both the token flag and the door-handle flag pass their checkers. It checks this at Start,
 * on any change of either flag and when the zoom-up finishes opening. Tokens query it for slots by
 * id and mark slots occupied, and TokenMoved starts the completion queue once every token reports
 * a win. Skip puts each token into its solved state.
 */
using UnityEngine;

public class HouseDoorPuzzle : Puzzle, IStateListener
{
	[SerializeField]
	private HouseDoorSlot[]				m_houseDoorSlots;
	[SerializeField]
	private HouseDoorToken[]			m_houseDoorTokens;
	[SerializeField]
	private StateBool					m_tokenState;
	private StateVariableChecker		m_tokenStateVC;
	[SerializeField]
	private StateBool					m_doorHandleState;
	private StateVariableChecker		m_doorHandleStateVC;

	protected override void Start()
	{
		StateManager.Subscribe(m_tokenState, this);
		m_tokenStateVC	= new StateVariableChecker(m_tokenState);
		
		StateManager.Subscribe(m_doorHandleState, this);
		m_doorHandleStateVC	= new StateVariableChecker(m_doorHandleState);
		base.Start();
		
		// Unlike the listener path, this also covers flags that were already set before the puzzle
		// loaded.
		if (CanBeActive)
		{
			foreach (HouseDoorToken token in m_houseDoorTokens)
			{
				token.Enable();
			}
			
			Active = true;
		}
	}
	
	public override bool CanBeActive
	{
		get {return Layer.IsInputLayer(gameObject) && AllPiecesPlaced();}		
	}

	private bool AllPiecesPlaced()
	{
		if (!m_tokenStateVC.Check())
		{
			return false;
		}
		
		if (!m_doorHandleStateVC.Check())
		{
			return false;
		}
		
		return true;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		StateManager.Unsubscribe(m_tokenState, this);
		StateManager.Unsubscribe(m_doorHandleState, this);
	}
	
	public void OnStateChange()
	{
		if (CanBeActive)
		{
			foreach (HouseDoorToken token in m_houseDoorTokens)
			{
				token.Enable();
			}
			Active = true;
		}
	}

	protected override void OnZoomupFinishedOpening()
	{
		if (CanBeActive)
		{
			foreach (HouseDoorToken token in m_houseDoorTokens)
			{
				token.Enable();
			}
			Active = true;
		}
	}
	
	public void TokenMoved()
	{
		// Stops at the first token not in place; an empty token list counts as a win.
		bool	bWin = true;
		foreach (HouseDoorToken token in m_houseDoorTokens)
		{
			if (!token.IsWin())
			{
				bWin = false;
				break;
			}
		}
		if (bWin)
		{
			Active = false;
			if (m_actionQueueOnCompleted)
			{
				if (m_actionQueueOnCompleted.RequiresCritical)
				{
					m_actionQueueOnCompleted.MakeCritical();
				}
				m_actionQueueOnCompleted.StartActionQueue();
			}
		}
	}
	
	/// <summary>
	/// A token can move only if a slot with its id is listed and has at least one unoccupied
	/// connected slot; every slot sharing that id is tried.
	/// </summary>
	public bool	CanMoveToken(HouseDoorToken t)
	{
		foreach (HouseDoorSlot slot in m_houseDoorSlots)
		{
			if (slot.Id == t.TokenSlotId && slot.HasFreeConnector())
			{
				return true;
			}
		}
		return false;
	}

	public HouseDoorSlot	GetTokenSlot(HouseDoorToken t)
	{
		foreach (HouseDoorSlot slot in m_houseDoorSlots)
		{
			if (slot.Id == t.TokenSlotId)
			{
				return slot;
			}
		}
		// Null when no slot carries the token's id, so callers must handle it.
		return null;
	}
	
	public Vector3	GetSlotPos(int id)
	{
		foreach (HouseDoorSlot slot in m_houseDoorSlots)
		{
			if (id == slot.Id)
			{
				return slot.GetPos();
			}
		}
		// Returns the origin for an unknown id; slot positions always have a z of -50, so a zero z
		// marks a miss.
		return Vector3.zero;
	}

	/// <summary>
	/// Updates every slot with that id, not just the first; an unknown id changes nothing.
	/// </summary>
	public void		SetOccupied(int id, bool occupied)
	{
		foreach (HouseDoorSlot slot in m_houseDoorSlots)
		{
			if (id == slot.Id)
			{
				slot.IsOccupied = occupied;
			}
		}
	}

	public override void Skip()
	{
		base.Skip();
		foreach (HouseDoorToken token in m_houseDoorTokens)
		{
			token.SetSolved(true);
		}
	}
}
