/*
 * Copies m_autoFlash onto the lightning and flashes once when m_flashImmediate is set, with the
 * same effect whether run or skipped.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class LightningControlAction : Action 
{
	public Lightning m_lightning;
	public bool      m_flashImmediate = false;
	public bool		 m_autoFlash;
	
	public override string    ActionName   { get { return "Control Lightning"; } }

	protected override IEnumerator _StartAction()
	{
		m_lightning.m_autoFlash = m_autoFlash;
		if( m_flashImmediate )
		{
			m_lightning.Flash();
		}
		
		yield break;
	}
	
	public override Coroutine Skip()     { 
		m_lightning.m_autoFlash = m_autoFlash;
		if( m_flashImmediate )
		{
			m_lightning.Flash();
		}
		
		return null;
	}
}
