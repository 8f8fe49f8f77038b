/*
 * Plays the completed-node badge animation through one static instance set in Awake; every call
 * does nothing while no instance exists.
 */
using UnityEngine;

/// <summary>
/// This is the animation for the completed node badge.
/// </summary>
[AddComponentMenu("GUI/Node Complete Badge")]
public class NodeCompleteBadge : GameGUIItem
{
    protected static NodeCompleteBadge m_instance;

    public static void Show()
    {
        if ( m_instance )
        {
            m_instance.animation.Play();
            foreach ( AnimationState animState in m_instance.animation )
            {
                // Show jumps to the end pose: normalized time 1 on every state, Sample to apply
                // that pose, then Stop so it does not keep playing.
                animState.normalizedTime = 1.0f;
            }
            m_instance.animation.Sample();
            m_instance.animation.Stop();
        }
    }

    public static void Animate()
    {
        if ( m_instance )
        {
            m_instance.animation.Play();
        }
    }

    public static void Hide()
    {
        if ( m_instance )
        {
            m_instance.animation.Play();
            foreach ( AnimationState animState in m_instance.animation )
            {
                // Hide does the same at normalized time 0, leaving the first frame's pose.
                animState.normalizedTime = 0.0f;
            }
            m_instance.animation.Sample();
            m_instance.animation.Stop();
        }
    }

    protected void Awake()
    {
        m_instance = this;
    }
}
