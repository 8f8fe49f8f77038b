using UnityEngine;

public class ClockPuzzle : MonoBehaviour 
{
    public ClockHand[]				m_clockHands;
    public ActionQueue				m_onCompleteActionQueue;
    	
    void Start () 
	{
    
	}
	
	void Update () 
	{
    
	}
    
    /// <summary>
    /// Runs the completion queue only when every hand is within its tolerance.
    /// </summary>
    public void ClockHandAtNewPosition()
    {
        //check if the clock hands are at a complete position.  If they are, run the actionqueue.
        foreach (ClockHand clockHand in m_clockHands)
        {
            if (!clockHand.IsAtVictoryAngle())
            {
                return;
            }
        }
        // Puzzle completed!
		if (m_onCompleteActionQueue.RequiresCritical)
		{
			m_onCompleteActionQueue.MakeCritical();
		}
        m_onCompleteActionQueue.StartActionQueue();
        return;
    }
}
