/*
 * Defines the menu windows that SystemGUI draws. Each module names the modes it answers to through
 * ActiveModes, and SystemGUI calls its DrawGUI from OnGUI while one of those modes is displayed,
 * after setting the skin and matrix. Windows are sized from fixed dimensions in the shared skin,
 * and the fixed-position buttons carry no text, taking their look from skin styles. Navigation
 * goes only through SystemGUI's stack calls: popping returns to the mode below, pushing layers a
 * mode on top, and SetStateStack replaces the whole path.
 */
using UnityEngine;

/// <summary>
/// Notice window for the "CELocked" mode, closed by popping back to whatever mode opened it.
/// </summary>
public class CELockedWindow : SystemGUIModule
{
    [Localizable]
    public const string kCELockedKey = "Complete the main game to unlock the bonus content.";

    [SerializeField]
    protected float m_width;

    public override string[] ActiveModes
    {
        get
        {
            return new string[] { "CELocked" };
        }
    }

    public override void DrawGUI()
    {
        GUISkin skin = SystemGUI.GetGUISkin();
        // The window rect comes from the style's fixed width and height, centred in the normalized
        // screen.
        GUILayout.BeginArea(SystemGUI.CenteredRectFromSize(new Vector2(skin.GetStyle("GenericContinue_Window").fixedWidth, skin.GetStyle("GenericContinue_Window").fixedHeight)));
        GUILayout.BeginVertical(skin.GetStyle("GenericContinue_Window"));
        GUILayout.Space(140f);
        // The label width is fixed at the window width minus 20, for example 580 for a 600-wide
        // window.
        GUILayout.Label(LocalText.Get(kCELockedKey), skin.GetStyle("GenericContinue_Text"), GUILayout.Width(skin.GetStyle("GenericContinue_Window").fixedWidth - 20f));
        GUILayout.EndVertical();
        GUILayout.EndArea();
        // Drawn after EndArea with GUI.Button, so its rect is in the space set by SystemGUI's
        // matrix, not relative to the window area.
        if (GUI.Button(new Rect(435f, 487f, skin.GetStyle("GenericContinue_Button").fixedWidth, skin.GetStyle("GenericContinue_Button").fixedHeight), string.Empty, skin.GetStyle("GenericContinue_Button")))
        {
            SystemGUI.PopState();
        }
    }
}
/// <summary>
/// Shown in the "corruptedProfile" mode, which SystemGUI forces while its corrupted flag is set.
/// </summary>
public class CorruptProfileWindow : SystemGUIModule
{
    [Localizable]
    public const string kCorruptProfileKey = "One or more profiles are corrupted. The corrupted profiles have been lost.";

    [Localizable]
    public const string kOkKey = "Ok";

    public override string[] ActiveModes
    {
        get
        {
            return new string[] { "corruptedProfile" };
        }
    }

    public override void DrawGUI()
    {
        GUISkin skin = SystemGUI.GetGUISkin();
        GUILayout.BeginArea(SystemGUI.CenteredRectFromSize(new Vector2(skin.GetStyle("GenericContinue_Window").fixedWidth, skin.GetStyle("GenericContinue_Window").fixedHeight)));
        GUILayout.BeginVertical(skin.GetStyle("GenericContinue_Window"));
        GUILayout.Space(140f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        // Unlike the CELocked window, the label is indented by 20 inside a horizontal group and
        // narrowed by 50.
        GUILayout.Label(LocalText.Get(kCorruptProfileKey), skin.GetStyle("GenericContinue_Text"), GUILayout.Width(skin.GetStyle("GenericContinue_Window").fixedWidth - 50f));
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();
        if (GUI.Button(new Rect(435f, 487f, skin.GetStyle("GenericContinue_Button").fixedWidth, skin.GetStyle("GenericContinue_Button").fixedHeight), string.Empty, skin.GetStyle("GenericContinue_Button")))
        {
            // The flag is cleared first; otherwise SystemGUI's per-frame profile check would put
            // "corruptedProfile" straight back on the stack.
            SystemGUI.NotifyProfilesCorrupted = false;
            // With a profile still selected, the stack is reset to just the main menu.
            if (ProfileManager.CurrentProfile != null)
            {
                SystemGUI.SetStateStack(new string[] { "main" });
                return;
            }

            if (ProfileManager.Profiles.Length > 0)
            {
                // With no selection, the first non-null profile is picked and the profile list is
                // shown over the main menu. With no profiles left, the "profiles/createNew" mode
                // is shown instead.
                foreach (UserProfile userProfile in ProfileManager.Profiles)
                {
                    if (userProfile != null)
                    {
                        ProfileManager.CurrentProfile = userProfile;
                        break;
                    }
                }

                SystemGUI.SetStateStack(new string[] { "main", "profiles" });
            }
            else
            {
                SystemGUI.SetStateStack(new string[] { "main", "profiles/createNew" });
            }
        }
    }
}
/// <summary>
/// Difficulty page of the options. Each setting is a row of buttons in which the current choice is
/// drawn with an _AlwaysOn style, and clicks write straight to DifficultyManager's statics.
/// </summary>
public class DifficultyMenu : SystemGUIModule
{
    public override string[] ActiveModes
    {
        get
        {
            return new string[] { "difficulty" };
        }
    }

    public override void DrawGUI()
    {
        GUISkin skin = SystemGUI.GetGUISkin();
        GUILayout.BeginArea(SystemGUI.CenteredRectFromSize(new Vector2(skin.GetStyle("Difficulty_Window").fixedWidth, skin.GetStyle("Difficulty_Window").fixedHeight)));
        GUILayout.BeginVertical(skin.GetStyle("Difficulty_Window"));
        GUILayout.BeginHorizontal();
        // Popping before pushing swaps this page for "settings" at the same stack depth, so a
        // later pop from settings goes back to the mode below rather than here.
        if (GUILayout.Button(string.Empty, skin.GetStyle("Options_SettingsButton")))
        {
            SystemGUI.PlayButtonSound();
            SystemGUI.PopState();
            SystemGUI.PushState("settings");
        }

        // Tab marking this page; its click result is ignored.
        GUILayout.Button(string.Empty, skin.GetStyle("Options_DifficultyButton_AlwaysOn"));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        // The highlighted and the plain button call the same setter, so clicking the current
        // difficulty applies it again.
        if (DifficultyManager.GetDifficulty() == DifficultyType.Casual)
        {
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_CasualButton_AlwaysOn")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.SetDefault();
            }
        }
        else if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_CasualButton")))
        {
            SystemGUI.PlayButtonSound();
            DifficultyManager.SetDefault();
        }

        if (DifficultyManager.GetDifficulty() == DifficultyType.Advanced)
        {
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_AdvancedButton_AlwaysOn")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.SetAdvanced();
            }
        }
        else if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_AdvancedButton")))
        {
            SystemGUI.PlayButtonSound();
            DifficultyManager.SetAdvanced();
        }

        if (DifficultyManager.GetDifficulty() == DifficultyType.Custom)
        {
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_CustomButton_AlwaysOn")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.SetCustom();
            }
        }
        else if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_CustomButton")))
        {
            SystemGUI.PlayButtonSound();
            DifficultyManager.SetCustom();
        }

        GUILayout.EndHorizontal();
        GUILayout.Space(22f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(330f);
        // GUILayout.Toggle returns the new state, so a mismatch with the stored value means the
        // user clicked, and the flag is then flipped.
        if (DifficultyManager.s_tutorialsEnabled != GUILayout.Toggle(DifficultyManager.s_tutorialsEnabled, string.Empty))
        {
            SystemGUI.PlayButtonSound();
            DifficultyManager.s_tutorialsEnabled = !DifficultyManager.s_tutorialsEnabled;
        }

        GUILayout.EndHorizontal();
        GUILayout.Space(2f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(330f);
        if (DifficultyManager.s_glintsEnabled != GUILayout.Toggle(DifficultyManager.s_glintsEnabled, string.Empty))
        {
            SystemGUI.PlayButtonSound();
            DifficultyManager.s_glintsEnabled = !DifficultyManager.s_glintsEnabled;
        }

        GUILayout.EndHorizontal();
        GUILayout.Space(61f);
        GUILayout.BeginHorizontal();
        // Hint recharge is matched exactly against the slow and medium times. Any other value,
        // including the fast time, takes the last branch and shows fast as selected.
        if (DifficultyManager.s_hintRecharge == DifficultyManager.s_slowHintTime)
        {
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_HintRecharge_FastButton")))
            {
                SystemGUI.PlayButtonSound();
                // Buttons store the DifficultyManager preset fields themselves, so the equality
                // tests above match on the next frame.
                DifficultyManager.s_hintRecharge = DifficultyManager.s_fastHintTime;
            }

            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_HintRecharge_MediumButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_hintRecharge = DifficultyManager.s_mediumHintTime;
            }

            // The selected option is drawn without a handler, so clicking it changes nothing.
            GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_HintRecharge_SlowButton_AlwaysOn"));
        }
        else if (DifficultyManager.s_hintRecharge == DifficultyManager.s_mediumHintTime)
        {
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_HintRecharge_FastButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_hintRecharge = DifficultyManager.s_fastHintTime;
            }

            GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_HintRecharge_MediumButton_AlwaysOn"));
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_HintRecharge_SlowButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_hintRecharge = DifficultyManager.s_slowHintTime;
            }
        }
        else
        {
            GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_HintRecharge_FastButton_AlwaysOn"));
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_HintRecharge_MediumButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_hintRecharge = DifficultyManager.s_mediumHintTime;
            }

            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_HintRecharge_SlowButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_hintRecharge = DifficultyManager.s_slowHintTime;
            }
        }

        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        // Minigame time is matched against the short and long presets. Any other value shows "off"
        // as selected, and choosing off stores 0.
        if (DifficultyManager.s_minigameTime == DifficultyManager.s_minigameShortTime)
        {
            GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_SkipRecharge_ShortButton_AlwaysOn"));
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_SkipRecharge_LongButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_minigameTime = DifficultyManager.s_minigameLongTime;
            }

            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_SkipRecharge_OffButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_minigameTime = 0f;
            }
        }
        else if (DifficultyManager.s_minigameTime == DifficultyManager.s_minigameLongTime)
        {
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_SkipRecharge_ShortButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_minigameTime = DifficultyManager.s_minigameShortTime;
            }

            GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_SkipRecharge_LongButton_AlwaysOn"));
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_SkipRecharge_OffButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_minigameTime = 0f;
            }
        }
        else
        {
            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_SkipRecharge_ShortButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_minigameTime = DifficultyManager.s_minigameShortTime;
            }

            if (GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_SkipRecharge_LongButton")))
            {
                SystemGUI.PlayButtonSound();
                DifficultyManager.s_minigameTime = DifficultyManager.s_minigameLongTime;
            }

            GUILayout.Button(string.Empty, skin.GetStyle("Difficulty_SkipRecharge_OffButton_AlwaysOn"));
        }

        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();
        // OK saves both the global settings and the current profile before popping back.
        if (GUI.Button(new Rect(647f, 492f, skin.GetStyle("General_OK_Button").fixedWidth, skin.GetStyle("General_OK_Button").fixedHeight), string.Empty, skin.GetStyle("General_OK_Button")))
        {
            SystemGUI.PlayButtonSound();
            GameSettings.SaveSettings();
            ProfileManager.CurrentProfile.Save();
            SystemGUI.PopState();
        }
    }
}
/// <summary>
/// Pause menu for the "ingame" mode, which StartInGameMenu pushes only when the stack is empty.
/// </summary>
public class InGameMenu : SystemGUIModule
{
    public override string[] ActiveModes
    {
        get
        {
            return new string[] { "ingame" };
        }
    }

    public override void DrawGUI()
    {
        GUISkin skin = SystemGUI.GetGUISkin();
        GUILayout.BeginArea(SystemGUI.CenteredRectFromSize(new Vector2(skin.GetStyle("InGame_Menu").fixedWidth, skin.GetStyle("InGame_Menu").fixedHeight)));
        // An empty vertical group draws just the window background; the buttons are placed at
        // fixed positions outside the area.
        GUILayout.BeginVertical(skin.GetStyle("InGame_Menu"));
        GUILayout.EndVertical();
        GUILayout.EndArea();
        if (GUI.Button(new Rect(446f, 339f, skin.GetStyle("InGame_OptionsOver").fixedWidth, skin.GetStyle("InGame_OptionsOver").fixedHeight), string.Empty, skin.GetStyle("InGame_OptionsOver")))
        {
            SystemGUI.PlayButtonSound();
            // Pushed on top, so leaving settings with a pop returns to this menu.
            SystemGUI.PushState("settings");
        }

        if (GUI.Button(new Rect(478f, 385f, skin.GetStyle("InGame_ExitOver").fixedWidth, skin.GetStyle("InGame_ExitOver").fixedHeight), string.Empty, skin.GetStyle("InGame_ExitOver")))
        {
            SystemGUI.PlayButtonSound();
            // Pops the menu, runs the exit-to-title cleanup handlers, then loads the title scene
            // named on SystemGUI.
            SystemGUI.PopState();
            SystemGUI.OnExitToTitle();
            SceneLoader.LoadSceneThroughBlack(SystemGUI.GetTitleSceneName());
        }

        if (GUI.Button(new Rect(436f, 449f, skin.GetStyle("InGame_ResumeOver").fixedWidth, skin.GetStyle("InGame_ResumeOver").fixedHeight), string.Empty, skin.GetStyle("InGame_ResumeOver")))
        {
            SystemGUI.PlayButtonSound();
            // If "ingame" was the only state, the pop fades to null and closes the menu.
            SystemGUI.PopState();
        }
    }
}
