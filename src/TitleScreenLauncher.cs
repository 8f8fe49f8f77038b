/*
 * Waits the configured delay, then opens the main menu and hides the game GUI.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("GUI/Title Screen")]
public class TitleScreenLauncher : MonoBehaviour
{
	[SerializeField]
	private float m_delayBeforeMenuAppears;

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(m_delayBeforeMenuAppears);
		
		
		SystemGUI.StartMainMenu();
		
		GameGUIManager.Visible = false;
	}
}
