/*
 * Runs a ring-rotation puzzle in which every shape must reach its victory type. Shapes report
 * their animations through ShapeMoving and ShapeDoneMoving. Completion is checked only when the
 * last moving shape finishes, and that check starts the inherited OnCompleted coroutine. Whether
 * the puzzle is enabled comes from an optional enable state plus the completion state, and Reset
 * restores every shape's default type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LighthousePuzzle : Puzzle, IStateListener
{
    public StateBool m_puzzleEnableState;
    public StateBool m_puzzleCompleteState;

    /// <summary>
    /// Holds the shapes that are currently animating; an empty list means the board is at rest.
    /// </summary>
    private List<LighthousePuzzleShape> m_movingShapes = new List<LighthousePuzzleShape>();

    public Sprite[] m_shapeTypes;
    public LighthousePuzzleShape[] m_shapes;

    private bool IsEnabled()
    {
        // The enable state is optional. When it is unassigned, only the completion state decides.
        if (m_puzzleEnableState)
        {
            return m_puzzleEnableState.Value && !m_puzzleCompleteState.Value;
        }
        else
        {
            return !m_puzzleCompleteState.Value;
        }
    }

    public override bool CanBeActive
    {
        get
        {
            return IsEnabled();
        }
    }

    public void Reset()
    {
        if (m_movingShapes.Count != 0)
        {
            // Only happens when you press it really fast at the wrong time.
            return;
        }

        foreach (LighthousePuzzleShape shape in m_shapes)
        {
            shape.Reset();
        }
	}

    // Use this for initialization
    override protected void Start()
    {
        if (m_puzzleEnableState)
        {
            StateManager.Subscribe(m_puzzleEnableState, this);
        }

        // The skip delay is taken from the current minigame difficulty time.
        m_skipTime = DifficultyManager.s_minigameTime;
        DifficultyManager.RegisterListener(this);
    }

    override protected void OnDestroy()
    {
        if (m_puzzleEnableState)
        {
            StateManager.Unsubscribe(m_puzzleEnableState, this);
        }

        base.OnDestroy();
    }

    public void OnStateChange()
    {
        if (CanBeActive)
        {
            Active = true;
        }
    }

    /// <summary>
    /// shapeType indexes m_shapeTypes directly, so the array order must follow the
    /// LighthousePuzzleShapeType values stored in the shape states.
    /// </summary>
    public SpriteUV GetSpriteUVForShapeType(int shapeType)
    {
        return m_shapeTypes[shapeType].GetSpriteUV();
    }

    public void ShapeMoving(LighthousePuzzleShape shape)
    {
        m_movingShapes.Add(shape);
    }

    public void ShapeDoneMoving(LighthousePuzzleShape shape)
    {
        m_movingShapes.Remove(shape);

        // Only the last shape to finish triggers the check, so IsComplete sees the final types.
        // For example, with three shapes moving the count goes 3, 2, 1, 0, and the check runs only
        // at 0.
        if (m_movingShapes.Count == 0)
        {
            if (IsComplete())
            {
                StartCoroutine(OnCompleted());
            }
        }
    }

    /// <summary>
    /// Every shape must report complete; an empty shape list counts as complete.
    /// </summary>
    bool IsComplete()
    {
        foreach (LighthousePuzzleShape shape in m_shapes)
        {
            if (!shape.IsComplete())
            {
                return false;
            }
        }
        return true;
    }
}
