/*
 * A pottery shard that the player picks up with a click and carries with the pointer. It is put
 * down by a click on its target, on another shard or on the puzzle background. A static
 * SelectedPiece holds the one shard in hand, and while a shard is carried its collider is off so
 * clicks reach whatever lies underneath. Deselect returns the shard to the position recorded when
 * the zoom-up opened, and InPlace hides it far away and tells the puzzle.
 */
using UnityEngine;

public class PotteryDraggablePiece : MonoBehaviour
{
    /// <summary>
    /// Shared by all shards, so at most one shard is carried at a time.
    /// </summary>
    public static PotteryDraggablePiece SelectedPiece = null;

    public PotteryPuzzle m_puzzle;
    public Rect m_clampTo;
    public int m_droppedZ = -2560;
    public int m_draggingZ = -2510;

    protected Vector2 m_dragOffset;
    protected bool m_dragging;
    protected Vector3 m_startPosition;
    protected Sprite m_sprite;

    public bool Dragging
    {
        get { return m_dragging; }
    }

    public void OnInputDown(Vector2 position)
    {
        // Presses are ignored while the puzzle is disabled.
        if (!m_puzzle.IsEnabled())
        {
            return;
        }

        // Click on whatever is currently there to put it back
        if (SelectedPiece != null)
        {
            // Clicking a shard while another is in hand returns the carried one, and the same
            // click does not pick up this shard.
            SelectedPiece.Deselect();
            return;
        }

        if (!m_dragging)
        {
            m_dragging = true;
            // Stores the offset from the press point to the shard, so the grabbed point stays
            // under the pointer; Update adds the offset back each frame.
            m_dragOffset = new Vector2(transform.position.x, transform.position.y) - position;

            transform.position = new Vector3(transform.position.x, transform.position.y, m_draggingZ);  // toward camera
            GetComponent<Collider>().enabled = false;
            SelectedPiece = this;

            Debug.Log("Selected piece! " + gameObject.name);
        }
    }

    public void Deselect()
    {
        // Deselect and InPlace both do nothing while the puzzle is disabled, which leaves the
        // shard as it is.
        if (!m_puzzle.IsEnabled())
        {
            return;
        }
        AudioManager.PlaySFX(m_puzzle.m_badPlacementSounds);

        // Shuffle back if missed
        m_dragging = false;
        transform.position = m_startPosition;
        GetComponent<Collider>().enabled = true;
        SelectedPiece = null;
    }

    public void InPlace()
    {
        if (!m_puzzle.IsEnabled())
        {
            return;
        }
        AudioManager.PlaySFX(m_puzzle.m_goodPlacementSounds);

        m_dragging = false;
        transform.position = new Vector3(5000, 5000, 5000); // away to hide in a backdrop layer
        GetComponent<Collider>().enabled = false;
        SelectedPiece = null;
        m_puzzle.PieceInPlace();
    }

    /// <summary>
    /// Unity's editor Reset callback. It defaults the clamp to Screenx.NormalWorld with each field
    /// scaled by 0.95, so a world rect spanning -100 to 100 gives -95 to 95.
    /// </summary>
    protected void Reset()
    {
        m_clampTo = new Rect(Screenx.NormalWorld.x * .95f, Screenx.NormalWorld.y * .95f, Screenx.NormalWorld.width*.95f, Screenx.NormalWorld.height*.95f);
    }

    protected void Awake()
    {
        m_sprite = GetComponent<Sprite>();
    }

    protected void OnZoomupFinishedOpening()
    {
        // The rest position is recorded only when the zoom-up opens, at the dropped depth;
        // Deselect returns the shard here.
        m_startPosition = new Vector3(transform.position.x, transform.position.y, m_droppedZ);
        transform.position = m_startPosition;
    }

    protected void OnZoomupFinishedClosing()
    {
        // Closing the view returns a carried shard, so no shard stays in hand.
        if (m_dragging)
        {
            Deselect();
        }
    }
	
	protected void Update ()
    {
        if (m_dragging)
        {
            // Follows the last input position plus the grab offset, clamped to m_clampTo on each
            // axis so the shard stays inside that rect.
            Vector2 lastInputPos = HybridInput.LastInputPosition + m_dragOffset;
            lastInputPos.x = Mathf.Max(lastInputPos.x, m_clampTo.x);
            lastInputPos.x = Mathf.Min(lastInputPos.x, m_clampTo.xMax);

            lastInputPos.y = Mathf.Max(lastInputPos.y, m_clampTo.y);
            lastInputPos.y = Mathf.Min(lastInputPos.y, m_clampTo.yMax);
            transform.position = new Vector3(lastInputPos.x, lastInputPos.y, m_draggingZ);
 
            if (m_sprite)
            {
                m_sprite.AlignToScreen();
            }
        }
	}
}
