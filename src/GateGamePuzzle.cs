/*
 * Activates the puzzle only when it sits on an input layer and every listed token flag passes its
 * checker. It re-tests on any token flag change and when the zoom-up finishes opening.
 */
using UnityEngine;

public class GateGamePuzzle : Puzzle, IStateListener
{
	[SerializeField]
	private StateBool[]						m_tokenStates;
	private StateVariableChecker[]			m_tokenStateVC;

	protected override void Start()
	{
		foreach (StateBool state in m_tokenStates)
		{
			StateManager.Subscribe(state, this);
		}
		
		m_tokenStateVC = new StateVariableChecker[m_tokenStates.Length];
		
		for (int i = 0; i < m_tokenStates.Length; i++)
		{
			m_tokenStateVC[i]	= new StateVariableChecker(m_tokenStates[i]);
		}
		
		base.Start();
	}
	
	public override bool CanBeActive
	{
		get {return Layer.IsInputLayer(gameObject) && AllTokensPlaced();}		
	}

	/// <summary>
	/// Returns true for an empty token list, since no checker can fail.
	/// </summary>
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
	
	public void OnStateChange()
	{
		// Only ever sets Active to true; nothing here deactivates the puzzle when a token flag
		// later fails.
		if (CanBeActive)
		{
			Active = true;
		}
	}

	protected override void OnZoomupFinishedOpening()
	{		
		if (CanBeActive)
		{
			Active = true;
		}
	}
	
	public override void Skip()
	{
		base.Skip();
	}
}
