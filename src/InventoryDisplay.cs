/// <summary>
/// The inventory bar. So far only the item the player has selected to use.
/// </summary>
public static class InventoryDisplay
{
	private static InventoryItem s_currentlySelectedItem;

	public static InventoryItem CurrentlySelectedItem
	{
		get { return s_currentlySelectedItem; }
		set { s_currentlySelectedItem = value; }
	}
}
