/*
 * Runs a tile-swap puzzle: the player taps two tiles to swap their positions, and each tile that
 * lands where Solved reports true is stored in a persisted bool array. At start, saved solved
 * flags are applied and the remaining tiles are shuffled with a seed from StateManager so none
 * starts solved. Static helpers work on the single registered instance. The current meta state
 * decides, through a per-state info array, whether tiles take input and which action queue runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StarLockGame : Puzzle, IMetaStateControlled {
	
	private static StarLockGame s_instance = null;
	
	public StarLockTiles	m_tiles;
	public StateBoolArray	m_tileStates;
	
	public AudioClip		m_pickupSFX;
	public AudioClip		m_dropSFX;
	public AudioClip[]		m_successfulPlacementSFX;

	// Runtime variables
	private StarLockTile		m_selectedTile = null;
	
//====================================
// MonoBehaviour
//====================================
	
	protected override void Awake()
	{
		base.Awake();
		// Only the first instance is registered; static members such as SelectTile and
		// SetTileState always act on it.
		if ( s_instance != null )
		{
			Debug.LogWarning( "Multiple instances of StarLockGame singleton." );
		}
		else
		{
			s_instance = this;
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		// With no saved progress every tile starts unsolved except index 12.
		if ( m_tileStates.Value.Length == 0 )
		{
			// Initialize tile values
			m_tileStates.Value = new bool[m_tiles.GetNumTiles()];
			m_tileStates.Value[ 12 ] = true;
		}
		
		SetSolvedTilesFromStates();
		ShuffleUnsolvedTiles();
	}
	
	protected override void OnZoomupFinishedOpening()
	{
		base.OnZoomupFinishedOpening();
		
		if ( m_selectedTile != null )
		{
			m_selectedTile.SetSelected( false );
			m_selectedTile = null;
		}
		
		// Rewrites every stored flag from the tile's current position, so flags can go back to
		// false here, then starts the completion queue if all tiles are solved.
		foreach ( StarLockTile tile in s_instance.m_tiles.Tiles )
		{
			SetTileState( tile.GetTileIndex(), tile.Solved() );
		}
		
		if ( IsSolved() && s_instance.m_actionQueueOnCompleted != null )
		{
			s_instance.m_actionQueueOnCompleted.CheckRequiresCritical();
			if ( s_instance.m_actionQueueOnCompleted.RequiresCritical )
			{
				s_instance.m_actionQueueOnCompleted.MakeCritical();
			}
			s_instance.m_actionQueueOnCompleted.StartActionQueue();
		}
	}
	
	public override bool CanBeActive
	{
		get
		{
			return Layer.IsInputLayer( gameObject ) && isPlaying();
		}
	}
	
	/// <summary>
	/// Reads the current meta-state info, so m_stateInfo must already hold an entry at
	/// Controller.State.
	/// </summary>
	public static bool isPlaying()
	{
		if ( s_instance.CurrentStateInfo().enabled && !s_instance.CurrentStateInfo().completed )
		{
			return true;
		}
		return false;
	}
//------------------------------------
	
	void SetSolvedTilesFromStates()
	{
		bool[] states = m_tileStates.Value;
		for ( int i = 0; i < states.Length; ++i )
		{
			if ( states[i] )
			{
				SetTileState( i, true );
			}
		}
	}
	
	void ShuffleUnsolvedTiles()
	{
		bool[] states = m_tileStates.Value;
		
		// Get the index of the empty tile
		List<StarLockTile> unsolvedTiles = new List<StarLockTile>();
		for ( int i = 0; i < states.Length; ++i )
		{
			if ( !states[ i ] )
			{
				// Unsolved
				unsolvedTiles.Add( m_tiles.GetTileAtIndex( i ) );
			}
		}
		
		StarLockTile[] tilesToSwap = unsolvedTiles.ToArray();
		// Randomly swap the empty tile with another tile; a single unsolved tile is already home
		if ( tilesToSwap.Length > 1 )
		{
			// A fixed seed gives the same shuffle for the same set of unsolved tiles.
			int seed = StateManager.HOSeed();
			System.Random random = new System.Random( seed );
			
			// Reshuffles until no unsolved tile lands on its home spot.
			do
			{
				// Do a silly brute-force shuffle
				for ( int i = tilesToSwap.Length; i > 1; --i )
				{
					// Picks 0 to i-1; e.g. with three tiles, i = 3 swaps the last with any of the
					// three, then i = 2 swaps the middle with the first two.
					int swapIndex = random.Next() % i;
					Vector3 localPositionTemp = tilesToSwap[ i - 1 ].transform.localPosition;
					tilesToSwap[ i - 1 ].transform.localPosition = tilesToSwap[ swapIndex ].transform.localPosition;
					tilesToSwap[ swapIndex ].transform.localPosition = localPositionTemp;
				}
			} while ( AnySolved( tilesToSwap ) == true );
		}
		
		// After the loop none of these tiles is solved, so with more than one tile every flag
		// written here is false.
		foreach ( StarLockTile tile in tilesToSwap )
		{
			SetTileState( tile.GetTileIndex(), tile.Solved() );
		}
	}
	
	static void SetTileState( int tileIndex, bool bState )
	{
		s_instance.m_tileStates.Value[ tileIndex ] = bState;
		s_instance.m_tiles.GetTileAtIndex( tileIndex ).SetSolved( bState );
	}
	
	public static void SelectTile( StarLockTile tile )
	{
		// Tapping the selected tile again swaps it with itself, which just drops the selection.
		if ( s_instance.m_selectedTile == null )
		{
			// First down
			s_instance.m_selectedTile = tile;
			tile.SetSelected( true );
			PlayPickupSFX();
		}
		else
		{
			PlayDropSFX();
			
			// Second down
			s_instance.m_selectedTile.SetSelected( false );
			// Swap
			Vector3 localPositionTemp = s_instance.m_selectedTile.transform.localPosition;
			s_instance.m_selectedTile.transform.localPosition = tile.transform.localPosition;
			tile.transform.localPosition = localPositionTemp;
			
			// Solved state?
			bool bModifiedTileStates = false;
			// Only newly solved tiles are recorded; the save and success sound happen once even if
			// both tiles land home.
			if ( tile.Solved() )
			{
				SetTileState( tile.GetTileIndex(), true );
				bModifiedTileStates = true;
			}
			if ( s_instance.m_selectedTile.Solved() )
			{
				SetTileState( s_instance.m_selectedTile.GetTileIndex(), true );
				bModifiedTileStates = true;
			}
			
			if ( bModifiedTileStates )
			{
				ProfileManager.CurrentProfile.Save();
				PlaySuccessfulPlacementSFX();
			}
			
			s_instance.m_selectedTile = null;
			
			if ( IsSolved() && s_instance.m_actionQueueOnCompleted != null )
			{
				s_instance.m_actionQueueOnCompleted.CheckRequiresCritical();
				if ( s_instance.m_actionQueueOnCompleted.RequiresCritical )
				{
					s_instance.m_actionQueueOnCompleted.MakeCritical();
				}
				s_instance.m_actionQueueOnCompleted.StartActionQueue();
			}
		}
	}
	
	static bool IsSolved()
	{
		foreach ( StarLockTile tile in s_instance.m_tiles.Tiles )
		{
			if ( !tile.Solved() )
			{
				return false;
			}
		}
		return true;
	}
	
	static bool AnySolved( StarLockTile[] array )
	{
		foreach ( StarLockTile tile in array )
		{
			if ( tile.Solved() )
			{
				return true;
			}
		}
		return false;
	}
	
	static void PlayPickupSFX()
	{
		if ( s_instance.m_pickupSFX != null )
		{
			AudioManager.PlaySFX( s_instance.m_pickupSFX );
		}
	}
	
	static void PlayDropSFX()
	{
		if ( s_instance.m_dropSFX != null )
		{
			AudioManager.PlaySFX( s_instance.m_dropSFX );
		}
	}
	
	static void PlaySuccessfulPlacementSFX()
	{
		if ( s_instance.m_successfulPlacementSFX.Length > 0 )
		{
			AudioManager.PlaySFX( s_instance.m_successfulPlacementSFX[ Randomx.Index( s_instance.m_successfulPlacementSFX.Length ) ] );
		}
	}

//====================================
// IMetaStateControlled
//====================================

	protected MetaState	m_controller;

	public MetaState Controller
	{
		get
		{
			// In the editor outside play mode the controller is looked up on every read; otherwise
			// the cached one is kept until it is null or destroyed, as Unity objects compare false
			// then.
			if ( ( Application.isEditor == true && Application.isPlaying == false ) ||
				!m_controller )
			{
				m_controller = MetaState.FindController( transform );
			}

			return m_controller;
		}
		
		set
		{
			m_controller = value;
		}
	}

	public void OnMetaStateChange()
	{
		// The state's action queue runs before tile input is changed.
		MinigameInfo currentStateInfo = CurrentStateInfo();
		if( currentStateInfo.aq!=null )
		{
			currentStateInfo.aq.CheckRequiresCritical();
			if ( currentStateInfo.aq.RequiresCritical )
			{
				currentStateInfo.aq.MakeCritical();
			}
			currentStateInfo.aq.StartActionQueue();
		}

		if( currentStateInfo.enabled == true && currentStateInfo.completed == false )
		{
			// enable all the tile colliders
			foreach( StarLockTile tile in m_tiles.Tiles )
			{
				BoxCollider boxCollider = tile.GetComponent<BoxCollider>();
				if( boxCollider )
				{
					boxCollider.enabled = true;
				}
			}

			if ( CanBeActive )
			{
				Active = true;
			}
		}
		else if( currentStateInfo.completed == true )
		{
			// A completed state outranks enabled: every tile is marked solved whatever its
			// position.
			foreach( StarLockTile tile in s_instance.m_tiles.Tiles )
			{
				SetTileState( tile.GetTileIndex(), true );
			}

			Active = false;
		}
		else if( currentStateInfo.enabled == false )
		{
			// disable all the tile colliders
			foreach( StarLockTile tile in m_tiles.Tiles )
			{
				BoxCollider boxCollider = tile.GetComponent<BoxCollider>();
				if( boxCollider )
				{
					boxCollider.enabled = false;
				}
			}

			Active = false;
		}
	}

	public void SyncToMetaState()
	{
		// Rebuilds the info array in the controller's state order, keeping entries whose msiID
		// matches and adding default ones otherwise; e.g. ids 1, 2, 3 with saved info for 3 and 1
		// give [kept 1, new 2, kept 3], and info for ids no longer present is dropped.
		MinigameInfo[] updatedStates = new MinigameInfo[Controller.States.Length];

		for( int i = 0; i < Controller.States.Length; i++ )
		{
			MinigameInfo stateInfo = null;
			
			for( int j = 0; j < m_stateInfo.Length; j++ )
			{
				if( m_stateInfo[j].msiID == Controller.States[i].id )
				{
					stateInfo = m_stateInfo[j];
					break;
				}
			}
			
			if( stateInfo == null )
			{
				stateInfo = new MinigameInfo();
				stateInfo.msiID = Controller.States[i].id;
			}
			
			updatedStates[i] = stateInfo;
		}

		m_stateInfo = updatedStates;
	}
	
	public MinigameInfo[] m_stateInfo = new MinigameInfo[0];

	public MinigameInfo CurrentStateInfo()
	{
		// Indexes by the controller's state number, so the array must be synced to the
		// controller's states.
		return m_stateInfo[Controller.State];
	}
}
