using UnityEngine;

/// <summary>
/// The material whose texture holds a set of sprites' pictures.
/// </summary>
public class SpriteMaterial : ScriptableObject
{
	public Material m_material;
}
