/*
 * A gallery arrow that plays the button sound on press, then steps the gallery one page back or
 * forward according to its NavType.
 */
using UnityEngine;

public class PhotoGalleryNavButton : MonoBehaviour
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
			PhotoGallery.PreviousPage();
		}
		else if(m_navType == NavType.Next)
		{
			PhotoGallery.NextPage();
		}
	}
}
