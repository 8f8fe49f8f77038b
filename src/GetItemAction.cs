/*
 * Sets a state variable true, then either presents an inventory item through ItemPresentation or,
 * with no item set, waits on BookButton's journal collection using the sprite's UV and material.
 * CheckCriticality reports a missing variable, or one absent from the item's m_enablers, through
 * ErrorText.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Get item action.
/// Sets the item's state variable and presents the item, or collects a journal item.
/// </summary>
[AddComponentMenu("")]
public class GetItemAction : Action 
{
	public Sprite	   m_sprite;
	public InventoryItem m_item;
	public StateBool	m_stateVar;
	
	public override string    ActionName   { get { return "Get Item"; } }
	public override bool      RequiresCritical { get { return true; } }
	
	protected override IEnumerator _StartAction()
	{
		SpriteUV uv = m_sprite.GetSpriteUV();
		SpriteMaterial mat = m_sprite.SpriteMaterial;
		m_stateVar.Value = true;
		if(m_item)
		{
			// A variable missing from the item's enablers is only logged; the item is still
			// displayed.
			if( System.Array.Exists(m_item.m_enablers, (StateBool x) => x == m_stateVar) == false ) {
				Debug.LogError("Variable "+m_stateVar.name + " is not an enabler for "+m_item.name);
			}
			ItemPresentation.DisplayItem(m_item, m_stateVar);
			yield break;
		}
		else
		{
			yield return BookButton.CollectJournalItem(m_sprite.transform, uv, mat);
		}
		yield break;
	}

	public override Coroutine Skip()     { 
		// Skipping sets the variable but shows neither the item nor the journal collection.
		m_stateVar.Value = true;
		return null;
	}

	public override ActionCriticality CheckCriticality(ActionCriticality incoming, System.Collections.Generic.HashSet<ActionQueue> visited)
	{
		// The base result is returned unchanged; the checks below only add to ErrorDetected and
		// ErrorText.
		ActionCriticality retVal = base.CheckCriticality(incoming, visited);
		if(null == m_stateVar) {
			ErrorDetected = true;
			ErrorText += "GetItemAction has no variable";
		}
		if(m_stateVar && m_item) {
			if( System.Array.Exists(m_item.m_enablers, (StateBool x) => x == m_stateVar) == false ) {
				ErrorDetected = true;
				ErrorText += m_stateVar.name + " is not an enabler for "+m_item.name;
			}
		}

		return retVal;
	}
}
