/*
 * Releasing input over this object closes the gallery's displayed photo.
 */
using UnityEngine;

public class PhotoGalleryBlocker : MonoBehaviour 
{
	protected void OnInputUp()
	{
		PhotoGallery.HidePhoto();
	}
}
