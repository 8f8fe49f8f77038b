using UnityEngine;

/// <summary>
/// A message for PopupMessageDisplay; key is looked up with LocalText.
/// </summary>
public class PopupMessage : ScriptableObject
{
	public string key;
}
