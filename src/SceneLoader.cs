using UnityEngine;

/// <summary>
/// Changes scenes for the menus and the game: the screen fades to black or white, the level
/// loads, and the new scene fades in from that colour (see FullscreenFader).
/// </summary>
public static class SceneLoader
{
	public static void LoadSceneThroughBlack(string scene)
	{
		FullscreenFader.FadeOutAndLoad(scene, Color.black);
	}

	public static void LoadSceneThroughWhite(string scene)
	{
		FullscreenFader.FadeOutAndLoad(scene, Color.white);
	}
}
