using UnityEngine;

/// <summary>
/// Marks a hidden-object scene: a scene whose objects are to be found holds one.
/// </summary>
[AddComponentMenu("Game Building/Hidden Object Scene")]
public class HiddenObjectScene : MonoBehaviour
{
	private static HiddenObjectScene s_instance;

	public static bool InHiddenObjectScene()
	{
		return s_instance;
	}

	protected void Awake()
	{
		s_instance = this;
	}
}
