using UnityEngine;

/// <summary>
/// The game's layers. Scene objects take input on Default (0) and ignore it on Ignore Raycast (2);
/// inside an open zoom-up the pair is 8 and 9, inside a closed one 10 and 11 (see Zoomup), where
/// nothing takes input.
/// </summary>
public static class Layer
{
	public const int kDefault = 0;
	public const int kIgnore = 2;
	public const int kZoomup = 8;
	public const int kZoomupIgnore = 9;
	public const int kZoomupClosed = 10;
	public const int kZoomupClosedIgnore = 11;

	/// <summary>
	/// The layers that take input.
	/// </summary>
	public const int kInputMask = (1 << kDefault) | (1 << kZoomup);

	public static void SetLayerRecursive(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayerRecursive(child.gameObject, layer);
		}
	}

	/// <summary>
	/// The layer on which the object lets input through, where it is now.
	/// </summary>
	public static int GetIgnore(GameObject go)
	{
		int layer = GetDefault(go);
		return layer == kDefault ? kIgnore : layer + 1;
	}

	/// <summary>
	/// The layer on which the object takes input, where it is now.
	/// </summary>
	public static int GetDefault(GameObject go)
	{
		if (go.layer == kZoomup || go.layer == kZoomupIgnore)
		{
			return kZoomup;
		}

		return go.layer == kZoomupClosed || go.layer == kZoomupClosedIgnore ? kZoomupClosed : kDefault;
	}

	public static bool IsInputLayer(GameObject go)
	{
		return ((1 << go.layer) & kInputMask) != 0;
	}
}
