/*
 * Input interloper that absorbs every release except on objects whose names are in m_focusNames. A
 * coroutine takes the interloper slot back whenever no inventory item is selected. On destroy it
 * clears the slot only if it still holds it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FocusClick : MonoBehaviour, IInputInterloper
{
	public List<string> m_focusNames;
	
	protected void Start()
	{
		HybridInput.RegisterInterloper(this);
		StartCoroutine(_RetainFocus());
	}
	
	protected void OnDestroy()
	{
		if (HybridInput.CurrentInterloper != null && HybridInput.CurrentInterloper == this)
		{
			HybridInput.RegisterInterloper(null);
		}
	}
	
	private IEnumerator _RetainFocus()
	{
		while (true)
		{
			// Waits while an inventory item is selected, then reclaims the slot if another
			// interloper took it.
			while (InventoryDisplay.CurrentlySelectedItem != null)
			{
				yield return 1;
			}
			if (HybridInput.CurrentInterloper != this)
			{
				HybridInput.RegisterInterloper(this);
			}
			yield return null;
		}
	}
	
	public bool InputUp(Vector2 inputPosition, GameObject hitObject)
	{
		if (hitObject != null && m_focusNames.Contains(hitObject.name))
		{
			Debug.Log("FC Hit: " + hitObject.name);
			// Returning false lets input on a listed object through; true absorbs it.
			return false;
		}
		else
		{
			Debug.Log("FC Absorb Input");
			return true;
		}
	}
	public bool InputDown(Vector2 inputPosition, GameObject hitObject) { return false; }
	public bool InputDrag(Vector2 inputPosition, GameObject hitObject) { return false; }
}
