/*
 * Switches the extras view from wallpapers to the concept art gallery.
 */
using UnityEngine;

public class ExtrasConceptArtButton : MonoBehaviour
{
	private void OnInputDown(Vector2 position)
	{
		SystemGUI.PlayButtonSound();
		
		PhotoGallery.TurnOnGallery();
		Wallpapers.TurnOffWallpapers();
	}
}
