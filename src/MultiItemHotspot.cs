using UnityEngine;

public class MultiItemHotspot : MonoBehaviour
{
	public InventoryItem[] m_inventoryItems;
	public ActionQueue m_onClickedActionQueue;
	public ActionQueue m_onAllItemsUsedActionQueue;
	public AudioClip m_placeItemAudioClip = null;
	
	private void Start() 
	{
		// If every item was already used in a saved game, the collider is turned off so the
		// hotspot cannot be clicked again.
		if( AllDesiredItemsUsed() )
		{
			GetComponent<Collider>().enabled = false;
		}
	}
	
	public void OnInputDown()
	{
		InventoryItem item = InventoryDisplay.CurrentlySelectedItem;
		
		// A click with nothing selected plays the optional click queue and does no more.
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
		
		// An item not in the list is silently ignored.
		if( IsItemDesired( item ) )
		{
			if( m_placeItemAudioClip != null )
			{
				AudioManager.PlaySFX( m_placeItemAudioClip );	
			}
			// The first disabler of the item marks it as used. This flag is also what
			// AllDesiredItemsUsed reads.
			item.m_disablers[ 0 ].Value = true;
			
			if( AllDesiredItemsUsed() )
			{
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
		}
	}
	
	private bool IsItemDesired( InventoryItem item )
	{
		foreach( InventoryItem foo in m_inventoryItems )
		{
			if( item == foo )
			{
				return( true );
			}
		}
		
		return( false );
	}
	
	private bool AllDesiredItemsUsed()
	{
		// Each listed item needs at least one disabler. An empty list counts as all used.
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
