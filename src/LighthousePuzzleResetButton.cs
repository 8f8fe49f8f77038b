/*
 * Forwards a released press to the puzzle's Reset, which ignores it while shapes are moving.
 */
using UnityEngine;

public class LighthousePuzzleResetButton : MonoBehaviour
{
    public LighthousePuzzle m_puzzle;
    public void OnInputUp()
    {
        m_puzzle.Reset();
    }
}
