using UnityEngine;

/// <summary>
/// System helpers beside SystemInfo.
/// </summary>
public static class SystemInfox
{
	/// <summary>
	/// Whether the graphics run on Direct3D, whose pixel centres lie half a pixel off.
	/// </summary>
	public static bool IsD3D
	{
		get { return SystemInfo.graphicsDeviceVersion.StartsWith("Direct3D"); }
	}
}
