using UnityEngine;

public class GlintSuppressor : MonoBehaviour, IStateListener
{
	[SerializeField]
	private StateBool[] m_suppressUntilTrue;
	
	[SerializeField]
	private StateBool[] m_allowUnlessTrue;
	
	private bool m_bInitted;

	private void Start()
	{
		foreach (StateBool state in m_suppressUntilTrue)
		{
			StateManager.Subscribe(state, this);
		}
		foreach (StateBool state in m_allowUnlessTrue)
		{
			StateManager.Subscribe(state, this);
		}
	}
	
	protected void OnDestroy()
	{
		foreach (StateBool state in m_suppressUntilTrue)
		{
			StateManager.Unsubscribe(state, this);
		}
		foreach (StateBool state in m_allowUnlessTrue)
		{
			StateManager.Unsubscribe(state, this);
		}
	}
	/// <summary>
	/// Conditions are applied once, on the first Update, so every scene object has finished Start
	/// before GlintController is asked to suppress or resume.
	/// </summary>
	private void Update()
	{
		// kind of an icky patch... some of our scenes weren't initted correctly on Start - in PS3, would
		// take several frames?  state was being set (false, e.g.) and then being set to true immediately,
		// so at first this object would correctly suppress glints and enable lights.  Then it would
		// enable lights and glint controller would log errors trying to find the lights to suppress them.
		// This fix makes sure a glint suppressor starts checking its conditions after the first frame,
		// when all objects are initted, and all is well.
		if (!m_bInitted)
		{
			if (ShouldAllowGlints())
			{
				GlintController.ResumeGlints();
			}
			else
			{
				GlintController.SuppressGlints();
			}
			m_bInitted = true;
		}
	}
	
	/// <summary>
	/// Any change to a watched state re-evaluates both lists from scratch.
	/// </summary>
	public void OnStateChange()
	{
		if (ShouldAllowGlints())
		{
			GlintController.ResumeGlints();
		}
		else
		{
			GlintController.SuppressGlints();
		}
	}
	/// <summary>
	/// With a non-empty suppress list, the allow list is ignored. With both lists empty, glints
	/// stay suppressed.
	/// </summary>
	private bool ShouldAllowGlints()
	{
		if (m_suppressUntilTrue.Length > 0)
		{
			return AllStatesTrue(m_suppressUntilTrue);
		}
		if (m_allowUnlessTrue.Length > 0)
		{
			return !AllStatesTrue(m_allowUnlessTrue);
		}
		return false;
	}
	/// <summary>
	/// Returns true for an empty array. Callers only pass non-empty ones.
	/// </summary>
	private bool AllStatesTrue(StateBool[] states)
	{
		foreach (StateBool state in states)
		{
			StateVariableChecker checker = new StateVariableChecker(state);
			if (!checker.Check())
			{
				return false;
			}
		}
		return true;
	}
}
