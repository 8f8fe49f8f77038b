using UnityEngine;

/// <summary>
/// Attach this to a mesh with a text component and it will use that.
/// </summary>
[AddComponentMenu("")]
public class JournalText : MonoBehaviour
{
	public string m_textKey;
	public SpriteText m_textDisplay;
	
	protected void Start()
	{
		// Escape sequences are interpreted on the key before lookup, not on the looked-up text.
		m_textDisplay.Text = LocalText.Get( m_textKey.InterpretEscapeStrings() );
	}
}
