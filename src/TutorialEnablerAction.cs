using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial enabler action.
/// For actions that disable or enable the tutorials.
/// </summary>
public class TutorialEnablerAction : Action
{
    public bool m_enable = false;

	
	public override string ActionName   { get { return "Tutorial Enabler"; } }
	
	protected override IEnumerator _StartAction()
	{
		// Saved right away so the choice persists.
		DifficultyManager.s_tutorialsEnabled = m_enable;
		// Throws if no profile is loaded.
		ProfileManager.CurrentProfile.Save ();
		yield return null;
	}
}
