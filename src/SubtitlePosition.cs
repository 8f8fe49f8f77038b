/// <summary>
/// Where a subtitle line is drawn: Top at the screen's top, Bottom at its foot.
/// </summary>
public enum SubtitlePosition
{
	Bottom,
	Top
}
