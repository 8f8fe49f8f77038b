/*
 * Arrow button that turns the journal one page back or forward; Book shows or hides it through
 * Show, which swaps its sprite and its layer.
 */
using UnityEngine;

public class BookPageButton : MonoBehaviour
{
	public bool m_prevPage;
	public SpriteUV m_spriteUV;
	
	protected Sprite m_sprite;
	
	public bool Show
	{
		set
		{
			if (value == true)
			{
				// m_sprite is set in Awake, so Show must not run before Awake.
				m_sprite.SetSpriteUV(m_spriteUV);
				gameObject.layer = Layer.kDefault;
			}
			else
			{
				m_sprite.SetSpriteUV(null);
				gameObject.layer = Layer.kIgnore;
			}
		}
	}
	
	public void Awake()
	{
		m_sprite = GetComponent<Sprite>();
	}
	
	public void OnInputDown(Vector2 position)
	{
		if (m_prevPage)
		{
			Book.PrevPage();
		}
		else
		{
			Book.NextPage();
		}
	}
}
