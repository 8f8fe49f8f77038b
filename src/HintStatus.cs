using UnityEngine;

/// <summary>
/// Keeps track of what hints you've gotten and whether or not one is ready to press.
/// </summary>
[AddComponentMenu( "" )]
public class HintStatus : MonoBehaviour, IProfileDependent, IDifficultyListener
{
    /// <summary>
    /// Fill time for the current difficulty, restored after a shortened free refill completes.
    /// </summary>
    private float m_defaultSecondsToFill;

	public float m_secondsToFill = 1f;
	public float m_freeSecondsToFill = 5f;

	public AudioClip m_hintPressedSFX;

	private static HintStatus s_instance;

	static public event ChallengeGraphHintEventHandler OnChallengeGraphHint;	//returned a hint from the challenge graph

    static public event HintEventHandler OnHint;

	public delegate void HintEventHandler();

	public delegate void ChallengeGraphHintEventHandler(ChallengeNode hintNode);

    /// <summary>
    /// When a hint is requested, HintStatus needs to know where to source the hint from.
    /// </summary>
    static public IHintUser RegisteredHintUser
    {
        get; set;
    }

	static private float s_hintPower;
	// If hintPower is 1, then a hint is available.
	static public float Fullness
	{
		get
		{
            // While a puzzle is active its own fill factor is read and written in place of the
            // shared meter, and that value is not clamped here.
            if ( Puzzle.ActivePuzzle )
            {
		        return Puzzle.ActivePuzzle.HintFillFactor;
            }
            else
            {
			    return s_hintPower;
            }
		}
		set
		{
            if ( Puzzle.ActivePuzzle )
            {
                Puzzle.ActivePuzzle.HintFillFactor = value;
            }
            else
            {
                s_hintPower = Mathf.Clamp01(value);
            }
		}
	}


	static public HintMode DetectCurrentMode()
	{
		// Casting to MonoBehaviour uses Unity's null test, so a destroyed user counts as
		// unregistered.
		if((MonoBehaviour)RegisteredHintUser)
		{
            return RegisteredHintUser.GetHintMode();
		}
		
		return HintMode.HINT;
	}

	static public void ResetStatus()
	{
	}

	/// <summary>
	/// If there's a hint available, then this function will give it.
	/// </summary>
	static public bool PressedHintButton()
	{
        // Every path needs a full meter, even the ones that go to the challenge graph.
        if ( Fullness < 1.0f ) { return false; }
		
		if((MonoBehaviour)RegisteredHintUser)
		{
			// Exact equality works because the shared meter is clamped to 1; a puzzle fill factor
			// above 1 returns false here.
			if( Fullness == 1.0f)
			{
                HintUsageMode usageMode = RegisteredHintUser.OnHintRequest();

			    if ( usageMode == HintUsageMode.CONSUME )
			    {
                    if ( OnHint != null )
                    {
                        OnHint();
                    }
		            Empty();

                    if(s_instance.m_hintPressedSFX)
                    {
                        AudioManager.PlaySFX(s_instance.m_hintPressedSFX);
                    }
			    }
			    else if ( usageMode == HintUsageMode.FALLTHROUGH )
			    {
                    // FALLTHROUGH lets the hint user pass the request to the challenge graph,
                    // which empties the meter on its own.
                    GiveChallengeGraphHint();
			    }
			}
			else
			{
				return false;
			}
		}
		else
		{
			GiveChallengeGraphHint();
		}

		// Returns true for any usage mode, including results that neither consume nor fall
		// through.
		return true;
	}

	/// <summary>
	/// When we're in a context that accepts hints but doesn't have its own
	/// hinting system, we use this.
	/// </summary>
	
	static public void GiveChallengeGraphHint()
	{
		// Selects the next node before its cost is read; reversing the order reads the cost of the
		// previous node.
		HintFinder.InitNextChallengeNode();
		GiveChallengeGraphHint(HintFinder.CurrentIsFree);
		
		if(s_instance.m_hintPressedSFX)
		{
			AudioManager.PlaySFX(s_instance.m_hintPressedSFX);
		}
	}
	
	
	static public void GiveChallengeGraphHint(bool free)
	{
		Debug.Log("Issuing DAG hint");
		
		// Give hint!
		ChallengeNode challengeNode = HintFinder.CurrentChallenge;
		
		if(challengeNode == null)
		{
			Debug.LogError("Asked for challenge node but got null.");
			return;
		}
		
		// A free hint also shortens the next refill to m_freeSecondsToFill; a paid one keeps the
		// current rate.
		if(!free)
		{
			Empty();
		}
		else
		{
			FreeEmpty();
		}
		
		HintHandler.ShowHint();
		
		if(OnChallengeGraphHint != null)
		{
			OnChallengeGraphHint(challengeNode);
		}
	}

	/// <summary>
	/// Consumes a full jar to display a hint.
	/// </summary>
	static private void Empty()
	{
		s_hintPower = 0.0f;
	}
	
	static private void FreeEmpty()
	{
		s_hintPower = 0.0f;
		
		// Reads s_instance, so it throws if no HintStatus has awoken.
		s_instance.m_secondsToFill = s_instance.m_freeSecondsToFill;
	}

	private void Awake()
	{
		if(s_instance != null)
		{
			Debug.LogWarning("Multiple instances of HintStatus");
		}
		else
		{
			s_instance = this;
		}

		// Every new instance empties the shared meter, including a duplicate that is not kept as
		// s_instance.
		s_hintPower = 0.0f;

		m_secondsToFill = DifficultyManager.s_hintRecharge;

        DifficultyManager.RegisterListener( this );

        m_defaultSecondsToFill = m_secondsToFill;

        SystemGUI.OnExitToTitleCleanup += ResetStatus;
        ProfileManager.RegisterDependent(this);
	}

    public void ProfileReset()
    {

    }

	/// <summary>
	/// This handles the meter filling up over time.
	/// </summary>
	private void Update()
	{
		// Example: with 20 seconds to fill, each 0.1 s frame adds 0.005 until the clamp stops it
		// at 1.
		s_hintPower += Time.deltaTime / m_secondsToFill;
		s_hintPower = Mathf.Clamp01(s_hintPower);

		// The shortened free rate ends once the meter fills, going back to the difficulty rate.
		if (s_hintPower == 1.0f && m_secondsToFill != m_defaultSecondsToFill)
		{
			m_secondsToFill = m_defaultSecondsToFill;
		}
	}

    public void DifficultyChanged()
    {
        m_secondsToFill = DifficultyManager.s_hintRecharge;
        m_defaultSecondsToFill = m_secondsToFill;
    }

    protected virtual void OnDestroy()
    {
        DifficultyManager.RemoveListener( this );
        SystemGUI.OnExitToTitleCleanup -= ResetStatus;
        ProfileManager.RemoveDependent(this);
    }
}
