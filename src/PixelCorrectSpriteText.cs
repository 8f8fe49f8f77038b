using UnityEngine;

/// <summary>
/// Sprite text kept on whole screen pixels, so its glyphs stay sharp wherever it is moved.
/// </summary>
[AddComponentMenu("Sprites/Pixel Correct Sprite Text")]
public class PixelCorrectSpriteText : SpriteText
{
	protected void LateUpdate()
	{
		Sprite.SnapToPixels(transform);
	}
}
