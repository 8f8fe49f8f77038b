using UnityEngine;

/// <summary>
/// A sprite's picture: a rectangle of its sprite material's texture, in texture coordinates
/// (0..1).
/// </summary>
public class SpriteUV : ScriptableObject
{
	public Rect m_rect = new Rect(0f, 0f, 1f, 1f);
}
