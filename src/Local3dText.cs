using UnityEngine;

/// <summary>
/// Shows its tagged text, localized, on its object's text mesh; no tagged text shows nothing.
/// </summary>
[RequireComponent(typeof(TextMesh))]
[AddComponentMenu("GUI/Local 3D Text")]
public class Local3dText : MonoBehaviour
{
	public TaggedText m_text;

	protected void Update()
	{
		GetComponent<TextMesh>().text = m_text != null ? LocalText.Get(m_text.text) : string.Empty;
	}
}
