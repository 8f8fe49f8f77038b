/*
 * Holds the serialized tiles; GetTileAtIndex throws for an index outside the array.
 */
using UnityEngine;

public class StarLockTiles : MonoBehaviour 
{
	[SerializeField]
	private StarLockTile[] m_tiles;

	public StarLockTile[] Tiles
	{
		get
		{
			return m_tiles;
		}
	}

	public StarLockTile GetTileAtIndex( int i )
	{
		return m_tiles[i];
	}
	
	public int GetNumTiles()
	{
		return m_tiles.Length;
	}
}
