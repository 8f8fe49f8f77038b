using System;
using UnityEngine;

/// <summary>
/// Simple Name: An item in an AssemblyPuzzle that can be merged with other items
/// </summary>
/// <remarks>Level Designer Advice: Make sure one state of the Part has no requirements and show the full puzzle art</remarks>
[AddComponentMenu("Activity/Assembly/Part")]
public class AssemblyPart : MonoBehaviour, IStateListener
{
	/// <summary>
	/// The available interactions may depend on state. Maintain a hierarchy of preferred appearances.
	/// </summary>
	public PartState[] m_states;
	
	/// <summary>
	/// If the player can lift this part
	/// </summary>
	public bool m_canLift;
	
	/// <summary>
	/// Mouse offset when dragging the part
	/// This is useful for when the art may obscure the mouse cursor - it can place it at an offset
	/// </summary>
	public Vector2 m_dragOffset;
	
	/// <summary>
	/// Touch screen adjustment, added to (~subtracted from) dragOffset
	/// </summary>
	public Vector2 m_touchscreenDragOffset;
	
	/// <summary>
	/// The part's place in an AssemblyPuzzle
	/// </summary>
	public AssemblyPuzzle ParentPuzzle{get;set;}
	
	/// <summary>
	/// Where to put parts down
	/// </summary>
	protected Vector3 m_restPosition;
	
	/// <summary>
	/// Whether Start has run, so that a re-enabled part subscribes again
	/// </summary>
	protected bool m_started;
	
	/// <summary>
	/// Apply the part state visibly
	/// </summary>
	public void OnStateChange()
	{
		// Apply the first (from the back of the list) appearance that we meet requirements for
		for( int i = m_states.Length-1; i >= 0; i-- )
		{
			if( m_states[i].RequirementsMet() )
			{
				// A zero or negative crossfade time switches the art at once.
				if (Appearance.CrossfadeTime <= 0.0f)
				{
					GetComponent<Sprite>().SetSpriteUV( m_states[i].m_appearance );
				}
				else
				{
					GetComponent<Sprite>().FadeToSpriteUV(m_states[i].m_appearance, Appearance.CrossfadeTime);
				}
				
				// If we're disabled, set to ignore input
				if( m_states[i].m_disabled )
				{
					// Disabled states move the part to the ignore layer so input passes through to
					// parts beneath it.
					Layer.SetLayerRecursive(gameObject,Layer.GetIgnore(gameObject));
				}
				else
				{
					Layer.SetLayerRecursive(gameObject,Layer.GetDefault(gameObject));
				}
				break;
			}
		}
		// If the appearance collection is empty, control it directly
		if( m_states.Length == 0 )
		{
			Layer.SetLayerRecursive(gameObject,Layer.GetDefault(gameObject));
		}
	}

	/// <summary>
	/// Put the part back into its place with no consequences
	/// </summary>
	public void Drop()
	{
		// Restoring the layer through OnStateChange undoes the ignore layer set while the part was
		// held.
		transform.position = m_restPosition;
		OnStateChange();
	}
	
	/// <summary>
	/// Record initial position and subscribe for state requirement changes
	/// </summary>
	protected void Start()
	{
		// The rest position is taken at Start, so a part's scene position is where it returns when
		// dropped.
		m_restPosition = transform.position;
		
		foreach( PartState ps in m_states )
		{
			foreach( StateBool sb in ps.m_requirements )
			{
				// Each requirement subscription is balanced by an unsubscribe in OnDisable, and made
				// again when the part is re-enabled.
				StateManager.Subscribe(sb,this);
			}
		}
		
		OnStateChange();
		m_started = true;
	}
	
	/// <summary>
	/// Re-enabled after Start: subscribe and apply the state again, as OnDisable removed the subscriptions
	/// </summary>
	protected void OnEnable()
	{
		if( m_started )
			Start();
	}
	
	/// <summary>
	/// Remove all subscriptions
	/// </summary>
	protected void OnDisable()
	{
		foreach( PartState ps in m_states )
		{
			foreach( StateBool sb in ps.m_requirements )
			{
				StateManager.Unsubscribe(sb,this);
			}
		}
	}
	
	
	/// <summary>
	/// Mouse felt, report it to the puzzle
	/// </summary>
	protected void OnInputDown()
	{
		// Parts that cannot be lifted act only as targets, on input-up.
		if( m_canLift )
			ParentPuzzle.OnUse(this);
	}
	
	/// <summary>
	/// Mouse gone, report it to the puzzle
	/// </summary>
	protected void OnInputUp()
	{
		// A non-liftable part reports on release; a liftable one reports only while something is
		// held, which is the drop onto it.
		if( !m_canLift || ParentPuzzle.Held )			
			ParentPuzzle.OnUse(this);
	}
}


/// <summary>
/// Class to hold different appearances with requirements
/// </summary>
[System.Serializable]
public class PartState
{
	/// <summary>
	/// Identifying tag
	/// </summary>
	public string m_stateName;
	
	/// <summary>
	/// The state of the puzzle must meet these requirements to display the associated appearance
	/// </summary>
	public StateBool[] m_requirements;
	
	/// <summary>
	/// Disables collision when requirements are met, allowing things to be placed on top of the part
	/// </summary>
	public bool m_disabled = false;
	
	/// <summary>
	/// The appearance 
	/// </summary>
	public SpriteUV m_appearance;
	
	/// <summary>
	/// Predicate to refer to a boolean value
	/// </summary>
	/// <returns><c>true</c>, if all requirements are met, <c>false</c> otherwise.</returns>
	public bool RequirementsMet()
	{
		// An empty requirement list is always met.
		return Array.TrueForAll(m_requirements, sb=>sb.Value);
	}
}
