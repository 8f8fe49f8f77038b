/*
 * Fades a GUI item between clear and its starting color as GameGUIManager.Visible changes. It also
 * shows or hides any OnGUIText on the object and moves it to the ignore layer while the GUI is not
 * interactive.
 */
using UnityEngine;

[AddComponentMenu("GUI/Fading GUI Item")]
public class FadingGUIItem : GameGUIItem
{
    [SerializeField]
    protected float m_fadeTime = 0.35f;

    protected Color m_startColor;
    protected float m_fadeParam;

    protected virtual void Start()
    {
        m_startColor = renderer.material.color;
    }

    protected override void Update()
    {
        // The fade value changes by deltaTime / m_fadeTime per frame, so a full fade takes about
        // 0.35 s by default. It starts at 0, so the item fades in.
        if (GameGUIManager.Visible == true) m_fadeParam = Mathf.Min(1.0f, m_fadeParam + Time.deltaTime / m_fadeTime);
        else m_fadeParam = Mathf.Max(0.0f, m_fadeParam - Time.deltaTime / m_fadeTime);

        if (renderer) renderer.material.color = Color.Lerp(Color.clear, m_startColor, m_fadeParam);

		OnGUIText text = GetComponent<OnGUIText>();
		if (text)
			text.Visible = GameGUIManager.Visible && !FullscreenFader.Visible;

        gameObject.layer = GameGUIManager.Interactive ? Layer.kDefault : Layer.kIgnore;
    }
}
