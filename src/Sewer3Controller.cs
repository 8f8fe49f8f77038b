/*
 * Controls a valve-sequence puzzle in which valves must be clicked in the order listed in
 * m_winOrder, with progress kept in a persistent StateInt index. A correct click advances the
 * index and lights the matching valves. A wrong click resets progress, darkens every valve and
 * runs the incorrect-sequence queue. When the index reaches the end, CheckWin disables the valves
 * and runs the completion queue. Valves are enabled only in Start, and only if every missing state
 * passes its checker and the sequence is unfinished.
 */
using UnityEngine;

public class Sewer3Controller : MonoBehaviour
{
    [SerializeField] private StateBool[] m_missingStates;
    public ActionQueue m_actionQueueOnCompleted;
    public ActionQueue m_actionQueueIncorrectSequence;
    StateVariableChecker[] m_missingStateVC;
    [SerializeField] private int[] m_winOrder;
    [SerializeField] private StateInt m_winIndexStateVar;

    [SerializeField] private Sewer3Valve[] m_valves;
    [SerializeField] private AudioClip m_valveAudioClip;

    // Use this for initialization
    void Start ()
    {
        m_missingStateVC = new StateVariableChecker[m_missingStates.Length];
        for (int i = 0; i < m_missingStates.Length; i ++)
        {
            m_missingStateVC[i] = new StateVariableChecker(m_missingStates[i]);
        }
        if (CanBeActive)
        {
            foreach (Sewer3Valve valve in m_valves)
            {
                valve.Enable();
            }
        }
    }

    public bool CanBeActive
    {
        get
        {
            return AllStatesPlaced();
        }
    }

    private bool AllStatesPlaced()
    {
        // A finished sequence cannot become active again.
        if (m_winIndexStateVar.Value >= m_winOrder.Length)
        {
            return false;
        }
        foreach (var v in m_missingStateVC)
        {
            if (!v.Check())
            {
                return false;
            }
        }

        return true;
    }

    private void CheckWin()
    {
        if (m_winIndexStateVar.Value >= m_winOrder.Length)
        {
            foreach (Sewer3Valve valve in m_valves)
            {
                valve.Disable();
            }

            // The completion queue is optional, and it is made critical only when it requires
            // that.
            if (m_actionQueueOnCompleted)
            {
                if(m_actionQueueOnCompleted.RequiresCritical)
                {
                    m_actionQueueOnCompleted.MakeCritical();
                }
                m_actionQueueOnCompleted.StartActionQueue();
            }
        }
    }

	// Update is called once per frame
	void Update ()
    {

	}

    public void ValveClicked(int vId)
    {
        if(m_valveAudioClip)
        {
            AudioManager.PlaySFX(m_valveAudioClip);
        }

        // A finished sequence takes no more valves.
        if (m_winIndexStateVar.Value >= m_winOrder.Length)
        {
            Debug.LogError("Sewer3Controller:ValveClicked(int vId) - m_winIndexStateVar.Value > m_winOrder.Length");
            return;
        }

        // Example with m_winOrder [2, 0, 1] at index 1: clicking valve 0 moves to index 2, while
        // clicking valve 2 resets to 0 rather than counting as a new first step.
        if (m_winOrder[m_winIndexStateVar.Value] == vId)
        {
            m_winIndexStateVar.Value ++;
            foreach(Sewer3Valve valve in m_valves)
            {
                // Every valve with that id is lit.
                if (valve.GetId() == vId)
                {
                    valve.SetLight(true);
                }
            }
            CheckWin();
        }
        else
        {
            // The reset is written to the persistent index, so progress restarts from the first
            // valve.
            m_winIndexStateVar.Value = 0;

            foreach(Sewer3Valve valve in m_valves)
            {
                valve.SetLight(false);
            }

            if (m_actionQueueIncorrectSequence)
            {
                if (m_actionQueueIncorrectSequence.RequiresCritical)
                {
                    m_actionQueueIncorrectSequence.MakeCritical();
                }
                m_actionQueueIncorrectSequence.StartActionQueue();
            }
        }
    }
}
