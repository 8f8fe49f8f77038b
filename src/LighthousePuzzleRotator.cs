/*
 * Rotates the shape types around a ring by one slot per press and animates each shape's sprite
 * toward the next slot.
 */
using UnityEngine;

public class LighthousePuzzleRotator : MonoBehaviour
{
    public LighthousePuzzle m_puzzle;
    public LighthousePuzzleShape[] m_shapes;

    public void OnInputDown(Vector2 position)
    {
        // Presses are ignored while the puzzle is disabled or already complete.
        if (!m_puzzle.CanBeActive)
        {
            return;
        }

        // Unwrap
        int[] oldShapes = new int[m_shapes.Length];
        // The old types are copied first because the loop below overwrites slots it still has to
        // read from.
        for (int i = 0; i < m_shapes.Length; i ++)
        {
            oldShapes[i] = m_shapes[i].shapeType;
        }

        // Each slot takes the previous slot's type, and the last type wraps into slot 0, so types
        // [A, B, C] become [C, A, B]. The wrap indices need at least one shape.
        for (int i = 1; i < m_shapes.Length; i++)
        {
            m_shapes[i].shapeType = oldShapes[i -1];
            m_shapes[i-1].MoveTo(m_shapes[i], this);
        }
        m_shapes[0].shapeType = oldShapes[oldShapes.Length - 1];
        m_shapes[m_shapes.Length - 1].MoveTo(m_shapes[0], this);
    }
}
