using UnityEngine;

/// <summary>
/// The frames of a sprite animation in order, with an offset of the object for each frame.
/// </summary>
public class SpriteSequence : ScriptableObject
{
	public SpriteUV[] sprites = new SpriteUV[0];
	public Vector2[] offsets = new Vector2[0];
}
