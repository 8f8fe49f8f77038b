using UnityEngine;

/// <summary>
/// Changes scenes for the menus and the game.
/// </summary>
public static class SceneLoader
{
	public static void LoadSceneThroughBlack(string scene)
	{
		Application.LoadLevel(scene);
	}
}
