using UnityEngine;

/// <summary>
/// This hides the game object while subtitles are going.
/// </summary>

public class HideDuringSubtitles : GameGUIItem
{
	protected override void Update()
	{
		base.Update();
		
		// Only ever hides; nothing here turns the renderer back on once subtitles stop.
		if ( Subtitles.IsPlaying )
		{
			renderer.enabled = false;;
		}
	}
}
