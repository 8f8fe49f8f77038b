using UnityEngine;

/// <summary>
/// A voice clip with the subtitle lines shown while it plays.
/// </summary>
public class SubtitledAudio : ScriptableObject
{
	public AudioClip clip;
	public SubtitleLine[] lines;
}
