/*
 * A GUI module whose active modes come from the serialized m_activeModes array; DrawGUI draws
 * nothing.
 */
using UnityEngine;

public class RatingTeaserButton : SystemGUIModule
{
	[SerializeField]
	protected string[] m_activeModes;
	[SerializeField]
	protected ScriptableRect m_area;

	public override string[] ActiveModes
	{
		get { return m_activeModes; }
	}

	public override void DrawGUI() {
	}
}
