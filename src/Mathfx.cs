using UnityEngine;

/// <summary>
/// Maths helpers beside Mathf.
/// </summary>
public static class Mathfx
{
	/// <summary>
	/// The same angle in degrees in [0, 360).
	/// </summary>
	public static float NormalizeAngle360(float angle)
	{
		return Mathf.Repeat(angle, 360f);
	}

	/// <summary>
	/// t eased in and out (3t^2 - 2t^3), t clamped to 0..1.
	/// </summary>
	public static float SmoothStep01(float t)
	{
		return Mathf.SmoothStep(0f, 1f, t);
	}

	public static Rect Lerp(Rect from, Rect to, float t)
	{
		return new Rect(Mathf.Lerp(from.x, to.x, t), Mathf.Lerp(from.y, to.y, t), Mathf.Lerp(from.width, to.width, t), Mathf.Lerp(from.height, to.height, t));
	}
}
