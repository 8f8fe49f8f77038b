/*
 * One cell of the slider board: it holds a fixed cell index set by the puzzle and a tile type
 * whose sprite comes from the puzzle, and it forwards clicks to the puzzle. Its collider and
 * renderer start off and are switched together by Enable and Disable.
 */
using UnityEngine;

public class SliderTile : MonoBehaviour
{
	public SliderPuzzle		m_puzzle;

	private int				m_index		= 0;
	private int				m_type		= 0;
	
	void Start()
	{
		// Start disabled, the puzzle watches for the opening zoomup began event
		GetComponent<Collider>().enabled = false;
		GetComponent<Renderer>().enabled = false;
	}
	
	public void Enable()
	{
		GetComponent<Collider>().enabled = true;
		GetComponent<Renderer>().enabled = true;
	}

	public void Disable()
	{
		GetComponent<Collider>().enabled = false;
		GetComponent<Renderer>().enabled = false;
	}
	
	private void OnInputUp (Vector2 position)
	{
		m_puzzle.TileTouched(this);
	}
	
	public void SetIndex(int index)
	{
		m_index = index;
	}
	
	public int GetIndex()
	{
		return m_index;
	}
	
	public void SetTileType(int type)
	{
		m_type = type;
		
		// m_puzzle must be assigned before the first call, since the sprite comes from it.
		GetComponent<Sprite>().SetSpriteUV(m_puzzle.GetSpriteUVForType(m_type));
	}
	
	public int GetTileType()
	{
		return m_type;
	}
}
