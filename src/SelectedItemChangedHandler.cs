/// <summary>
/// Told the item now selected in the inventory bar, or null.
/// </summary>
public delegate void SelectedItemChangedHandler(InventoryItem newItem);
