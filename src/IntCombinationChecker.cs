/*
 * Starts an action queue when a set of integer state variables all hold their target values. Start
 * subscribes to every variable and OnDestroy unsubscribes, so OnStateChange reruns the full
 * comparison after any change. Each variable is compared with the combination entry at the same
 * index.
 */
using UnityEngine;

public class IntCombinationChecker : MonoBehaviour, IStateListener
{
    public StateInt[] m_stateVars;
    public int[] m_combination;
    public ActionQueue m_actionQueueOnCompleted;

	// Use this for initialization
	void Start ()
    {
        foreach (StateInt si in m_stateVars)
        {
            StateManager.Subscribe(si, this);
        }
	}

    void OnDestroy()
    {
        foreach (StateInt si in m_stateVars)
        {
            StateManager.Unsubscribe(si, this);
        }
    }

    public void OnStateChange()
    {
        // The arrays are matched by position, so when their lengths differ the mismatch is logged
        // and nothing runs.
        if (m_stateVars.Length != m_combination.Length)
        {
            Debug.Log("IntCombinationChecker::OnStateChange - number of state ints doesn't match the length of the combination");
            return;
        }

        // The loop stops at the first variable that differs from its target; if both arrays are
        // empty, the loop never runs and the queue starts.
        bool correct = true;
        for (int i = 0; i < m_stateVars.Length; i ++)
        {
            if (m_stateVars[i].Value != m_combination[i])
            {
                correct = false;
                break;
            }
        }
        if(correct)
        {
            // The queue is made critical only when it asks for that, and always before it is
            // started.
            if (m_actionQueueOnCompleted.RequiresCritical)
            {
                m_actionQueueOnCompleted.MakeCritical();
            }
            m_actionQueueOnCompleted.StartActionQueue();
        }
    }
}
