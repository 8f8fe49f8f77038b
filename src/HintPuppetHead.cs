/*
 * Fades the head sprite to quarter alpha on Disable and back to opaque on Enable, keeping its
 * colour.
 */
using UnityEngine;

public class HintPuppetHead : MonoBehaviour
{
	public void Disable()
	{
		Color clr = renderer.material.color;
		clr.a = 0.25f;
		renderer.material.color = clr;
	}

	public void Enable()
	{
		Color clr = renderer.material.color;
		clr.a = 1;
		renderer.material.color = clr;
	}
}
