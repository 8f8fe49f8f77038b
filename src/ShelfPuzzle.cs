/*
 * Runs a lights puzzle where each button toggles its attached lights and the puzzle is solved once
 * every light is lit. Lit flags live in a persisted bool array indexed by each light's own index,
 * and the renderers follow that array. Buttons work only after EnableGame, which needs the input
 * layer, a placed gem and an unsolved puzzle, checked at start, on subscribed state changes and
 * when the zoom-up opens.
 */
using UnityEngine;

public class ShelfPuzzle : Puzzle, IStateListener
{
	[SerializeField] private ShelfPuzzleButton[]	m_buttons;
	[SerializeField] private ShelfPuzzleLight[]		m_lights;
	[SerializeField] private StateBoolArray			m_lightStates;
	
	[SerializeField] private StateVariable			m_solvedState;
	[SerializeField] private StateBool				m_gemState;
	StateVariableChecker m_gemStateVC = null;
	
//====================================
// MonoBehaviour
//====================================
	protected override void Start()
	{
		StateManager.Subscribe( m_gemState, this );
		// The checker must exist before CanBeActive is read at the end of Start or from
		// OnStateChange, since IsGemPlaced calls it.
		m_gemStateVC = new StateVariableChecker( m_gemState );
		
		
		base.Start();
		
		StateManager.Subscribe( m_solvedState, this );
		
		// An empty array means no saved progress, so every light starts unlit; a saved array is
		// reused as it is.
		if ( m_lightStates.Value.Length == 0 )
		{
			// Initialize light values
			m_lightStates.Value = new bool[m_lights.Length];
		}
		
		SyncLightsToStates();
		
		// A puzzle already solved in saved state locks its buttons and replays completion on load.
		if ( IsSolved() )
		{
			DisableButtons();
			StartCoroutine( OnCompleted() );
		}
		
		if ( CanBeActive )
		{
			EnableGame();
		}
	}
	
	public override bool CanBeActive
	{
		get
		{
			return Layer.IsInputLayer( gameObject ) && IsGemPlaced() && !IsSolved();
		}
	}
	
	bool IsGemPlaced()
	{
		if ( !m_gemStateVC.Check() )
		{
			return false;
		}
		return true;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		StateManager.Unsubscribe( m_solvedState, this );
		StateManager.Unsubscribe( m_gemState, this );
	}
//------------------------------------
	
	public bool ButtonPushed( ShelfPuzzleButton button )
	{
		if ( IsSolved() )
		{
			return false;
		}
		
		// Light flips
		foreach ( ShelfPuzzleLight light in button.AttachedLights )
		{
			// Each attached light toggles; e.g. lights [off, on, off] and a button wired to 0 and
			// 1 give [on, off, off].
			FlipLight( light.GetLightIndex() );
		}

		ProfileManager.CurrentProfile.Save();
		
		if ( IsSolved() )
		{
			DisableButtons();
			StartCoroutine( OnCompleted() );
		}
		
		return true;	// So that the button knows it has the right to push
	}
	
	void SyncLightsToStates()
	{
		bool[] states = m_lightStates.Value;
		// This indexes m_lights by state position, so the state array must be no longer than
		// m_lights.
		for ( int i = 0; i < states.Length; ++i )
		{
			m_lights[i].SetLit( states[i] );
		}
	}
	
	bool IsLightLit( int lightIndex )
	{
		return m_lightStates.Value[ lightIndex ];
	}
	
	void FlipLight( int lightIndex )
	{
		m_lightStates.Value[ lightIndex ] = !m_lightStates.Value[ lightIndex ];
		m_lights[ lightIndex ].SetLit( m_lightStates.Value[ lightIndex ] );
	}
	
	void DisableButtons()
	{
		foreach ( ShelfPuzzleButton button in m_buttons )
		{
			button.Enabled = false;
		}
	}
	
	bool IsSolved()
	{
		for ( int i = 0; i < m_lightStates.Value.Length; ++i )
		{
			if ( m_lightStates.Value[i] == false )
			{
				return false;
			}
		}
		return true;
	}
	
	public void OnStateChange()
	{
		if ( CanBeActive )
			EnableGame();
	}
	
	protected override void OnZoomupFinishedOpening()
	{
		if ( CanBeActive )
			EnableGame();
	}
	
	private void EnableGame()
	{
		foreach ( ShelfPuzzleButton button in m_buttons )
		{
			button.Enabled = true;
		}
		Active = true;
	}
	
	public override void Skip()
	{
		base.Skip();
		// Every light is lit and kept lit in m_lightStates.
		foreach ( ShelfPuzzleLight light in m_lights )
		{
			m_lightStates.Value[ light.GetLightIndex() ] = true;
			light.SetLit( true );
		}
	}
}
