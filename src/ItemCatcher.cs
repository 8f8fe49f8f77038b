using UnityEngine;
using System.Collections.Generic;

/*!
	\brief	Provides hooks for understanding when a caught item has been used or not

*/
public interface ICaughtItemUser
{
	List<InventoryItem> DesiredItems();
	bool				ItemUsed(InventoryItem item);
}

/*!
	\brief	Item catchers are used for situations where the player is asked
			to do something with an item

	Catchers listen for when the selected item changes, and become clickable
	while an item is selected.

	Clicking on an item catcher means that the selected item is being used on
	that catcher; the catcher's User decides whether the item was used.
*/
[AddComponentMenu("Input/Item Catcher")]
public class ItemCatcher : ItemUser
{
	public ICaughtItemUser User
	{
		get;
		set;
	}
	
	/*!
		\brief	Called if the game is waiting on this input
	*/
	public void OnInputUp()
	{
		InventoryItem	item = InventoryDisplay.CurrentlySelectedItem;
		// Throws if no User was assigned.
		if (User.ItemUsed(item))
		{
			InventoryDisplay.UsedSelectedItem = true;
		}
	}
	
	public override List<InventoryItem> DesiredItems()
	{
		return User.DesiredItems();
	}
	
	/// <summary>
	/// Starts on the ignore layer, so the catcher is not clickable until an item is selected.
	/// </summary>
	protected override void Start ()
	{
		base.Start();
		
		InventoryDisplay.SelectedItemChanged += OnSelectedItemChanged;
		
		Layer.SetLayerRecursive(gameObject, Layer.GetIgnore(gameObject));
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		InventoryDisplay.SelectedItemChanged -= OnSelectedItemChanged;
	}
	
	/*!
		\brief	Called when the currently selected item changed
		
		The catcher only takes input while an item is selected.
	*/
	protected void OnSelectedItemChanged(InventoryItem newItem)
	{
		if (newItem == null)
		{
			Layer.SetLayerRecursive(gameObject, Layer.GetIgnore(gameObject));
		}
		else
		{
			Layer.SetLayerRecursive(gameObject, Layer.GetDefault(gameObject));
		}
	}
}
