using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial skipper action.
/// For actions that skip a tutorial AQ if tutorials are disabled
/// </summary>
public class TutorialSkipperAction : Action
{
    public ActionQueue m_skipTutorialAQ = null;
	
	public override string ActionName   { get { return "Tutorial Skip"; } }
	
	protected override IEnumerator _StartAction()
	{
		// The queue runs only when tutorials are disabled and a queue is set; otherwise this
		// action does nothing.
		if (!DifficultyManager.s_tutorialsEnabled && (m_skipTutorialAQ != null))
		{
			// Criticality is recomputed before it is read.
			m_skipTutorialAQ.CheckRequiresCritical();
			if( m_skipTutorialAQ.RequiresCritical )
			{
				m_skipTutorialAQ.MakeCritical();
			}
			yield return m_skipTutorialAQ.StartActionQueue();
		}
		yield return null;
	}
}
