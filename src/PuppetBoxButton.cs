/*
 * Singleton toggle for the puppet box. A press flips PuppetBox.Open only when every required
 * StateBool is true. PlayOpenAnimation plays the open animation and its sound and returns the
 * animation's duration.
 */
using UnityEngine;


public class PuppetBoxButton : MonoBehaviour
{
	public StateBool[] m_statesRequired;
	public SpriteAnimation m_openAnimation;
	public AudioClip m_animationSound;


	static PuppetBoxButton m_instance;

	protected void Awake()
	{
		if(m_instance != null)
		{
			Debug.LogWarning("Multiple instances of PuppetBoxButton singleton.");
		}
		else
		{
			m_instance = this;
		}
	}

	// Returns animation time, so scripts may wait
	public static float PlayOpenAnimation()
	{
		m_instance.m_openAnimation.Play();
		if(m_instance.m_animationSound)
		{
			AudioManager.PlaySFX(m_instance.m_animationSound);
		}

		return m_instance.m_openAnimation.Duration;
	}

	void OnButtonPressed()
	{
		if(AllStatesEnabled())
		{
			PuppetBox.Open = !PuppetBox.Open;
		}
	}

	/// <summary>
	/// An empty requirement list counts as all enabled, so the button then always toggles.
	/// </summary>
	bool AllStatesEnabled()
	{
		foreach(StateBool stateBool in m_statesRequired)
		{
			if(!stateBool.Value)
				return false;
		}
		return true;
	}
}
