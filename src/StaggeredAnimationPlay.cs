/*
 * Starts each animation in turn with a fixed gap; three animations with a 0.5 s delay start at 0,
 * 0.5 and 1.0 s.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Miscellaneous/Animation Utils/Staggered Animation Play")]
public class StaggeredAnimationPlay : MonoBehaviour
{
	public Animation[] m_animations;
	public float m_interLaunchDelay;
	
	public void StaggeredPlay()
	{
		StartCoroutine(StaggeredPlayCoroutine());
	}
	
	protected IEnumerator StaggeredPlayCoroutine()
	{
		for (int i = 0; i < m_animations.Length; i++)
		{
			m_animations[i].Play();
			yield return new WaitForSeconds(m_interLaunchDelay);
		}
	}
}
