/*
 * Adds a localized Credits entry to a signup menu's button list in Awake. When the entry is
 * clicked during GUI layout, it pops the current system GUI state and then loads the configured
 * credits scene through a black transition.
 */
using UnityEngine;

public class CreditsButton : MonoBehaviour
{
    [Localizable]
    public const string kCreditsButtonKey = "Credits";

    [SerializeField]
    protected SystemGUIMenuSignup m_menu;
    [SerializeField]
    protected string m_creditsScene;

    // =========== Private helpers =============
    protected void Button()
    {
        if (GUILayout.Button(LocalText.Get(kCreditsButtonKey)))
        {
            SystemGUI.PopState();
            SceneLoader.LoadSceneThroughBlack(m_creditsScene);
        }
    }

    // ============= Unity Callbacks ============
    protected void Awake()
    {
        m_menu.menu.AddButton(Button, m_menu.drawOrder);
    }
}
