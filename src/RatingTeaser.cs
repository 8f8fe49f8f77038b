/*
 * Shows a rating prompt that takes over from the system menus. ShowTeaser empties the SystemGUI
 * state stack, enables this object's renderer and logs an analytics event. OnGUI then draws the
 * localized text with two buttons, and dismissing the prompt hides it and asks SystemGUI to start
 * the main menu again. The single instance registers itself in Awake and clears itself on destroy,
 * so ShowTeaser does nothing while none exists.
 */
using UnityEngine;

[AddComponentMenu("GUI/RatingTeaser")]
public class RatingTeaser : MonoBehaviour
{
    [Localizable]
    public const string kNotNowText = "Not Now";

    [Localizable]
    public const string kRateText = "Rate";

    protected const string kAdapterClass = "com.torreno.primate.BFGLibAdapter";

    protected const string kAdapterMethod = "setCallbackNames";

    protected static RatingTeaser m_instance;

    public TaggedText m_teaserText;

    public GUISkin m_skin;

    public Rect m_boxRect;

    protected bool m_showing;

    public static void ShowTeaser()
    {
        if (m_instance)
        {
            // Clearing the stack makes SystemGUI fade its displayed mode to null, so no menu mode
            // stays on screen behind the teaser.
            SystemGUI.SetStateStack(new string[0]);
            m_instance.m_showing = true;
            m_instance.renderer.enabled = true;
            BFGLib.FlurryEvent("Rating teaser");
        }
    }

    /// <summary>
    /// Forwards to the parameterless overload and ignores its argument.
    /// </summary>
    public static void ShowTeaser(string unused)
    {
        RatingTeaser.ShowTeaser();
    }

    protected void Awake()
    {
        m_instance = this;
    }

    protected void OnDestroy()
    {
        m_instance = null;
    }

    protected void OnGUI()
    {
        if (m_showing)
        {
            GUI.skin = m_skin;
            GUI.matrix = Screenx.AdjustedMatrix;
            GUILayout.BeginArea(m_boxRect, GUI.skin.box);
            GUILayout.Label(LocalText.Get(m_teaserText.text));
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            if (GUILayout.Button(LocalText.Get(kNotNowText)))
            {
                StopShowing();
            }

            GUILayout.FlexibleSpace();
            if (GUILayout.Button(LocalText.Get(kRateText)))
            {
            }

            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }

    protected void StopShowing()
    {
        m_showing = false;
        renderer.enabled = false;
        SystemGUI.StartMainMenu();
    }
}
