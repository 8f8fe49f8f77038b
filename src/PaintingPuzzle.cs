/*
 * Runs the painting puzzle. It becomes Active when every enable state is true, and at that point
 * it resets all pieces to their defaults. After each piece click it plays a limb sound and starts
 * completion once every piece holds its victory state.
 */
using UnityEngine;

public class PaintingPuzzle : Puzzle, IStateListener
{
    public StateBool[] m_puzzleEnableStates;
    public PaintingPiece[] m_pieces;
    public AudioClip[] m_moveLimbSounds;

    public bool IsEnabled()
    {
        // An empty enable list counts as enabled.
        foreach (var state in m_puzzleEnableStates)
        {
            if (!state.Value)
                return false;
        }
        return true;
    }

    public override bool CanBeActive
    {
        get
        {
            return IsEnabled();
        }
    }

    // Use this for initialization
    override protected void Start()
    {
        // The skip delay comes from the minigame difficulty time.
        m_skipTime = DifficultyManager.s_minigameTime;
        DifficultyManager.RegisterListener(this);

        foreach (var state in m_puzzleEnableStates)
        {
            StateManager.Subscribe(state, this);
        }
	}

    override protected void OnDestroy()
    {
        foreach (var state in m_puzzleEnableStates)
        {
            StateManager.Unsubscribe(state, this);
        }
        base.OnDestroy();
    }

    public void PieceClicked()
    {
        // The sound plays on every click, whether or not it wins.
        AudioManager.PlaySFX(m_moveLimbSounds);
        bool victory = true;
        foreach (PaintingPiece piece in m_pieces)
        {
            // Each piece wins at its own m_victoryState.
            if (piece.m_intState.Value != piece.m_victoryState)
            {
                victory = false;
                break;
            }
        }

        if (victory)
        {
            StartCoroutine(OnCompleted());
        }
    }

    public void OnStateChange()
    {
        if (CanBeActive)
        {
            Active = true;

            // Pieces are reset each time a state change finds the puzzle enabled.
            foreach (PaintingPiece piece in m_pieces)
            {
                piece.SetToDefault();
            }
        }
    }
}
