using UnityEngine;

/// <summary>
/// A button in the world: a click on it sends OnButtonPressed to its object while the game GUI
/// takes input, and it lets input through while the GUI does not.
/// </summary>
[AddComponentMenu("GUI/Button 3D")]
public class Button3D : MonoBehaviour
{
	protected virtual void Update()
	{
		Layer.SetLayerRecursive(gameObject, GameGUIManager.Interactive ? Layer.GetDefault(gameObject) : Layer.GetIgnore(gameObject));
	}

	protected void OnInputUp()
	{
		if (GameGUIManager.Interactive)
		{
			SendMessage("OnButtonPressed");
		}
	}
}
