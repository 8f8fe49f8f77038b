using UnityEngine;
using System.Collections;

/// <summary>
/// Clear current item action.
/// Clears the currently selected inventory item.
/// </summary>
public class ClearCurrentItemAction : Action 
{
	public override string    ActionName   { get { return "Clear Current Item"; } }

	
	/// <summary>
	/// Also clears the keep-selected flag so the selection is not restored afterwards.
	/// </summary>
	protected override IEnumerator _StartAction()
	{
		InventoryDisplay.CurrentlySelectedItem = null;
		InventoryDisplay.KeepCurrentItemSelected = false;
		yield break;
	}
	
	public override Coroutine Skip()    { return StartAction(); }
}
