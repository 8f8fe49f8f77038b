// Stand-in for the native desktop plug-in that sets the desktop wallpaper, which cannot be had here
// (the desktop is the host's). It sets nothing: it records the chosen file in EngineHost.Requests
// and logs it.
using UnityEngine;

public static class SetWallpapers
{
	public static void Set(string fileName)
	{
		EngineHost.Request("SetWallpapers.Set " + fileName);
	}
}
