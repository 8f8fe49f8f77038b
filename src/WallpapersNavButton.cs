/*
 * A wallpaper arrow that plays the button sound on press, then steps the wallpapers one page back
 * or forward according to its NavType.
 */
using UnityEngine;

public class WallpapersNavButton : MonoBehaviour
{
	public enum NavType
	{
		Back,
		Next
	}
	public NavType m_navType;
	
	void OnInputDown(Vector2 position)
	{
		SystemGUI.PlayButtonSound();
		if(m_navType == NavType.Back)
		{
			Wallpapers.PreviousPage();
		}
		else if(m_navType == NavType.Next)
		{
			Wallpapers.NextPage();
		}
	}
}
