/*
 * A painting piece whose StateInt cycles through 1, 2 and 3 on each click while the puzzle is
 * Active; after each click it asks the puzzle to check for victory.
 */
using UnityEngine;

public class PaintingPiece : MonoBehaviour
{
    public PaintingPuzzle m_puzzle;
    public StateInt m_intState;
    public int m_defaultState = 0;
    public int m_victoryState = 1;

    public void SetToDefault()
    {
        m_intState.Value = m_defaultState;
    }

    public void Clicked()
    {
        if (!m_puzzle.Active)
        {
            return;
        }

        int newState = m_intState.Value + 1;

        // The value wraps after 3, so 3 becomes 1. The default of 0 sits outside the cycle, so the
        // first click gives 1.
        if (newState > 3)
        {
            newState = 1;
        }

        m_intState.Value = newState;

        m_puzzle.PieceClicked();
    }
}
