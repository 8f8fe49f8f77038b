/*
 * A tile counts as solved when its local x and y exactly match the ones it had at Awake. Selection
 * raises it through z, and deselection lowers it again unless it is solved.
 */
using UnityEngine;

public class StarLockTile : MonoBehaviour 
{
	[SerializeField]
	private Vector3 m_targetPosition = new Vector3();
	[SerializeField]
	private int m_tileIndex;
	[SerializeField]
	private int m_unsolvedZ = -10;
	[SerializeField]
	private int m_solvedZ = -30;

	// Use this for initialization
	protected void Awake () {
		m_targetPosition = transform.localPosition;
		// The target keeps the starting x and y but takes the solved z, so SetSolved leaves the
		// tile raised.
		m_targetPosition.Set(m_targetPosition.x, m_targetPosition.y, m_solvedZ );
	}
	
	public Vector3 GetTargetPosition()
	{
		return m_targetPosition;
	}
	
	public int GetTileIndex()
	{
		return m_tileIndex;
	}
	
	public bool Solved()
	{
		// This is an exact float comparison, so only a tile placed exactly on its target counts,
		// as SetSolved does.
		if( this.transform.localPosition.x == m_targetPosition.x )
			if( this.transform.localPosition.y == m_targetPosition.y )
				return true;		
		return false;	
	}
	
	public void SetSolved(bool bSolved)	
	{
		if( bSolved ) {
			this.transform.localPosition = m_targetPosition;
		}
	}
	
	public void SetSelected(bool bSelected)
	{
		if( bSelected ) {
			this.transform.localPosition = new Vector3( this.transform.localPosition.x, this.transform.localPosition.y, m_solvedZ );
		} else {
			if( !Solved() )
				this.transform.localPosition = new Vector3( this.transform.localPosition.x, this.transform.localPosition.y, m_unsolvedZ );
		}
	}
		
	public void OnInputUp(Vector2 position)
	{
		if (Solved() == true)
			return;
			
		// Clicks on solved tiles are ignored.
		StarLockGame.SelectTile( this );
	}
}
