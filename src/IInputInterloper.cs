using UnityEngine;

/// <summary>
/// Sees world input before the object under it does: returning true swallows the input, so no
/// message is sent. hitObject is the object under the input, or null.
/// </summary>
public interface IInputInterloper
{
	bool InputDown(Vector2 inputPosition, GameObject hitObject);
	bool InputDrag(Vector2 inputPosition, GameObject hitObject);
	bool InputUp(Vector2 inputPosition, GameObject hitObject);
}
