using UnityEngine;

/// <summary>
/// Random helpers beside Random.
/// </summary>
public static class Randomx
{
	/// <summary>
	/// A random index into an array of that length.
	/// </summary>
	public static int Index(int length)
	{
		return Random.Range(0, length);
	}
}
