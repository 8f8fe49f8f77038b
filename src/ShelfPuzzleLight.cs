/*
 * Shows a light's lit state through renderer visibility and holds its slot index in the puzzle's
 * state array.
 */
using UnityEngine;

public class ShelfPuzzleLight : MonoBehaviour
{
	[SerializeField] private int	m_lightIndex;
	
	public bool Lit
	{
		get
		{
			return renderer.enabled;
		}
	}
	
	public void SetLit( bool bLit )
	{
		renderer.enabled = bLit;
	}
	
	public int GetLightIndex()
	{
		return m_lightIndex;
	}
}
