/*
 * Bonus chapter button. It starts the chapter scene if the chapter was never started and the end
 * scene if it is complete. Otherwise it resumes in the scene named by the saved location variable.
 */
using UnityEngine;

public class ExtrasBonusChapterButton : MonoBehaviour
{
	public StateBool m_CEHasBeenStarted;
	public StateBool m_CECompleteVar;
	public string m_CEStartSceneName;
	public string m_CEEndSceneName;
	public StateString m_locationStateVar;
	
	private void OnInputDown(Vector2 position)
	{
		SystemGUI.PlayButtonSound();
		
		if (m_CEHasBeenStarted.Value == false)
		{
			SceneLoader.LoadSceneThroughBlack(m_CEStartSceneName);
		}
		else if (m_CECompleteVar.Value == true)
		{
			SceneLoader.LoadSceneThroughBlack(m_CEEndSceneName);
		}
		else
		{
			string sceneName = m_locationStateVar.Value;
			Debug.Log("Scene to start in: " + sceneName);
			SceneLoader.LoadSceneThroughBlack(sceneName);
		}
	}
}
