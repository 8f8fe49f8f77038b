/*
 * Finishes the item presentation when released.
 */
using UnityEngine;

public class CloseItemPresentation : MonoBehaviour
{
	protected void OnInputUp(Vector2 inputPosition)
	{
		ItemPresentation.CollectItem();
	}
}
