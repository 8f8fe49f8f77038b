/*
 * A skip button reached through static calls. It is shown or hidden by switching its layer, fading
 * its sprite between the stored UV and none, and toggling its renderer when a TextMesh is
 * attached. Releasing input over it triggers a skip, and IsHovered compares the last hovered
 * object with it. Awake records the sprite's UV and then starts the button hidden.
 */
using UnityEngine;

[AddComponentMenu("GUI/Skip Button")]
public class SkipButton : MonoBehaviour
{
    public static SkipButton m_instance;

    public float m_fadeTime;

    protected bool m_enabled = false;
    protected SpriteUV m_spriteUV;

    public static void Show()
    {
        m_instance.InstanceShow();
    }

    public static void Hide()
    {
        m_instance.InstanceHide();
    }

    public static bool IsHovered()
    {
        return HybridInput.LastHovered == m_instance.gameObject;
    }

    // Click!
    public void OnInputUp()
    {
        SkipManager.TriggerSkip();
    }

    // ======================= Private ========================
    protected void Awake()
    {
        // Each Awake replaces the static instance, so the most recently woken button receives Show
        // and Hide.
        m_instance = this;
        Sprite sprite = GetComponent<Sprite>();
        if (sprite != null)
        {
            // Captured before Hide clears the sprite, so Show can restore it later.
            m_spriteUV = sprite.m_spriteUV;
        }
        Hide(); // skip button starts off hidden
    }

    protected void InstanceShow()
    {
        Layer.SetLayerRecursive(gameObject, Layer.kDefault);
		
        m_enabled = true;
        Sprite sprite = GetComponent<Sprite>();
        // An inactive object gets the UV set at once rather than faded.
        if (gameObject.active && sprite != null)
        {
            sprite.FadeToSpriteUV(m_spriteUV, m_fadeTime);
        }
        else if (sprite != null)
        {
            sprite.SetSpriteUV(m_spriteUV);
        }

        if (GetComponent<TextMesh>() != null)
        {
            renderer.enabled = true;
        }
    }
    protected void InstanceHide()
    {		
        // The ignore layer is applied to every child as well as this object.
        Layer.SetLayerRecursive(gameObject, Layer.kIgnore);
		
        m_enabled = false;
        Sprite sprite = GetComponent<Sprite>();
        if (gameObject.active && sprite != null)
        {
            sprite.FadeToSpriteUV(null, m_fadeTime);
        }
        else if (sprite != null)
        {
            sprite.SetSpriteUV(null);
        }

        if (GetComponent<TextMesh>() != null)
        {
            renderer.enabled = false;
        }
    }
}
