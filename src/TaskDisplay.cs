/*
 * Watches the current challenge's task text each frame. When the text changes, it fades the new
 * text in from clear to the colour captured at Start and plays the optional animation for
 * non-empty text. A newer change stops any older fade.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GUI/Task Display")]
public class TaskDisplay : GameGUIItem
{
    public TextMesh m_text;
    public float m_fadeTime;
    public Animation m_animation;

    protected bool m_fadingOut = false;
    protected string m_newText;

    protected Color m_colour;

    protected void Start()
    {
        m_colour = renderer.material.color;
    }

    protected override void Update()
    {
        // A hidden GUI yields empty text, which counts as a change and fades in nothing.
        string challengeString = GameGUIManager.Visible ? ChallengeGraph.GetChallenge().Task : System.String.Empty;
        if (challengeString != m_newText)
        {
            m_newText = challengeString;
            StartCoroutine(FadeToText(challengeString));
        }
    }

    protected IEnumerator FadeToText(string text)
    {
        if (m_fadingOut)
            yield break;

        Color downColour = Color.clear;
        Color upColour = m_colour;

        if (m_animation != null && text != string.Empty)
        {
            Debug.Log("playing!");
            m_animation.Play();
        }

        m_text.text = m_newText;

        float t = 0.0f;
        while (t < m_fadeTime)
        {
            // Stop if newer text has arrived; its own coroutine takes over the colour.
            if (text != m_newText)
                yield break;
            renderer.material.color = Color.Lerp(downColour, upColour, t / m_fadeTime);
            // Time advances after the yield, so the first frame draws with no colour. With a 0.5
            // second fade, a frame at 0.1 seconds is 20% of the way to full colour.
            yield return 0;
            t += Time.deltaTime;
        }
        renderer.material.color = m_colour;

        yield break;
    }
}
