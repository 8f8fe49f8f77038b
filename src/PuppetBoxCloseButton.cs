/*
 * A press toggles the puppet box, which closes it when it is open.
 */
using UnityEngine;

public class PuppetBoxCloseButton : MonoBehaviour 
{
	void OnButtonPressed()
	{
		PuppetBox.Open = !PuppetBox.Open;
	}
	
}
