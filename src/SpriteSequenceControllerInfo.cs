/*
 * Holds one state's sprite sequence slots as ten parallel lists with one entry per slot.
 * TotalSpriteSequences keeps the lists in step for SpriteSequenceController, which reads each list
 * at the same index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpriteSequenceControllerInfo : IMetaStateLinked
{
	public int 					msiID;
	
	public int					m_totalSpriteSequences;
	
	public List<SpriteSequence> 	m_spriteSequences       = new List<SpriteSequence>();
	public List<float>          	m_secondsPerFrame       = new List<float>();
	public List<float>          	m_fadingFactor          = new List<float>();
	public List<Animation>          m_syncAnim              = new List<Animation>();
	public List<AnimationClip>      m_syncClip              = new List<AnimationClip>();
	public List<bool>					m_loop					= new List<bool>();
	public List<bool>          	m_useOffsets            = new List<bool>();
	public List<bool>				m_delayTransition		= new List<bool>();
	
	public List<bool>          	m_fixPosition           = new List<bool>();
	public List<Vector3>        	m_fixedPosition         = new List<Vector3>();
		
	public int StateID
	{
		get{ return msiID; }
		set{ msiID = value;	}
	}
	
	public int TotalSpriteSequences
	{
        get{ return m_totalSpriteSequences; }
        set
		{
			if(value < 0)
				value = 0;
			
			// Shrinking removes the tail from every list using the old count, so going from 4 to 2
			// removes entries 2 and 3. Each list must hold at least the old count, or RemoveRange
			// throws.
			if(value < m_totalSpriteSequences)
			{
				m_spriteSequences.RemoveRange(value, m_totalSpriteSequences - value);
				m_secondsPerFrame.RemoveRange(value, m_totalSpriteSequences - value);
				m_fadingFactor.RemoveRange(value, m_totalSpriteSequences - value);
				m_syncAnim.RemoveRange(value, m_totalSpriteSequences - value);
				m_syncClip.RemoveRange(value, m_totalSpriteSequences - value);
				m_loop.RemoveRange(value, m_totalSpriteSequences - value);
				m_useOffsets.RemoveRange(value, m_totalSpriteSequences - value);
				m_delayTransition.RemoveRange(value, m_totalSpriteSequences - value);
				
				m_fixPosition.RemoveRange(value, m_totalSpriteSequences - value);
				m_fixedPosition.RemoveRange(value, m_totalSpriteSequences - value);
			}
			else if(value > m_totalSpriteSequences)
			{
				// Growing pads each list by its own Count rather than by the difference, so a list
				// shorter than the others catches up. Going from 2 to 4 adds two entries to each
				// list that holds 2.
				while(m_spriteSequences.Count < value)
				{
					m_spriteSequences.Add(null);
				}
				
				while(m_secondsPerFrame.Count < value)
				{
					// New slots default to 0.5 seconds per frame, no fading, no sync references,
					// every flag off and a zero fixed position. These match the animation settings
					// SpriteSequenceController applies for an empty slot.
					m_secondsPerFrame.Add(0.5f);
				}
				
				while(m_fadingFactor.Count < value)
				{
					m_fadingFactor.Add(0);
				}
				
				while(m_syncAnim.Count < value)
				{
					m_syncAnim.Add(null);
				}
				
				while(m_syncClip.Count < value)
				{
					m_syncClip.Add(null);
				}
				
				while(m_loop.Count < value)
				{
					m_loop.Add(false);
				}
				
				while(m_useOffsets.Count < value)
				{
					m_useOffsets.Add(false);
				}
				
				while(m_delayTransition.Count < value)
				{
					m_delayTransition.Add(false);
				}
				
				while(m_fixPosition.Count < value)
				{
					m_fixPosition.Add(false);
				}
				
				while(m_fixedPosition.Count < value)
				{
					m_fixedPosition.Add(Vector3.zero);
				}
			}
			
			// Negative input was already clamped to 0 above, so the stored count is never
			// negative.
			m_totalSpriteSequences = value;
		}
    }
}
