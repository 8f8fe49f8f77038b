/*
 * Plays the button sound and fades back to the main menu scene.
 */
using UnityEngine;

public class ExtrasMainMenuButton : MonoBehaviour
{
	public string m_mainMenuScene;

	public void OnInputDown()
	{		
		SystemGUI.PlayButtonSound();
		
		SceneLoader.LoadSceneThroughBlack(m_mainMenuScene);
	}
}
