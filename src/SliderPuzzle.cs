/*
 * Runs a 4x4 sliding-tile puzzle whose layout lives in one integer state per cell, where the value
 * is the tile type and type 0 is the hole. Placing the selected tile-piece item, once enough has
 * been gathered, enables the puzzle. Tile clicks then swap a tile with an adjacent hole and check
 * whether every cell holds its own index. SyncTilesToStates pushes the state values to the tile
 * objects after every change, and each type takes its sprite from the tile that had that index at
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderPuzzle : Puzzle, IStateListener
{
	public InventoryItem	m_tilePieces;
	public SliderTile[]		m_tiles;
	
	public StateBool		m_puzzleEnableState;
	public StateBool		m_puzzleCompleteState;
	
	public StateInt[]		m_tileStates;
	
	public AudioClip[]		m_slideSounds;
	public AudioClip		m_placeTilesSound;
	
	/// <summary>
	/// Each tile's authored sprite, indexed by starting position, so type n looks as tile n did at
	/// Awake.
	/// </summary>
	private List<SpriteUV>	m_spriteUVs;
	
	public override bool CanBeActive
	{
		get {return m_puzzleEnableState.Value;}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// Indexes follow array order, so m_tiles and m_tileStates must list cells in the same
		// row-major order.
		int index = 0;
		m_spriteUVs = new List<SpriteUV>();
		foreach (var tile in m_tiles)
		{
			tile.SetIndex(index);
			
			m_spriteUVs.Add(tile.GetComponent<Sprite>().GetSpriteUV());
			
			index++;
		}
	}
	
	protected override void Start ()
	{
		StateManager.Subscribe(m_puzzleEnableState, this);
		
		// If no tile state has been set yet, start from a fixed scrambled layout.
		bool	bUnset = true;
		foreach(StateInt tileState in m_tileStates)
		{
			// A real board holds types 0 to 15, so any saved board has a nonzero cell, and an
			// all-zero board counts as unset.
			if (tileState.Value != 0)
			{
				bUnset = false;
				break;
			}
		}
		if (bUnset)
		{
			// The fixed start layout, indexed by state position, covers 16 cells.
			int[] layout = {1, 5, 3, 7, 8, 10, 2, 0, 13, 4, 12, 15, 6, 14, 11, 9};
			for (int i = 0; i < m_tileStates.Length; ++i)
			{
				m_tileStates[i].Value = layout[i];
			}
		}
		
		SyncTilesToStates();
		
		m_skipTime = DifficultyManager.s_minigameTime;
		DifficultyManager.RegisterListener(this);
	}
	
	protected override void OnDestroy()
	{
		StateManager.Unsubscribe(m_puzzleEnableState, this);
		
		base.OnDestroy();
	}
	
	/*!
		\brief Called after the puzzle is completed, either directly or through skipping.
	*/
	public override void Skip()
	{
		// Force the board to a win state
		for (int index = 0; index < m_tileStates.Length; ++index)
		{
			// Solved means cell i holds type i, with the hole at cell 0.
			m_tileStates[index].Value = index;
		}
		SyncTilesToStates();
		
		base.Skip ();
	}
	
	public void OnStateChange()
	{
		if (CanBeActive)
		{
			Active = true;
			
			foreach (var tile in m_tiles)
			{
				tile.Enable();
			}
		}
	}
	
	public void OnInputDown()
	{
		InventoryItem	item = InventoryDisplay.CurrentlySelectedItem;
		// Only the tile-piece item works here, and only once its quantity has reached the seeking
		// count.
		if (item != m_tilePieces)
		{
			return;
		}
		
		// Attempt to place the pieces
		if (item.Quantity < item.Seeking)
		{
			return;
		}
		
		AudioManager.PlaySFX(m_placeTilesSound);
		
		// Setting the first disabler to the first seeker value marks the pieces as placed;
		// OnZoomupBeganOpening tests the same equality.
		item.m_intDisablers[0].Value = item.m_intSeekers[0].Value;

		m_puzzleEnableState.Value = true;

		SyncTilesToStates();
	}

	public void TileTouched(SliderTile tile)
	{
		// Clicking the hole itself does nothing.
		if (tile.GetTileType() == 0)
		{
			return;
		}
		
		int index	= tile.GetIndex();
		int hole	= FindIndexOfType(0);

		// Uses row-major 4x4 adjacency: plus or minus 4 is the cell below or above, and +1 or -1
		// moves are refused across row edges. E.g. with the hole at 3 and the tile at 4, the tile
		// equals hole+1 but (3+1)%4 is 0, so the wrap is refused.
		if (index == hole + 4 || index == hole - 4
			|| (index == hole + 1 && (hole + 1) % 4 != 0)
			|| (index == hole - 1 && hole % 4 != 0))
		{
			AudioManager.PlaySFX(m_slideSounds);
			// Swaps state values, not tile objects; each tile keeps its index and only its type
			// and sprite change.
			SwapTilesAtIndexes(index, hole);
			
			if (IsComplete())
			{
				StartCoroutine(OnCompleted ());
			}
		}
	}
	
	public SpriteUV GetSpriteUVForType(int type)
	{
		// Type 0, the hole, gets null as its sprite.
		return type == 0 ? null : m_spriteUVs[type];
	}
	
	#region Private
	/*!
		\brief Takes the current tile states and applies them to the tile GameObjects
	*/
	private void SyncTilesToStates()
	{
		for (int index = 0; index < m_tiles.Length; ++index)
		{
			m_tiles[index].SetTileType(m_tileStates[index].Value);
		}
	}
	
	private int FindIndexOfType(int type)
	{
		foreach (var tile in m_tiles)
		{
			if (tile.GetTileType() == type)
			{
				return tile.GetIndex();
			}
		}
		
		// Returns 0 if no tile has the type.
		return 0;
	}
	
	private void SwapTilesAtIndexes(int index1, int index2)
	{
		int temp = m_tileStates[index1].Value;
		m_tileStates[index1].Value = m_tileStates[index2].Value;
		m_tileStates[index2].Value = temp;
		
		SyncTilesToStates();
	}
	
	/// <summary>
	/// Checks the tile objects' types, which match the states after every sync.
	/// </summary>
	private bool IsComplete()
	{
		for (int index = 0; index < m_tiles.Length; ++index)
		{
			if (m_tiles[index].GetTileType() != index)
			{
				return false;
			}
		}

		return true;
	}
	#endregion

	/// <summary>
	/// Reads the item's disabler directly rather than m_puzzleEnableState.
	/// </summary>
	protected void OnZoomupBeganOpening()
	{
		// The tiles are only usable once the pieces have been placed.
		if (m_tilePieces.m_intDisablers[0].Value == m_tilePieces.m_intSeekers[0].Value)
		{
			foreach (var tile in m_tiles)
			{
				tile.Enable();
			}
		}
		else
		{
			foreach (var tile in m_tiles)
			{
				tile.Disable();
			}
		}
	}
}
