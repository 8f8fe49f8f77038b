using UnityEngine;

public class ClockHand : MonoBehaviour 
{
    public ClockPuzzle				m_puzzle;
    public StateInt					m_rotationStateVar;
    public int						m_victoryAngle;
    public int						m_tolerance;
	
	//State and UI Variables
    bool							m_bSelected;
	Vector2							m_my2DPosition;

    public bool IsAtVictoryAngle()
    {
		// True when the angle is within the tolerance of the victory angle, directly or after
		// subtracting or adding 360. E.g. 355 matches 0 with tolerance 10, since 355-360 is -5.
		return !(System.Math.Abs(m_rotationStateVar.Value - m_victoryAngle) > m_tolerance
			&& System.Math.Abs((m_rotationStateVar.Value - 360) - m_victoryAngle) > m_tolerance
			&& System.Math.Abs((m_rotationStateVar.Value + 360) - m_victoryAngle) > m_tolerance);
    }
    // Use this for initialization
    void Start () 
	{
		UpdateClockHand();
	}
	
	void OnZoomupFinishedOpening () 
	{
		// The pivot is recorded here, so dragging before the zoom-up finishes uses the default
		// (0,0).
		m_my2DPosition = new Vector2(transform.position.x, transform.position.y);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!m_bSelected)
		{
			return;
		}
		
		Vector2 myInput = HybridInput.LastInputPosition;

		// Minus 90 because the hand points up at zero rotation while Atan2 measures from the
		// positive x axis.
		m_rotationStateVar.Value = (int)Mathfx.NormalizeAngle360(GetAngle (m_my2DPosition, myInput) - 90f);
		UpdateClockHand();
        
		// Releasing the drag ends the selection and triggers the win check.
		if (!HybridInput.Dragging)
		{
			m_bSelected = false;
			m_puzzle.ClockHandAtNewPosition();
		}
	}

    private void OnInputDown(Vector2 position)
    {
        m_bSelected = true;
    }

    private float GetAngle (Vector2 loc1, Vector2 loc2)
    {
        return Mathf.Atan2 (loc2.y - loc1.y, loc2.x - loc1.x) * Mathf.Rad2Deg;
    }
	
	private void UpdateClockHand()
	{
		transform.localEulerAngles = new Vector3(0, 0, m_rotationStateVar.Value);
	}
}
