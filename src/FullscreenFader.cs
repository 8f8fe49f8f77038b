using UnityEngine;

/// <summary>
/// A cover over the whole screen (a quad in front of the camera) that a scene starts under: it
/// fades from its colour to clear over m_fadeTime. Visible while it covers any of the screen.
/// </summary>
[AddComponentMenu("GUI/Fullscreen Fader")]
public class FullscreenFader : MonoBehaviour
{
	private static FullscreenFader s_instance;

	public float m_fadeTime = 0.5f;

	protected float m_alpha = 1f;

	public static bool Visible
	{
		get { return s_instance && s_instance.m_alpha > 0f; }
	}

	protected void Awake()
	{
		s_instance = this;
	}

	protected void Update()
	{
		m_alpha = m_fadeTime > 0f ? Mathf.Max(0f, m_alpha - Time.deltaTime / m_fadeTime) : 0f;
		Color colour = renderer.material.color;
		colour.a = m_alpha;
		renderer.material.color = colour;
		renderer.enabled = m_alpha > 0f;
	}
}
