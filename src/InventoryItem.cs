using UnityEngine;

/// <summary>
/// An item the player can own and use (an asset). Its contents come with the inventory.
/// </summary>
public class InventoryItem : ScriptableObject
{
}
