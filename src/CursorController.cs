/*
 * Draws a texture cursor in OnGUI while the cursor is visible and DifficultyManager.s_customCursor
 * is on. Otherwise it shows the system cursor. ShowCursor only sets the flag, and the next OnGUI
 * pass restores the cursor.
 */
using UnityEngine;

public class CursorController : MonoBehaviour
{
	private static CursorController s_instance;
	
	public Texture2D m_graphic;
	public Vector2 m_dimensions;
	public Vector2 m_offset;

	private static Rect s_rect;
	
	private static bool s_visible = true;
	public static void HideCursor()
	{
		s_visible = false;
		Screen.showCursor = false;
	}
	public static void ShowCursor()
	{
		s_visible = true;
	}
	
	private void Awake()
	{
    	if (s_instance != null)
    	{
    		Debug.LogWarning("Multiple instances of CursorController singleton.");
    	}
    	else
    	{
    		s_instance = this;
    	}
		
		Screen.showCursor = false;
	}
	
	private void Start()
	{
		s_rect.width = m_dimensions.x;
		s_rect.height = m_dimensions.y;
	}
	
	private void OnGUI()
	{
		if (s_visible == true)
		{
			if (DifficultyManager.s_customCursor == true)
			{
				GUI.depth = 0;
				s_rect.x = Input.mousePosition.x + m_offset.x;
				// GUI y runs from the top and mouse y from the bottom; on a 768-pixel-high screen
				// a mouse y of 100 becomes 668 before the offset.
				s_rect.y = Screen.height - Input.mousePosition.y + m_offset.y;
				GUI.DrawTexture(s_rect, m_graphic);
				Screen.showCursor = false;
			}
			else
			{
				Screen.showCursor = true;
			}
		}
	}
}
