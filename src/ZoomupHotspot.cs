using UnityEngine;

/// <summary>
/// A spot in the scene that opens its zoom-up, growing from m_zoomup's origin, when clicked.
/// </summary>
[AddComponentMenu("Zoomup/ZoomupHotspot")]
public class ZoomupHotspot : MonoBehaviour
{
	public Zoomup m_zoomup;

	protected void OnInputUp(Vector2 inputPosition)
	{
		m_zoomup.Open();
	}
}
