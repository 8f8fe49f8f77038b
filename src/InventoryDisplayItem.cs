using UnityEngine;

/// <summary>
/// A slot's picture in the inventory bar: the icon of the item the slot holds, none when empty.
/// </summary>
[RequireComponent(typeof(Sprite))]
[AddComponentMenu("GUI/Inventory/Inventory Display Item")]
public class InventoryDisplayItem : MonoBehaviour
{
	protected InventoryItem m_item;

	public InventoryItem Item
	{
		get { return m_item; }
		set
		{
			if (m_item != value)
			{
				m_item = value;
				GetComponent<Sprite>().SetSpriteUV(value != null ? value.m_icon : null);
			}
		}
	}
}
