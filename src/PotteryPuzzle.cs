/*
 * Runs the pottery puzzle made up of PotteryDraggablePiece shards and PotteryTargetPiece slots.
 * With no reward items, it completes when every target is in place. With reward items, placement
 * alone never completes it; completion comes from OnStateChange once each item's first enabler is
 * set. Skip places every shard, awards any reward that is still missing one at a time, and then
 * hands over to the base skip.
 */
using UnityEngine;
using System.Collections;

public class PotteryPuzzle : Puzzle, IStateListener
{
    public StateBool m_puzzleEnableState;
    public StateBool m_puzzleCompleteState;
    public PotteryTargetPiece[] m_targetPieces;
    public InventoryItem[] m_rewardItems;

    public AudioClip[] m_badPlacementSounds;
    public AudioClip[] m_goodPlacementSounds;

    public bool IsEnabled()
    {
        // Without an enable state the puzzle counts as enabled, whatever the completion state is.
        if (m_puzzleEnableState == null)
        {
            return true;
        }
        return m_puzzleEnableState.Value && !m_puzzleCompleteState.Value;
    }

    public override bool CanBeActive
    {
        get
        {
            // Also requires the puzzle's object to be on an input layer.
            return IsEnabled() && Layer.IsInputLayer(gameObject);
        }
    }

    public void OnInputDown(Vector2 position)
    {
        // Click offscreen to put it back
        if (PotteryDraggablePiece.SelectedPiece != null)
        {
            PotteryDraggablePiece.SelectedPiece.Deselect();
        }
    }

    // Use this for initialization
    override protected void Start()
    {
        if (m_puzzleEnableState)
        {
            StateManager.Subscribe(m_puzzleEnableState, this);
        }
        // Each reward item is watched through its first enabler only.
        foreach(InventoryItem item in m_rewardItems)
        {
            StateManager.Subscribe(item.m_enablers[0], this);
        }
        base.Start();
    }

    override protected void OnDestroy()
    {
        if (m_puzzleEnableState)
        {
            StateManager.Unsubscribe(m_puzzleEnableState, this);
        }
        foreach (InventoryItem item in m_rewardItems)
        {
            StateManager.Unsubscribe(item.m_enablers[0], this);
        }

        base.OnDestroy();
    }

    public override void Skip()
    {
        // Set first so that PieceInPlace, which is reached through PuzzleSkipped, cannot start
        // completion in the middle of a skip.
        m_bSkipping = true;

        // Put all pieces away
        foreach (PotteryTargetPiece potteryTarget in m_targetPieces)
        {
            potteryTarget.PuzzleSkipped();
        }

        bool rewardMissing = false;
        foreach (InventoryItem item in m_rewardItems)
        {
            if (!item.m_enablers[0].Value)
            {
                rewardMissing = true;
                break;
            }
        }
        // Missing rewards are shown before the base skip runs; if none are missing, the base skip
        // runs at once.
        if (rewardMissing)
        {
            StartCoroutine(_AwardItems());
        }
        else
        {
            base.Skip();
        }
    }

    IEnumerator _AwardItems()
    {
        SkippableLockout.Add();

        foreach (InventoryItem item in m_rewardItems)
        {
            // Items already held are skipped, so only missing ones are displayed, 2 seconds apart.
            // For example, three items with one already held give two displays, about 4 s in
            // total.
            if (item.m_enablers[0].Value)
            {
                continue;
            }
            item.m_enablers[0].Value = true;
            ItemPresentation.DisplayItem(item, item.m_enablers[0]);
            yield return new WaitForSeconds(2.0f);
        }

        SkippableLockout.Subtract();
        base.Skip();
    }

    public void OnStateChange()
    {
        if (CanBeActive)
        {
            Active = true;
        }

        // An empty reward list never counts as all gotten, which leaves completion to
        // PieceInPlace.
        bool allRewardItemGotten = m_rewardItems.Length == 0 ? false :  true;
        foreach (InventoryItem item in m_rewardItems)
        {
            if (!item.m_enablers[0].Value)
            {
                allRewardItemGotten = false;
                break;
            }
        }
        if (allRewardItemGotten)
        {
            StartCoroutine(OnCompleted());
        }
    }

    bool m_bSkipping = false;
    public void PieceInPlace()
    {
        // Ignored during a skip or after completion.
        if (m_bSkipping || m_puzzleCompleteState.Value)
        {
            return;
        }

        // Puzzles with reward items complete through OnStateChange instead.
        if (m_rewardItems.Length > 0)
        {
            return;
        }


        bool victory = true;

        foreach (PotteryTargetPiece targetPiece in m_targetPieces)
        {
            if (!targetPiece.IsInPlace())
            {
                victory = false;
                break;
            }
        }

        if (victory == true)
        {
            StartCoroutine(OnCompleted());
        }
    }
}
