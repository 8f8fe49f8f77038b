/*
 * Drop slot for one shard. A click while its own shard is in hand places the shard and sets the
 * persistent in-place flag; a click while another shard is in hand sends that shard back. On start
 * and on skip, a set flag hides the shard as already placed.
 */
using UnityEngine;

public class PotteryTargetPiece : MonoBehaviour
{
    public PotteryDraggablePiece m_myPiece;
    public StateBool m_inPlaceState;

    public void Start()
    {
        // Restores a saved placement by hiding the shard.
        if (m_inPlaceState.Value)
        {
            m_myPiece.InPlace();
        }
    }

    public void OnInputDown(Vector2 position)
    {
        if (PotteryDraggablePiece.SelectedPiece == null)
        {
            Debug.Log("No piece selected");
            return;
        }

        if (PotteryDraggablePiece.SelectedPiece != m_myPiece)
        {
            Debug.Log("Not the right piece");
            PotteryDraggablePiece.SelectedPiece.Deselect();
            return;
        }
        Debug.Log("Piece Placed!");
        // The flag is set before InPlace, so the puzzle's check in PieceInPlace already sees this
        // target as placed.
        m_inPlaceState.Value = true;
        PotteryDraggablePiece.SelectedPiece.InPlace();
    }

    public void PuzzleSkipped()
    {
        // Only unplaced targets act, so placed shards are not hidden or reported twice.
        if (!m_inPlaceState.Value)
        {
            m_inPlaceState.Value = true;
            m_myPiece.InPlace();
        }
    }
    public bool IsInPlace()
    {
        return m_inPlaceState.Value;
    }
}
