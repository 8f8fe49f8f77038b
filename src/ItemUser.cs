using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A world object the selected inventory item can be used on; it names the items it wants.
/// </summary>
public abstract class ItemUser : MonoBehaviour
{
	public abstract List<InventoryItem> DesiredItems();

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
	}
}
