using UnityEngine;
using System.Collections;

/// <summary>
/// Set sprite UV action.
/// Sets or fades a target sprite to a sprite UV.
/// </summary>
[AddComponentMenu("")]
public class SetSpriteUVAction : Action 
{
	public Sprite   m_target;
	public SpriteUV m_uv;
	public float    m_time;
	
	
	public override string    ActionName   { get { return "Set Sprite UV"; } }

	
	protected override IEnumerator _StartAction()
	{
		// A time of zero or less sets the UV at once.
		if( m_time > 0 )
		{
			if( Waits )
			{
				yield return m_target.FadeToSpriteUV( m_uv, m_time );
			}
			else
			{
				// Not waited on, so the queue continues while the fade runs.
				m_target.FadeToSpriteUV( m_uv, m_time ); // Just send this off
			}
		}
		else
		{
			m_target.SetSpriteUV( m_uv );
		}
	}
	
	/// <summary>
	/// Skipping mid-fade snaps to the final UV.
	/// </summary>
	public override void SkipWhilePlaying()
	{
		m_target.SetSpriteUV( m_uv );
	}
	
	public override Coroutine Skip()     { 
		m_target.SetSpriteUV( m_uv );
		return null;
	}
}
