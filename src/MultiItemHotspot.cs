/*
 * Accepts a fixed set of inventory items and runs a queue once all of them are used. The first
 * entry of each item's m_disablers serves as its used flag. Start makes every ItemCatcher on this
 * object or its children pass items here. Start also disables the collider if all items are
 * already used. A click with no selected item runs the click queue instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiItemHotspot : MonoBehaviour, ICaughtItemUser
{
	public InventoryItem[] m_inventoryItems;
	public ActionQueue m_onClickedActionQueue;
	public ActionQueue m_onAllItemsUsedActionQueue;
	public AudioClip m_placeItemAudioClip = null;
	
	private void Start() 
	{
		// Item catchers on this object or under it hand the items used on them to this hotspot.
		foreach( ItemCatcher catcher in GetComponentsInChildren<ItemCatcher>() )
		{
			catcher.User = this;
		}
		
		if( AllDesiredItemsUsed() )
		{
			GetComponent<Collider>().enabled = false;
		}
	}
	
	public void OnInputDown()
	{
		InventoryItem item = InventoryDisplay.CurrentlySelectedItem;
		
		if( item == null )
		{
			if( m_onClickedActionQueue != null )
			{
				if( m_onClickedActionQueue.RequiresCritical == true )
				{
					m_onClickedActionQueue.MakeCritical();
				}	
				m_onClickedActionQueue.StartActionQueue();
			}
			return;
		}
		
		ItemUsed( item );
	}
	
	public List<InventoryItem> DesiredItems()
	{
		return( new List<InventoryItem>( m_inventoryItems ) );
	}
	
	public bool ItemUsed( InventoryItem item )
	{
		if( IsItemDesired( item ) )
		{
			if( m_placeItemAudioClip != null )
			{
				AudioManager.PlaySFX( m_placeItemAudioClip );	
			}
			// This is the flag that AllDesiredItemsUsed reads, so each listed item needs at least
			// one disabler.
			item.m_disablers[ 0 ].Value = true;
			
			if( AllDesiredItemsUsed() )
			{
				// With the collider off, no further clicks reach this hotspot. The completion
				// queue runs on the call that uses the last item.
				GetComponent<Collider>().enabled = false;
				if( m_onAllItemsUsedActionQueue != null )
				{
					if( m_onAllItemsUsedActionQueue.RequiresCritical == true )
					{
						m_onAllItemsUsedActionQueue.MakeCritical();
					}
					m_onAllItemsUsedActionQueue.StartActionQueue();			
				}
			}
			return( true );
		}
		// Items not in the list are refused and nothing is changed.
		return( false );
	}
	
	private bool IsItemDesired( InventoryItem item )
	{
		foreach( InventoryItem desiredItem in m_inventoryItems )
		{
			if( item == desiredItem )
			{
				return( true );
			}
		}
		
		return( false );
	}
	
	private bool AllDesiredItemsUsed()
	{
		foreach( InventoryItem item in m_inventoryItems )
		{
			if( !item.m_disablers[ 0 ].Value )
			{
				return( false );
			}
		}
		
		return( true );
	}
}
