/// <summary>
/// A lighthouse shape, an index into the puzzle's shape sprites; None (zero) stands for unset.
/// </summary>
public enum LighthousePuzzleShapeType
{
	None,
	Circle,
	Square,
	Triangle,
	Star
}
