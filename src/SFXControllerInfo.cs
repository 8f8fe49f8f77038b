/*
 * Holds one state's clip list and a parallel list of per-clip loop flags, kept the same length
 * through TotalClips.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SFXControllerInfo : IMetaStateLinked
{
	public int 					msiID;
	public int					m_totalClips;
	public List<UnityEngine.AudioClip> 	m_clips = new List<UnityEngine.AudioClip>();
	public List<bool> 			m_loop = new List<bool>();
		
	public int StateID
	{
		get{ return msiID; }
		set{ msiID = value;	}
	}
	
	public int TotalClips
	{
        get{ return m_totalClips; }
        set
		{
			if(value < 0)
				value = 0;
			
			// Negative counts become 0. Shrinking from 3 to 1 removes entries 1 and 2 from both
			// lists, and growing appends null clips with looping off.
			if(value < m_totalClips)
			{
				m_clips.RemoveRange(value, m_totalClips - value);
				
				m_loop.RemoveRange(value, m_totalClips - value);
			}
			else if(value > m_totalClips)
			{
				int diff = value - m_totalClips;
				
				for(int i = 0; i < diff; i++)
				{
					m_clips.Add(null);
					
					m_loop.Add(false);
				}
			}
			
			m_totalClips = value;
		}
    }
}
