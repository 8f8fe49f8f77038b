using UnityEngine;

/// <summary>
/// Text drawn with the immediate-mode GUI, centred on where its object appears on screen, while
/// Visible.
/// </summary>
[AddComponentMenu("GUI/OnGUI Text")]
public class OnGUIText : MonoBehaviour
{
	[Localizable]
	public string m_text;
	public Vector2 m_size = new Vector2(200f, 40f);

	protected bool m_visible = true;

	public bool Visible
	{
		get { return m_visible; }
		set { m_visible = value; }
	}

	protected void OnGUI()
	{
		if (!m_visible || !Camera.main)
		{
			return;
		}

		Vector3 screen = Camera.main.WorldToScreenPoint(transform.position);
		GUI.Label(new Rect(screen.x - m_size.x / 2f, Screen.height - screen.y - m_size.y / 2f, m_size.x, m_size.y), LocalText.Get(m_text));
	}
}
