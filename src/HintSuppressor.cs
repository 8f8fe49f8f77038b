/*
 * Publishes this object as the hint button controller's suppressor while it is alive.
 */
using UnityEngine;

public class HintSuppressor : MonoBehaviour
{
	public void Start()
	{
		HintButtonController.HintSuppressor = this;
	}
	public void OnDestroy()
	{
		HintButtonController.HintSuppressor = null;
	}
}
