/// <summary>
/// A marble's colour, an index into the marble puzzle's colour sprites; White is the face-down
/// side.
/// </summary>
public enum MarbleColor
{
	White,
	Red,
	Blue,
	Green,
	Yellow
}
