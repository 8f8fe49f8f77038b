/*
 * Adds one localized button to a configured menu. Clicking it pushes m_statePushed, or pops the
 * current state when that field is empty.
 */
using UnityEngine;

public class StateChangeButton : MonoBehaviour
{
	[SerializeField]
	protected TaggedText m_buttonLabel;

	[SerializeField]
	protected SystemGUIMenuSignup m_menu;


	[SerializeField]
	protected string m_statePushed = string.Empty;


	protected void Button()
	{
		if(GUILayout.Button(LocalText.Get(m_buttonLabel.text)))
		{
			// An empty state name means the button acts as "back".
			if(m_statePushed != string.Empty)
			{
				SystemGUI.PushState(m_statePushed);
			}
			else
			{
				SystemGUI.PopState();
			}
		}
	}

	protected virtual void Awake()
	{
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
