/*
 * Switches the extras view from the gallery to wallpapers.
 */
using UnityEngine;

public class ExtrasWallpaperButton : MonoBehaviour
{
	private void OnInputDown(Vector2 position)
	{
		SystemGUI.PlayButtonSound();
		
		PhotoGallery.TurnOffGallery();
		Wallpapers.TurnOnWallpapers();
	}
}
