using UnityEngine;

public class PuppetBoxElement : MonoBehaviour 
{
	public StateBool m_acquiredStateVar;
	public StateBool m_viewedStateVar;
	public SpriteAnimation m_viewedAnimation;
	
	
	/// <summary>
	/// Reached by BroadcastMessage from PuppetBox when the box shows.
	/// </summary>
	public void ShowNewElements()
	{		
		// As a precaution, check if the StateBools have been set
		if(m_acquiredStateVar == null || m_viewedStateVar == null)
			return;
		
		if(m_acquiredStateVar.Value && !m_viewedStateVar.Value)
		{
			m_viewedAnimation.Play();
			// The element is marked viewed so its animation plays only the first time it is seen.
			m_viewedStateVar.Value = true;
			PuppetBox.PlayNewElementSound();
		}
	}
}
