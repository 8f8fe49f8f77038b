/*
 * Runs a pair-matching puzzle over a set of marbles whose matched flags persist in a
 * StateBoolArray, one flag per marble index. The first click reveals a marble and puts the
 * highlight sprite on it. The second click reveals another marble, and a coroutine either marks
 * both as matched or waits 0.8 seconds. It then clears the selection and resyncs every marble from
 * the flags. When all flags are set, completion follows after half a second.
 */
using UnityEngine;
using System.Collections;

public class MarbleMatchPuzzle : Puzzle, IStateListener
{
    public StateBool m_puzzleEnableState;
    public StateBool m_puzzleCompleteState;

    public Sprite[] m_marbleColors;
    public Sprite m_selectedSprite;
    public MarbleMatchMarble[] m_marbles;
    /// <summary>
    /// Indexed in step with m_marbles; true means the marble is matched.
    /// </summary>
    public StateBoolArray m_marbleStates;

    MarbleMatchMarble m_selectedMarble;

    private bool IsEnabled()
    {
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

    // Use this for initialization
    override protected void Start()
    {
        if (m_puzzleEnableState)
        {
            StateManager.Subscribe(m_puzzleEnableState, this);
        }

        // An empty saved array means there is no progress yet, so one false flag is allocated per
        // marble.
        if (m_marbleStates.Value.Length == 0)
        {
            m_marbleStates.Value = new bool[m_marbles.Length];
        }

        SyncMarblesToStates();

        m_selectedMarble = null;
        // Parks the highlight far off-screen to hide it.
        m_selectedSprite.transform.position = new Vector3(5000.0f, 5000.0f, 0.0f);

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

    void SyncMarblesToStates()
    {
        for (int i = 0; i < m_marbles.Length; i ++)
        {
            m_marbles[i].SetState(m_marbleStates.Value[i]);
        }
    }

    public void OnStateChange()
    {
        // Marbles become clickable only here, or when the zoom-up opens while the puzzle is
        // Active.
        if (CanBeActive)
        {
            Active = true;

            foreach (MarbleMatchMarble marble in m_marbles)
            {
                marble.Enable();
            }

            SyncMarblesToStates();
        }
    }

    protected override void OnZoomupFinishedOpening()
    {
        base.OnZoomupFinishedOpening();

        if (Active)
        {
            foreach (MarbleMatchMarble marble in m_marbles)
            {
                marble.Enable();
            }
        }
    }

    public void MarbleClicked(MarbleMatchMarble marble)
    {
        // Clicking the selected marble again does nothing, so a pair always needs two different
        // marbles.
        if (marble == m_selectedMarble)
        {
            return;
        }

        int index = GetIndexForMarble(marble);

        // Matched marbles stay revealed and ignore clicks.
        if (m_marbleStates.Value[index])
        {
            return;
        }

        if (m_selectedMarble == null)
        {
            m_selectedMarble = marble;
            marble.SetState(true);
            // The highlight sits at the marble's position, offset by -10 in z.
            m_selectedSprite.transform.position = marble.transform.position + new Vector3( 0.0f, 0.0f, -10.0f );
        }
        else
        {
            StartCoroutine(_ShowResultOfSelection(marble));
        }
    }

    IEnumerator _ShowResultOfSelection(MarbleMatchMarble marble)
    {
        // The lockout is held until after the completion delay, so skipping waits for the result
        // display.
        SkippableLockout.Add();
        marble.SetState(true);


        // Matching compares victory colours, so any two marbles that share a colour pair up.
        if (m_selectedMarble.GetColor() == marble.GetColor())
        {
            int myIndex = GetIndexForMarble(marble);
            int otherIndex = GetIndexForMarble(m_selectedMarble);

            m_marbleStates.Value[myIndex] = true;
            m_marbleStates.Value[otherIndex] = true;
        }
        else
        {
            // An unmatched pair stays visible for 0.8 seconds before SyncMarblesToStates turns
            // both back to white.
            yield return new WaitForSeconds(0.8f);
        }

        m_selectedMarble = null;
        m_selectedSprite.transform.position = new Vector3(5000.0f, 5000.0f, 0.0f);
        SyncMarblesToStates();

         
        // Once all flags are set, the coroutine waits 0.5 s and then starts the inherited
        // completion coroutine.
        if (IsComplete())
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(OnCompleted());
        }
        SkippableLockout.Subtract();
    }

    public SpriteUV GetSpriteUVForMarble(MarbleColor color)
    {
        // m_marbleColors is indexed by the MarbleColor value, so its order must follow that enum.
        return m_marbleColors[(int)color].GetSpriteUV();
    }
    
    int GetIndexForMarble(MarbleMatchMarble marble)
    {
        for (int i = 0; i < m_marbles.Length; i ++)
        {
            if (m_marbles[i] == marble)
            {
                return i;
            }
        }

        // A marble that is not in m_marbles maps to index 0.
        return 0;
    }

    bool IsComplete()
    {
        for (int i = 0; i < m_marbleStates.Value.Length; i ++)
        {
            if (!m_marbleStates.Value[i])
            {
                return false;
            }
        }

        return true;
    }
}
