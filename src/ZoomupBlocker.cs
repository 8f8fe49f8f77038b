using UnityEngine;

[AddComponentMenu("Zoomup/ZoomupBlocker")]
public class ZoomupBlocker : MonoBehaviour
{
	/// <summary>
	/// Closes only when a box is fully open and not already animating.
	/// </summary>
	protected void OnInputUp( Vector2 inputPosition )
	{
		if( Zoomup.Current != null && !Zoomup.Current.Transitioning )
		{
			// We either went up inside the box, which we caught and close, or we went up
			// somewhere we're not supposed to be, which was caught by us and rethrown.
			// Either way, we need to close.
			Zoomup.Current.Close();
		}
	}
}
