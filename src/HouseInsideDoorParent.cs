/*
 * Owns the marble door puzzle: it seeds the rings and the hub once, decides when the puzzle may
 * take input, and checks for a win after each marble move. Input opens only when the object is on
 * an input layer and every StateBool in m_missingStates passes its checker. The class listens for
 * those states through StateManager and re-checks the same conditions when its zoom-up finishes.
 * Once every ring reports IsWin, it deactivates itself and starts the completion action queue.
 */
using UnityEngine;

public class HouseInsideDoorParent : Puzzle , IStateListener
{
    public enum MARBLE_COLORS
    {
        OFF = 0,
        GREEN,
        BLUE,
        RED,
        PURPLE,
    };

    /// <summary>
    /// Persistent flag, so marble colours are seeded only on the first run and later loads keep the
    /// saved colours.
    /// </summary>
    [SerializeField] private StateBool m_initedStateVar;
    [SerializeField] private StateBool[] m_missingStates;
    [SerializeField] private HouseInsideRing[] m_rings;
    [SerializeField] private HouseInsideConnector m_connector;
    [SerializeField] private SpriteUV m_greenUV;
    [SerializeField] private SpriteUV m_blueUV;
    [SerializeField] private SpriteUV m_redUV;
    [SerializeField] private SpriteUV m_purpleUV;

    private StateVariableChecker[] m_missingStateVC;

    protected override void Start()
    {
        if (!m_initedStateVar.Value)
        {
            foreach (HouseInsideRing r in m_rings)
            {
                r.InitRing();
            }
            m_connector.InitRing();

            m_initedStateVar.Value = true;
        }

        foreach (StateBool state in m_missingStates)
        {
            StateManager.Subscribe(state , this);
        }

        // One checker per missing state, built in the same order as m_missingStates;
        // AllStatesPlaced reads them.
        m_missingStateVC = new StateVariableChecker[m_missingStates.Length];
        for (int i=0;i<m_missingStates.Length;++i)
        {
            m_missingStateVC[i] = new StateVariableChecker(m_missingStates[i]);
        }

        base.Start();
    }

    #region Puzzle Abstract
    public override bool CanBeActive 
    { 
        get 
        {
            return Layer.IsInputLayer(gameObject) && AllStatesPlaced();
        } 
    }
    
    /// <summary>
    /// True when every checker passes; an empty list counts as placed.
    /// </summary>
    private bool AllStatesPlaced()
    {
        foreach (StateVariableChecker s in m_missingStateVC)
        {
            if (!s.Check())
            {
                return false;
            }
        }
        return true;
    }
    
    #endregion

    /// <summary>
    /// Unsubscribes each state that Start subscribed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        foreach (StateBool state in m_missingStates)
        {
            StateManager.Unsubscribe(state , this);
        }
    }

    /// <summary>
    /// OFF, and any value not listed, returns null.
    /// </summary>
    public SpriteUV GetSpriteUVForColor(MARBLE_COLORS c) 
    {
        switch (c)
        {
            case MARBLE_COLORS.GREEN: return m_greenUV;
            case MARBLE_COLORS.BLUE: return m_blueUV;
            case MARBLE_COLORS.RED: return m_redUV;
            case MARBLE_COLORS.PURPLE: return m_purpleUV;
            default: break;
        }

        return null;
    }

    public void MarbleMoved()
    {

        bool bWin = true;
        // Only the rings are tested, and the loop stops at the first ring that is not yet in its
        // win colours.
        foreach (HouseInsideRing r in m_rings)
        {
            if (!r.IsWin())
            {
                bWin = false;
                break;
            }
        }

        if (bWin)
        {
            //disable door interaction
            Active = false;
            if (m_actionQueueOnCompleted)
            {
                // The queue is made critical first when it requires it, and only then started.
                if (m_actionQueueOnCompleted.RequiresCritical)
                {
                    m_actionQueueOnCompleted.MakeCritical();
                }

                m_actionQueueOnCompleted.StartActionQueue();
            }
        }
    }

    #region StateListener

    public void OnStateChange()
    {
        // Runs on every change of a subscribed state, and enables the rings and the hub once the
        // conditions hold.
        if (CanBeActive) 
        {
            //highlight the puzzle
            foreach (HouseInsideRing r in m_rings)
            {
                r.Enable();
            }

            m_connector.Enable();

            Active = true;
        }
    }

    protected override void OnZoomupFinishedOpening()
    {
        if (CanBeActive) 
        {
            //highlight the puzzle
            foreach (HouseInsideRing r in m_rings)
            {
                r.Enable();
            }

            m_connector.Enable();

            Active = true;
        }
    }
    #endregion

    /// <summary>
    /// After the base skip, forces every ring marble and hub marble to its win colour.
    /// </summary>
    public override void Skip()
    {
        base.Skip();

        foreach (HouseInsideRing r in m_rings)
        {
            r.SetSolved(true);
        }

        m_connector.SetSolved(true);
    }
}
