using System.Collections;
using UnityEngine;

/// <summary>
/// The base of every puzzle. An active puzzle on a layer that takes input (in its scene, or in its
/// open zoom-up) is the hint user and the help button's puzzle: the hint button becomes its skip
/// button, charging over the difficulty's minigame time (none means no skipping) and skipping the
/// puzzle when pressed. Completing plays the completion queue.
/// </summary>
public abstract class Puzzle : MonoBehaviour, IDifficultyListener, IHintUser
{
	public TaggedText m_helpPopup;
	[SerializeField] protected ActionQueue m_actionQueueOnCompleted;
	protected float m_skipTime;

	private bool m_active;
	private float m_hintFillFactor;

	#region Properties

	/// <summary>
	/// The puzzle the player is in, or null.
	/// </summary>
	public static Puzzle ActivePuzzle
	{
		get { return HintStatus.RegisteredHintUser as Puzzle; }
	}

	/// <summary>
	/// How far skipping has charged, 0..1.
	/// </summary>
	public float HintFillFactor
	{
		get { return m_hintFillFactor; }
		set { m_hintFillFactor = value; }
	}

	public bool Active
	{
		get { return m_active; }
		set
		{
			m_active = value;
			if (value && Layer.IsInputLayer(gameObject))
			{
				HintStatus.RegisteredHintUser = this;
				PuzzleHelp.RegisteredPuzzle = this;
			}
			else if (!value)
			{
				Unregister();
			}
		}
	}

	/// <summary>
	/// Whether the puzzle may be played now; by default while it is active, so it is taken up
	/// again when its zoom-up opens until it is completed.
	/// </summary>
	public virtual bool CanBeActive
	{
		get { return m_active; }
	}

	public virtual bool HelpAvailable
	{
		get { return false; }
	}

	#endregion

	public virtual void OnHelpRequest()
	{
	}

	/// <summary>
	/// Solves the puzzle at once: it completes.
	/// </summary>
	public virtual void Skip()
	{
		StartCoroutine(OnCompleted());
	}

	public virtual void DifficultyChanged()
	{
		m_skipTime = DifficultyManager.s_minigameTime;
	}

	public HintMode GetHintMode()
	{
		return m_hintFillFactor >= 1f ? HintMode.SKIP : HintMode.CANTSKIP;
	}

	/// <summary>
	/// The hint button pressed with skipping charged.
	/// </summary>
	public HintUsageMode OnHintRequest()
	{
		Skip();
		return HintUsageMode.CONSUME;
	}

	protected virtual IEnumerator OnCompleted()
	{
		Active = false;
		if (m_actionQueueOnCompleted)
		{
			if (m_actionQueueOnCompleted.RequiresCritical)
			{
				m_actionQueueOnCompleted.MakeCritical();
			}

			yield return m_actionQueueOnCompleted.StartActionQueue();
		}
	}

	#region Unity

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
		m_skipTime = DifficultyManager.s_minigameTime;
		DifficultyManager.RegisterListener(this);
	}

	protected virtual void Update()
	{
		if (ActivePuzzle == this && m_skipTime > 0f)
		{
			m_hintFillFactor = Mathf.Min(1f, m_hintFillFactor + Time.deltaTime / m_skipTime);
		}
	}

	protected virtual void OnDestroy()
	{
		DifficultyManager.RemoveListener(this);
		Unregister();
	}

	protected virtual void OnZoomupFinishedOpening()
	{
		if (CanBeActive)
		{
			Active = true;
		}
	}

	/// <summary>
	/// A closed zoom-up's puzzle stays active but is no longer the one the player is in.
	/// </summary>
	protected void OnZoomupStartedClosing()
	{
		Unregister();
	}

	#endregion

	private void Unregister()
	{
		if (ActivePuzzle == this)
		{
			HintStatus.RegisteredHintUser = null;
		}

		if (PuzzleHelp.RegisteredPuzzle == this)
		{
			PuzzleHelp.RegisteredPuzzle = null;
		}
	}
}
