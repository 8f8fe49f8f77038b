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
		angle %= 360f;
		return angle < 0f ? angle + 360f : angle;
	}

	/// <summary>
	/// t eased in and out (3t^2 - 2t^3), t clamped to 0..1.
	/// </summary>
	public static float SmoothStep01(float t)
	{
		t = Mathf.Clamp01(t);
		return t * t * (3f - 2f * t);
	}

	public static Rect Lerp(Rect from, Rect to, float t)
	{
		return new Rect(Mathf.Lerp(from.x, to.x, t), Mathf.Lerp(from.y, to.y, t), Mathf.Lerp(from.width, to.width, t), Mathf.Lerp(from.height, to.height, t));
	}
}
