/*
 * Sky flash effect. A chain of coroutines waits a random delay and flashes if auto flash is on and
 * the last flash is older than m_minDelay. Flash plays thunder, shows the sprite at half alpha and
 * starts a fade. An id counter lets a newer flash end any fade still running.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Effects/Lightning")]
public class Lightning : MonoBehaviour
{
	public float m_minDelay = 2.0f;
	public float m_maxDelay = 8.0f;
	public float m_fadeTime = 0.5f;
	public bool m_autoFlash = true;
	public AudioClip[] m_thunderSFX;
	
	protected Sprite m_sprite;
	protected int m_currentID;
	protected float m_lastFlashTime;
	
	public void Flash()
	{
		m_lastFlashTime = Time.time;
		AudioManager.PlaySFX(m_thunderSFX, true);
		Color spriteColor = renderer.material.color;
		spriteColor.a = 0.5f;
		renderer.material.color = spriteColor;
		renderer.enabled = true;
		StartCoroutine(FadeOut(GetNewCoroutineID()));
	}
	
	protected void Awake()
	{
		m_sprite = GetComponent<Sprite>();
		// The renderer starts hidden and the first flash comes after a random delay.
		StartCoroutine(DelayedFlash(Random.Range(m_minDelay, m_maxDelay)));
		renderer.enabled = false;
	}
	protected IEnumerator DelayedFlash(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// Skips the flash if Flash was called, for example from outside, within the last
		// m_minDelay seconds.
		if (m_autoFlash && (Time.time - m_lastFlashTime > m_minDelay))
		{
			Flash();
		}
		yield return new WaitForSeconds(m_fadeTime);
		// Schedules the next flash as a new coroutine after the fade time, so the chain keeps
		// going.
		StartCoroutine(DelayedFlash(Random.Range(m_minDelay, m_maxDelay)));
	}
	protected IEnumerator FadeOut(int id)
	{
		float t = 0;
		while (t < m_fadeTime)
		{
			Color c = renderer.material.color;
			// Alpha goes from 0.5 down to -0.5 over the fade; with a 0.5 s fade it reaches 0 at
			// 0.25 s.
			c.a = 0.5f - (t / m_fadeTime);
			renderer.material.color = c;
			yield return 1;
			// A newer Flash has bumped the id; this fade stops and leaves the renderer to the new
			// one.
			if (m_currentID != id)
			{
				yield break;
			}
			t += Time.deltaTime;
		}
		renderer.enabled = false;
	}
	protected int GetNewCoroutineID()
	{
		return ++m_currentID;
	}
}
