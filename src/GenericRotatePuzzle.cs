/*
 * Coordinates a set of rotating tokens. On first run it resets them to their default angles, then
 * enables them and activates the puzzle once every token flag passes its checker. Each finished
 * turn reports back through TokenTurned, which disables the tokens, deactivates the puzzle and
 * starts the completion queue when every token sits at a victory angle. Skipping snaps each token
 * to its first victory angle.
 */
using UnityEngine;

public class GenericRotatePuzzle : Puzzle, IStateListener
{
	[SerializeField]
	private StateBool					m_initedStateVar;
	[SerializeField]
	private StateBool[]					m_tokenStates;
	[SerializeField]
	private GenericRotateToken[]		m_tokens;
	private StateVariableChecker[]		m_tokenStateVC;
	public ActionQueue m_tokenPlacedAQ;
	
	protected override void Start()
	{
		// The persistent flag makes the reset happen once; later loads keep the saved token
		// angles.
		if (!m_initedStateVar.Value)
		{
			foreach (GenericRotateToken token in m_tokens)
			{
				token.InitToken();
			}
			m_initedStateVar.Value = true;
		}
		
		foreach (StateBool state in m_tokenStates)
		{
			StateManager.Subscribe(state, this);
		}
		
		m_tokenStateVC = new StateVariableChecker[m_tokenStates.Length];
		
		for (int i = 0; i < m_tokenStates.Length; i++)
		{
			m_tokenStateVC[i]	= new StateVariableChecker(m_tokenStates[i]);
		}
		
		// The skip delay is taken from the difficulty manager's minigame time.
		m_skipTime = DifficultyManager.s_minigameTime;
		DifficultyManager.RegisterListener(this);
	}

	public override bool CanBeActive {
		// An already-solved board stays inactive, so reloading a won puzzle does not re-enable its
		// tokens.
		get {return AllTokensPlaced() && !IsWin();}		
	}

	private bool AllTokensPlaced()
	{
		foreach (StateVariableChecker state in m_tokenStateVC)
		{
			if (!state.Check())
			{
				return false;
			}
		}
		return true;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		foreach (StateBool state in m_tokenStates)
		{
			StateManager.Unsubscribe(state, this);
		}
	}

	public bool IsWin()
	{
		foreach (GenericRotateToken token in m_tokens)
		{
			if (!token.IsAtVictoryAngle())
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Each token calls this after its turn animation ends, so the win check sees the token's
	/// final, wrapped angle.
	/// </summary>
	public void TokenTurned()
	{
		if (IsWin())
		{
			foreach (GenericRotateToken token in m_tokens)
			{
				token.Disable();
			}
			
			Active = false;
			
			// The Unity object test skips the queue when none is assigned.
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
	/// Runs the token-placed queue on every change that arrives while the puzzle can be active, so
	/// a second such notification starts it again.
	/// </summary>
	public void OnStateChange()
	{
		if (CanBeActive)
		{
			foreach (GenericRotateToken token in m_tokens)
			{
				token.Enable();
			}

			if (m_tokenPlacedAQ)
			{
				if (m_tokenPlacedAQ.RequiresCritical)
				{
					m_tokenPlacedAQ.MakeCritical();
				}
				m_tokenPlacedAQ.StartActionQueue();
			}

			Active = true;
		}
	}

	protected override void OnZoomupFinishedOpening()
	{		
		if (CanBeActive)
		{
			foreach (GenericRotateToken token in m_tokens)
			{
				token.Enable();
			}
			
			Active = true;
		}
	}
	
	public override void Skip()
	{
		base.Skip();
		foreach (GenericRotateToken token in m_tokens)
		{
			token.SetSolved(true);
		}

	}
}
