using System.Collections;
using UnityEngine;

/// <summary>
/// A cover over the whole screen (a quad in front of the camera) that a scene starts under: it
/// fades from its colour to clear over m_fadeTime. FadeOutAndLoad fades it back over the screen
/// in a colour and then loads a level, whose scene starts under a cover of that colour. Visible
/// while it covers any of the screen.
/// </summary>
[AddComponentMenu("GUI/Fullscreen Fader")]
public class FullscreenFader : MonoBehaviour
{
	private static FullscreenFader s_instance;

	/// <summary>
	/// The colour of the last scene change: black at the start.
	/// </summary>
	private static Color s_colour = Color.black;

	public float m_fadeTime = 0.5f;

	protected float m_alpha = 1f;

	/// <summary>
	/// 1 while the cover comes over the screen, -1 while it clears.
	/// </summary>
	protected float m_direction = -1f;

	public static bool Visible
	{
		get { return s_instance && s_instance.m_alpha > 0f; }
	}

	/// <summary>
	/// Covers the screen in the colour, then loads the level; a scene without a cover loads it at
	/// once.
	/// </summary>
	public static void FadeOutAndLoad(string level, Color colour)
	{
		s_colour = colour;
		if (s_instance)
		{
			s_instance.StartCoroutine(s_instance.FadeOut(level));
		}
		else
		{
			Application.LoadLevel(level);
		}
	}

	protected IEnumerator FadeOut(string level)
	{
		m_direction = 1f;
		while (m_alpha < 1f)
		{
			yield return null;
		}

		Application.LoadLevel(level);
	}

	protected void Awake()
	{
		s_instance = this;
	}

	protected void Update()
	{
		m_alpha = m_fadeTime > 0f ? Mathf.Clamp01(m_alpha + m_direction * Time.deltaTime / m_fadeTime) : (m_direction > 0f ? 1f : 0f);
		Color colour = s_colour;
		colour.a = m_alpha;
		renderer.material.color = colour;
		renderer.enabled = m_alpha > 0f;
	}
}
