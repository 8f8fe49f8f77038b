using UnityEngine;

/// <summary>
/// The game is laid out on a normal screen of 1024x768; these map it to the real screen.
/// </summary>
public static class Screenx
{
	public const float kNormalWidth = 1024f;
	public const float kNormalHeight = 768f;

	public static Rect NormalScreen
	{
		get { return new Rect(0f, 0f, kNormalWidth, kNormalHeight); }
	}

	/// <summary>
	/// The world area the main camera shows: one world unit to a normal pixel, centred on 0.
	/// </summary>
	public static Rect NormalWorld
	{
		get { return new Rect(-kNormalWidth / 2f, -kNormalHeight / 2f, kNormalWidth, kNormalHeight); }
	}

	public static Vector2 ResolutionRatio
	{
		get { return new Vector2(Screen.width / kNormalWidth, Screen.height / kNormalHeight); }
	}

	/// <summary>
	/// True when the screen is not 4:3, so the normal screen is shown with bars beside it.
	/// </summary>
	public static bool ScreenLetterboxed
	{
		get { return Screen.width * kNormalHeight != Screen.height * kNormalWidth; }
	}

	/// <summary>
	/// The GUI matrix that draws normal-screen coordinates on the real screen, scaled evenly and
	/// centred when letterboxed.
	/// </summary>
	public static Matrix4x4 AdjustedMatrix
	{
		get
		{
			// Not letterboxed, the two ratios are equal and the offset is zero.
			Vector2 ratio = ResolutionRatio;
			float scale = Mathf.Min(ratio.x, ratio.y);
			Vector3 offset = new Vector3((Screen.width - kNormalWidth * scale) / 2f, (Screen.height - kNormalHeight * scale) / 2f, 0f);
			return Matrix4x4.TRS(offset, Quaternion.identity, new Vector3(scale, scale, 1f));
		}
	}
}
