/*
 * Activates the puzzle once every token state passes its checker. Start subscribes to each token
 * StateBool, wraps each one in a StateVariableChecker and then tests CanBeActive. OnStateChange
 * repeats that test on every token change, and OnDestroy unsubscribes after the base cleanup.
 */
using UnityEngine;

public class LabTablePuzzle : Puzzle, IStateListener
{
    [SerializeField] private StateBool[] m_tokenStates;
    StateVariableChecker[] m_tokenStateVC;

    protected override void Start()
    {
        foreach (StateBool sb in m_tokenStates)
        {
            StateManager.Subscribe(sb, this);
        }
        // The checkers are built after subscribing but before the CanBeActive test below, which
        // iterates over this array.
        m_tokenStateVC = new StateVariableChecker[m_tokenStates.Length];
        for (int i = 0; i < m_tokenStates.Length; i ++)
        {
            m_tokenStateVC[i] = new StateVariableChecker(m_tokenStates[i]);
        }

        base.Start();

        if (CanBeActive)
        {
            Active = true;
        }
    }

    public override bool CanBeActive
    {
        get
        {
            return AllTokensPlaced();
        }
    }

    /// <summary>
    /// An empty token list counts as all placed.
    /// </summary>
    private bool AllTokensPlaced()
    {
        foreach (var v in m_tokenStateVC)
        {
            if (!v.Check())
            { 
                return false;
            }
        }

        return true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        foreach (StateBool sb in m_tokenStates)
        {
            StateManager.Unsubscribe(sb, this);
        }
    }

    public void OnStateChange()
    {
        // This class only ever sets Active to true; it never clears it.
        if (CanBeActive)
        {
            Active = true;
        }
    }

    public override void Skip()
    {
        base.Skip();
    }
}
