using UnityEngine;

/// <summary>
/// A rectangle kept as an asset, in normal screen coordinates, usable wherever a Rect is.
/// </summary>
public class ScriptableRect : ScriptableObject
{
	public float x;
	public float y;
	public float width;
	public float height;

	public static implicit operator Rect(ScriptableRect r)
	{
		return new Rect(r.x, r.y, r.width, r.height);
	}
}
