/*
 * Adds a localized button that pops the current state and loads the title scene through black.
 */
using UnityEngine;

public class ToTitleButton : MonoBehaviour
{
	[Localizable]
	public const string kExitToTitleKey = "Exit to Title";

	[SerializeField]
	protected SystemGUIMenuSignup m_menu;


	protected void Button()
	{
		if(GUILayout.Button(LocalText.Get(kExitToTitleKey)))
		{
			// The state is popped before the exit callback and the scene load.
			SystemGUI.PopState();

            SystemGUI.OnExitToTitle();
			SceneLoader.LoadSceneThroughBlack(SystemGUI.GetTitleSceneName());
		}
	}

	protected void Awake()
	{
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
