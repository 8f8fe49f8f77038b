/*
 * Adds a localized Resume Game entry to the referenced menu during Awake; pressing it pops the
 * current GUI state off the stack.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour
{
	[Localizable]
	public const string kResumeKey = "Resume Game";
	
	[SerializeField]
	protected SystemGUIMenuSignup m_menu;
	
	protected void Button()
	{
		if (GUILayout.Button(LocalText.Get(kResumeKey)))
		{
			SystemGUI.PopState();
		}
	}
	
	protected void Awake()
	{
		m_menu.menu.AddButton(this.Button, m_menu.drawOrder);
	}
}
