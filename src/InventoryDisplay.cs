using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory bar. Its slots show, in the order of m_items, the items owned and not yet used;
/// a press on a slot picks its item up, and the selected item follows the input. Released over its
/// own slot the item stays selected until it is used, put back on its slot or cleared; dragged
/// away and released it goes back. A picked-up item flies into its slot once presented.
/// </summary>
[AddComponentMenu("GUI/Inventory/Inventory Display")]
public class InventoryDisplay : MonoBehaviour
{
	/// <summary>
	/// Every item of the game, in the order they take the slots.
	/// </summary>
	public InventoryItem[] m_items;
	public InventoryDisplayItem[] m_slots;
	/// <summary>
	/// Shows the selected item's icon where the input is.
	/// </summary>
	public Sprite m_selectedItem;
	/// <summary>
	/// Speed of a picked-up item flying into its slot, in units a second.
	/// </summary>
	public float m_attractRate = 800f;

	private static InventoryDisplay s_instance;
	private static InventoryItem s_currentlySelectedItem;
	private static bool s_keepCurrentItemSelected;
	private static bool s_usedSelectedItem;
	private static bool s_hidden;
	private static int s_pickedSlot;
	// Pieces flying in: their slots wait for them.
	private static List<StateBool> s_arriving = new List<StateBool>();

	public static event SelectedItemChangedHandler SelectedItemChanged;

	#region Properties

	public static InventoryItem CurrentlySelectedItem
	{
		get { return s_currentlySelectedItem; }
		set
		{
			if (s_currentlySelectedItem != value)
			{
				s_currentlySelectedItem = value;
				if (SelectedItemChanged != null)
				{
					SelectedItemChanged(value);
				}
			}
		}
	}

	/// <summary>
	/// The selected item was released over its slot: it stays selected between clicks.
	/// </summary>
	public static bool KeepCurrentItemSelected
	{
		get { return s_keepCurrentItemSelected; }
		set { s_keepCurrentItemSelected = value; }
	}

	/// <summary>
	/// Set when the selected item has been used; the bar then puts it down.
	/// </summary>
	public static bool UsedSelectedItem
	{
		get { return s_usedSelectedItem; }
		set { s_usedSelectedItem = value; }
	}

	public static bool Hidden
	{
		get { return s_hidden; }
	}

	#endregion

	#region Slots

	public static void MouseDownOnSlot(int slot)
	{
		InventoryItem item = s_instance.m_slots[slot].Item;
		if (item == null || item == s_currentlySelectedItem)
		{
			CurrentlySelectedItem = null;
		}
		else
		{
			CurrentlySelectedItem = item;
			s_keepCurrentItemSelected = false;
			s_pickedSlot = slot;
		}
	}

	/// <summary>
	/// Shows the slot's item name in the tooltip, unless interaction tips are held back.
	/// </summary>
	public static void MouseOverSlot(int slot)
	{
		InventoryDisplayItem shown = s_instance.m_slots[slot];
		if (shown.Item != null && !InteractTip.Suppressed)
		{
			InventoryTab.SetTooltip(shown);
		}
	}

	#endregion

	#region Bar

	/// <summary>
	/// Shows the items again after TurnOff.
	/// </summary>
	public static void TurnOn()
	{
		s_hidden = false;
	}

	/// <summary>
	/// Empties the slots and puts the selected item down.
	/// </summary>
	public static void TurnOff()
	{
		s_hidden = true;
		CurrentlySelectedItem = null;
	}

	/// <summary>
	/// The minigame help stands on the bar: the bar stays up, not hiding by itself, until the mode
	/// ends and it starts hidden again.
	/// </summary>
	public static void MinigameHelpModeOn()
	{
		SetAutoHide(false);
	}

	public static void MinigameHelpModeOff()
	{
		SetAutoHide(true);
	}

	private static void SetAutoHide(bool on)
	{
		InventoryAutoHide autoHide = s_instance ? s_instance.GetComponent<InventoryAutoHide>() : null;
		if (autoHide)
		{
			autoHide.enabled = on;
		}
	}

	#endregion

	#region Acquisition

	/// <summary>
	/// The piece is being presented: nothing to do, as the bar asks ItemPresentation.IsPresenting.
	/// </summary>
	public static void ForceAnimate(InventoryItem item, StateBool sb)
	{
	}

	public static void ForceStopAnimate(InventoryItem item, StateBool sb)
	{
	}

	/// <summary>
	/// Flies a copy of the presented picture from where it is into the item's slot, bringing the
	/// bar up; the slot shows the item when it lands.
	/// </summary>
	public static void AnimateItemAcquisition(InventoryItem item, Transform from, SpriteUV uv, SpriteMaterial mat, StateBool sb)
	{
		s_arriving.Add(sb);
		InventoryAutoHide autoHide = s_instance.GetComponent<InventoryAutoHide>();
		if (autoHide && autoHide.enabled)
		{
			autoHide.ShowInventory();
		}

		s_instance.StartCoroutine(s_instance._FlyIn(item, from, uv, mat, sb));
	}

	private IEnumerator _FlyIn(InventoryItem item, Transform from, SpriteUV uv, SpriteMaterial mat, StateBool sb)
	{
		GameObject actor = new GameObject("Inventory Pickup Actor", typeof(Sprite));
		Sprite sprite = actor.GetComponent<Sprite>();
		sprite.SpriteMaterial = mat;
		sprite.SetSpriteUV(uv);
		actor.transform.position = from.position;
		Vector3 start = from.position;
		Vector3 startScale = from.localScale;
		Transform slot = SlotFor(item);
		float duration = (start - slot.position).magnitude / m_attractRate;
		for (float t = 0f; t < duration && actor; t += Time.deltaTime)
		{
			float amount = Mathf.SmoothStep(0f, 1f, t / duration);
			actor.transform.position = Vector3.Lerp(start, slot.position, amount);
			actor.transform.localScale = Vector3.Lerp(startScale, slot.localScale, amount);
			yield return null;
		}

		if (actor)
		{
			Destroy(actor);
		}

		s_arriving.Remove(sb);
	}

	/// <summary>
	/// The slot the item shows in, or will once it has arrived.
	/// </summary>
	private Transform SlotFor(InventoryItem item)
	{
		return m_slots[Mathf.Min(BarItems(item).Count, m_slots.Length - 1)].transform;
	}

	#endregion

	/// <summary>
	/// The items the slots show, in order: every item in the bar, or, given an item, those before
	/// it.
	/// </summary>
	private List<InventoryItem> BarItems(InventoryItem before)
	{
		List<InventoryItem> items = new List<InventoryItem>();
		foreach (InventoryItem item in m_items)
		{
			if (before != null && item == before)
			{
				break;
			}

			if (InBar(item))
			{
				items.Add(item);
			}
		}

		return items;
	}

	/// <summary>
	/// Owned (a piece of it is, and has been presented and arrived) and not used.
	/// </summary>
	private static bool InBar(InventoryItem item)
	{
		if (item.Used)
		{
			return false;
		}

		foreach (StateBool enabler in item.m_enablers)
		{
			if (enabler.Value && !s_arriving.Contains(enabler) && !ItemPresentation.IsPresenting(enabler))
			{
				return true;
			}
		}

		return false;
	}

	protected void Awake()
	{
		s_instance = this;
	}

	protected void Update()
	{
		List<InventoryItem> shown = s_hidden || !GameGUIManager.Visible ? new List<InventoryItem>() : BarItems(null);
		for (int slot = 0; slot < m_slots.Length; slot++)
		{
			m_slots[slot].Item = slot < shown.Count ? shown[slot] : null;
		}
	}

	/// <summary>
	/// After the input of the frame has gone out: a use or a release puts the item down, and the
	/// selected item's picture moves to the input.
	/// </summary>
	protected void LateUpdate()
	{
		InventoryItem item = s_currentlySelectedItem;
		if (s_usedSelectedItem || (item != null && !InBar(item)))
		{
			CurrentlySelectedItem = null;
		}
		else if (item != null && !s_keepCurrentItemSelected && !HybridInput.Dragging)
		{
			GameObject hovered = HybridInput.LastHovered;
			InventoryButton button = hovered ? hovered.GetComponent<InventoryButton>() : null;
			if (button != null && button.SlotNumber == s_pickedSlot)
			{
				s_keepCurrentItemSelected = true;
			}
			else
			{
				CurrentlySelectedItem = null;
			}
		}

		s_usedSelectedItem = false;
		if (m_selectedItem)
		{
			SpriteUV icon = s_currentlySelectedItem != null ? s_currentlySelectedItem.m_icon : null;
			if (m_selectedItem.GetSpriteUV() != icon)
			{
				m_selectedItem.SetSpriteUV(icon);
			}

			Vector2 at = HybridInput.LastInputPosition;
			m_selectedItem.transform.position = new Vector3(at.x, at.y, m_selectedItem.transform.position.z);
		}
	}
}
