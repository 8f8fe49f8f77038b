using System;

/// <summary>
/// One subtitle: who speaks, what, and from when to when in the clip (seconds).
/// </summary>
[Serializable]
public class SubtitleLine
{
	public string speaker;
	public float startTime;
	public float endTime;
	public string text;
	public SubtitlePosition position;
}
