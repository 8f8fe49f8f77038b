/*
 * Mirrors a shared integer rotation state onto this object's local Z angle. It applies the value
 * once at Start and again on every change notification until the object is destroyed.
 */
using UnityEngine;

public class ClockHandMainScene : MonoBehaviour, IStateListener 
{
    public StateInt					m_rotationStateVar;
    
    // Use this for initialization
    void Start () 
	{
		StateManager.Subscribe(m_rotationStateVar, this);
		UpdateClockHand();
	}
	
	void OnDestroy()
	{
		StateManager.Unsubscribe(m_rotationStateVar, this);
	}
	
	public void OnStateChange()
	{
		UpdateClockHand();
	}
	
	private void UpdateClockHand()
	{
		transform.localEulerAngles = new Vector3(0, 0, m_rotationStateVar.Value);
	}
}
