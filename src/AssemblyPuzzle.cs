using System;
using UnityEngine;

[AddComponentMenu("Activity/Assembly/Puzzle")]
/// <summary>
/// Simple Name: A collection of parts which react to each other under certain conditions
/// </summary>
/// <remarks>Level Designer Advice: It's like a jigsaw puzzle but instead of finding the right place, you find the right item. There shouldn't be too many parts (five at the most, to prevent confusion), much like a jigsaw should have a small number of pieces.</remarks>
public class AssemblyPuzzle : Puzzle
{
	/// <summary>
	/// A list of reactions between parts
	/// </summary>
	public AssemblyReaction[] m_reactions;
	
	/// <summary>
	/// A list of parts included in the puzzle
	/// </summary>
	public AssemblyPart[] m_parts;
	
	/// <summary>
	/// The currently held part
	/// </summary>
	protected AssemblyPart m_held;
	
	/// <summary>
	/// At which distance from the camera to draw the held part
	/// </summary>
	public float m_dragZ = -900f;
	
	/// <summary>
	/// Retrieve and set the held part. It should only be set to NULL - you should only assign this directly to empty hands for the next part.
	/// </summary>
	public AssemblyPart Held
	{
		get
		{
			return m_held;
		}
		
		set
		{
			m_held = value;
		}
	}
	
	/// <summary>
	/// A part was used: run the first doable reaction between it and the held part, otherwise pick it up or drop what is held
	/// </summary>
	/// <param name="part">The part that was used</param>
	public void OnUse(AssemblyPart part)
	{
		bool reacted = false;
		foreach( AssemblyReaction ar in m_reactions )
		{
			// The first doable reaction in list order wins. A held value of null matches reactions
			// whose held part is unset, so clicking alone can trigger a reaction.
			if( ar.Doable && ar.CheckParts(part, m_held) )
			{
				reacted = true;
				ar.Do();
				if( m_held )
				{
					// After a reaction the held part goes back to its rest position.
					m_held.Drop();
					m_held = null;
				}
				break;
			}
		}
		
		if( !reacted )
		{
			if( m_held )
			{
				// Nothing came of it, so help out and put the held part back
				GiveHint(m_held, part);
				m_held.Drop();
				m_held = null;
			}
			else
			{
				// Picking up a part moves it to the ignore layer so the input ray hits the part
				// beneath it.
				m_held = part;
				HybridInput.TouchscreenOffset = part.m_touchscreenDragOffset;
				Layer.SetLayerRecursive(m_held.gameObject, Layer.GetIgnore(m_held.gameObject));
			}
		}
		else if( Array.TrueForAll( m_reactions, reaction=>reaction.m_effect.Value ) )
		{
			StartCoroutine( OnCompleted() );
		}
	}
	
	/// <summary>
	/// Test method for puzzle's use, asks for incremental puzzle completion
	/// </summary>
	public override bool HelpAvailable
	{
		get { return true; }
	}
		
	/// <summary>
	/// Take specified action for help
	/// </summary>
	public override void OnHelpRequest()
	{
		if( !Subtitles.IsPlaying)
			GiveHint();
	}
	
	/// <summary>
	/// Completes puzzle without player input
	/// </summary>
	public override void Skip()
	{
		foreach ( AssemblyReaction ar in m_reactions )
			ar.m_effect.Value = true;
		StartCoroutine( OnCompleted() );
	}
	
	/// <summary>
	/// Set up part-to-puzzle reference and check if aniticpatory effect is possible
	/// </summary>
	protected override void Start()
	{
		foreach( AssemblyPart ap in m_parts )
			ap.ParentPuzzle = this;
		
		// The puzzle is active only while some reaction is still undone.
		if( Array.Exists( m_reactions, reaction=>!reaction.m_effect.Value ) )
			Active = true;
		
		base.Start();
	}
	
	protected override void Update()
	{
		base.Update();
		// Releasing over empty space drops the held part and plays a hint about it.
		if( !HybridInput.Dragging )
		{
			if( m_held )
			{
				GiveHint(m_held);
				m_held.Drop();
				m_held = null;
			}
		}
		else if( m_held )
		{
			// Emulate drag-n-drop where the part appears to live in the gamespace
			m_held.transform.position = new Vector3(HybridInput.LastInputPosition.x + m_held.m_dragOffset.x,HybridInput.LastInputPosition.y + m_held.m_dragOffset.y , m_dragZ);
		}
	}
	
	/// <summary>
	/// Given parts in various states of being, give a hint
	/// </summary>
	/// <param name="priority">A list of parts which will take priority in hinting</param>
	protected void GiveHint(params AssemblyPart[] priority)
	{
		//Go through the priority list and find the first with a relevant active reaction
		for( int i = 0; i < priority.Length; i++ )
		{
			// Earlier priority parts win; within one part, reactions are tried in list order.
			for( int j = 0; j < m_reactions.Length; j++ )
			{
				if( m_reactions[j].RelevantTo(priority[i]) && m_reactions[j].IsSensibleHint )
				{
					Subtitles.PlaySubtitle(m_reactions[j].m_hint);
					return;
				}
			}
		}
		
		// Nothing to say based on the priorities? Get generic
		for( int i = 0; i < m_reactions.Length; i++ )
		{
			if( m_reactions[i].IsSensibleHint )
			{
				Subtitles.PlaySubtitle(m_reactions[i].m_hint);
				return;
			}
		}
	}
	
	/// <summary>
	/// Runs through all the reactions, naming them.
	/// </summary>
	/// <remarks>If all of the puzzle-critical reactions have the effect attached, the name will be the right thing. Otherwise you'll have to do it yourself</remarks>
	[ContextMenu("AutoName All")]
	protected void AutoName()
	{
		for( int i = 0; i < m_reactions.Length; i++ )
		{
			m_reactions[i].AutoName();
		}
	}
}

/// <summary>
/// A class to define what happens in an AssemblyPuzzle based on the active and held parts
/// </summary>
[System.Serializable]
public class AssemblyReaction
{
	/// <summary>
	/// The identifier for this reaction
	/// </summary>
	public string name;
	
	/// <summary>
	/// The active part for this reaction
	/// </summary>
	public AssemblyPart m_activatedPart;
	
	/// <summary>
	/// The held part for this reaction
	/// </summary>
	public AssemblyPart m_heldPart;
	
	/// <summary>
	/// If the "correct" assembly is the held part dragged onto the active part
	/// </summary>
	public bool m_orViceVersa;
	
	/// <summary>
	/// The requirements of the reaction, any of which may be facilitated by other reactions
	/// </summary>
	public StateBool[] m_requirements;
		
	/// <summary>
	/// The effect of the reaction, which is recorded as a state. Setting this to be a requirement in another assembly reaction can create chain assemblies
	/// </summary>
	public StateBool m_effect;
 
	/// <summary>
	/// A clip to play when the assembly occurs. Can (should) be used for feedback
	/// </summary>
 	public AudioClip m_sfx;
	
	/// <summary>
	/// An action queue to run when the effect takes place
	/// </summary>
	public ActionQueue m_actionLaunch;
	
	/// <summary>
	/// A line of dialogue for presenting a hint
	/// </summary>
	public SubtitledAudio m_hint;
	
	/// <summary>
	/// Whether or not this reaction is available to be given off
	/// </summary>
	public bool Doable
	{
		get
		{
			// Doable if the reaction itself isn't already effected, and all the requirements are true
			return !m_effect.Value && Array.TrueForAll(m_requirements,x=>x.Value);
		}
	}
	
	/// <summary>
	/// Whether or not this reaction should be spoken of when trying to help the player
	/// </summary>
	public bool IsSensibleHint
	{
		get
		{
			// If this is a doable reaction but has no configured hint, it shouldn't be reported as a desired hint.
			// This catches, especially, chain reactions which lead to the termination of the effect.
			return Doable && m_hint!=null;
		}
	}
	
	/// <summary>
	/// Determines whether this reaction is applicable to the specified part.
	/// </summary>
	/// <returns><c>true</c> if this reaction is applicable to the specified part; otherwise, <c>false</c>.</returns>
	/// <param name="part">The part under consideration.</param>
	public bool RelevantTo(AssemblyPart part)
	{
		return m_activatedPart == part || m_heldPart == part;
	}
	
	/// <summary>
	/// Checks for the configured active and held parts and if these are transposable - an AsssemblyPart may only be used
	/// onto another one way but not vice-versa
	/// </summary>
	/// <returns><c>true</c>, if the parts match, <c>false</c> otherwise.</returns>
	/// <param name="active">The configured active part</param>
	/// <param name="held">The configured held part</param>
	public bool CheckParts(AssemblyPart active, AssemblyPart held)
	{
		// The held argument may be null when nothing is held.
		return (m_activatedPart == active && m_heldPart == held) || (m_orViceVersa && m_activatedPart == held && m_heldPart == active );
	}
	
	/// <summary>
	/// Generates an identifier from the associated StateBool identifier
	/// </summary>
	public void AutoName()
	{
		if( m_effect != null )
		{
			int lastSpace = m_effect.name.LastIndexOf(" ");
			// The name keeps the part after the last space, including that space; for example
			// "Door Open" gives " Open".
			name = lastSpace >= 0 ? m_effect.name.Substring(lastSpace) : m_effect.name;
		}
		else
			name = string.Empty;
	}
	
	/// <summary>
	/// Launches the effect state, action queue and SFX
	/// </summary>
	public void Do()
	{
		m_effect.Value = true;
		if( m_actionLaunch )
		{
			// The launch queue is always made critical, without checking RequiresCritical.
			m_actionLaunch.MakeCritical();
			m_actionLaunch.StartActionQueue();
		}
		if( m_sfx )
			AudioManager.PlaySFX(m_sfx);
	}
}
