using UnityEngine;

/// <summary>
/// Where the game's files are.
/// </summary>
public static class Paths
{
	/// <summary>
	/// The folder of files shipped beside the game as they are.
	/// </summary>
	public static string StreamingAssetsPath
	{
		get { return Application.streamingAssetsPath; }
	}
}
