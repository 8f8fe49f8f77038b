/*
 * Forwards input on one numbered inventory slot to the inventory display. A press reports the slot
 * only while the game GUI is interactive, and hovering reports it every frame.
 */
using UnityEngine;

[AddComponentMenu("GUI/Inventory/Inventory Slot Button")]
public class InventoryButton : GameGUIItem
{
    public int m_slotNumber;

    public int SlotNumber { get { return m_slotNumber; } }

    public void OnInputDown()
    {
        if (GameGUIManager.Interactive)
        {
            InventoryDisplay.MouseDownOnSlot(m_slotNumber);
        }
    }

    protected override void Update()
    {
        // Check mouse over
        if (HybridInput.LastHovered == gameObject)
        {
            InventoryDisplay.MouseOverSlot(m_slotNumber);
        }
    }
}
