/// <summary>
/// Whether an animation step waits a random time first, and, for a looping clip, repeats after
/// random pauses.
/// </summary>
public enum RandomAnimType
{
	None,
	Recurring
}
