/// <summary>
/// How the scene's objects change their look.
/// </summary>
public static class Appearance
{
	private const float kCrossfadeTime = 0.5f;

	/// <summary>
	/// Seconds over which an object fades from one picture to the next.
	/// </summary>
	public static float CrossfadeTime
	{
		get { return kCrossfadeTime; }
	}
}
