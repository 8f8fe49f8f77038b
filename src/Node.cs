using UnityEngine;

/// <summary>
/// A game scene's node: the location the scene stands for, named as the scene. When the scene
/// loads it becomes the current location, saved with the profile: the main menu's Play (which
/// reloads the profile) resumes there and hints start from it.
/// </summary>
[AddComponentMenu("Node/Node")]
public class Node : MonoBehaviour
{
	/// <summary>
	/// The node's complete badge is not checked when the scene starts, only when its states change
	/// (see NodeComplete).
	/// </summary>
	public bool m_titleInitOnly;

	public static void LoadNode(string scene)
	{
		SceneLoader.LoadSceneThroughBlack(scene);
	}

	protected void Awake()
	{
		StateManager.CurrentLocationVar().Value = Application.loadedLevelName;
		if (ProfileManager.CurrentProfile != null)
		{
			ProfileManager.CurrentProfile.Save();
		}
	}
}
