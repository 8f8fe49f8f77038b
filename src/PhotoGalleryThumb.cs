/*
 * Releasing input over this thumbnail plays the button sound and shows the concept art at its
 * index.
 */
using UnityEngine;

public class PhotoGalleryThumb : MonoBehaviour
{
	public int m_photoIndex;
	protected void OnInputUp()
	{
		SystemGUI.PlayButtonSound();
		PhotoGallery.ShowPhoto(m_photoIndex);
	}
}
