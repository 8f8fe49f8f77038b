/*
 * Releasing input over this button plays the button sound, logs the file name and sets that
 * wallpaper file.
 */
using UnityEngine;

public class WallpapersButton : MonoBehaviour
{
	public string m_fileName;
	
	protected void OnInputUp()
	{
		SystemGUI.PlayButtonSound();
		Debug.Log("Setting wallpaper: " + m_fileName);
		SetWallpapers.Set(m_fileName);
	}
}
