/*
 * Adds a localized Exit entry to the referenced menu during Awake; pressing it calls
 * Application.Quit to close the application.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
	[Localizable]
	public const string kExitKey = "Exit";
	
	[SerializeField]
	protected SystemGUIMenuSignup m_menu;
	
	protected void Button()
	{
		if (GUILayout.Button(LocalText.Get(kExitKey)))
		{
			Application.Quit();
		}
	}
	
	protected void Awake() {
		m_menu.menu.AddButton(this.Button, m_menu.drawOrder);
	}
}
