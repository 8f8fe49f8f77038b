/*
 * Clickable area that forwards an input press to its painting piece.
 */
using UnityEngine;

public class PaintingPieceHotspot : MonoBehaviour
{
    public PaintingPiece m_paintingPiece;

    public void OnInputDown(Vector2 position)
    {
        m_paintingPiece.Clicked();
    }
}
