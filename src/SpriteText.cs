using UnityEngine;

/// <summary>
/// Text drawn in a sprite font on its object's renderer (the font's art is missing: the text is
/// kept).
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Sprites/Sprite Text")]
public class SpriteText : MonoBehaviour
{
	[SerializeField]
	protected string m_text = string.Empty;

	public string Text
	{
		get { return m_text; }
		set { m_text = value; }
	}
}
