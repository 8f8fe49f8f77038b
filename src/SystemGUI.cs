/*
 * Runs the menu system as a singleton. A stack of mode names decides which mode should show, and
 * each change to the stack starts a coroutine that fades the old mode out, switches the displayed
 * mode and fades the new one in. Each OnGUI pass first checks for profile problems and sets up
 * skin, colour and a sliding matrix. It then lets every child SystemGUIModule whose ActiveModes
 * include the displayed mode draw itself. The stack top and the displayed mode can differ while a
 * fade runs, which is why IsOpen and CurrentMode read different fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("")]
public class SystemGUI : MonoBehaviour
{
    public delegate void OnExitToTitleHandler();

    protected static SystemGUI s_instance;

    public GUISkin m_guiSkin;

    public float m_guiTransitionDuration;

    public Collider m_inputBlocker;

    public string m_titleSceneName;

    public AudioClip[] m_buttonClickSounds;

    public string[] m_adModes;

    /// <summary>
    /// The mode actually being drawn. It changes only halfway through a transition, and null means
    /// no menu is shown.
    /// </summary>
    protected string m_currentModeDisplayed;

    protected bool m_guiTransitioning;

    /// <summary>
    /// Goes from 1 to 0 while fading out and back to 1 while fading in, and drives both the alpha
    /// and the vertical slide.
    /// </summary>
    protected float m_guiFadeParam;

    protected SystemGUIModule[] m_guiModules;

    protected Stack<string> m_stateStack = new Stack<string>();

    /// <summary>
    /// Reads the displayed mode, so after the last state is popped the menu still counts as open,
    /// and blocks input, until the fade-out finishes.
    /// </summary>
    public static bool IsOpen
    {
        get
        {
            if (s_instance)
            {
                return s_instance._IsOpen;
            }

            return false;
        }
    }

    public static bool NotifyProfilesCorrupted { get; set; }

    protected string CurrentMode
    {
        get
        {
            if (m_stateStack.Count > 0)
            {
                return m_stateStack.Peek();
            }

            return null;
        }
    }

    public static event OnExitToTitleHandler OnExitToTitleCleanup;

    public static void StartMainMenu()
    {
        s_instance.PushMainMenu();
    }

    public static void StartInGameMenu()
    {
        s_instance.PushInGameMenu();
    }

    /// <summary>
    /// Centres a box vertically within a full-height column of the given width. Every call must be
    /// followed by EndFlexibleCenteredBox in the same OnGUI pass to close the vertical group and
    /// the area.
    /// </summary>
    public static void StartFlexibleCenteredBox(float width)
    {
        GUILayout.BeginArea(CenteredRectFromSize(new Vector2(width, Screenx.NormalScreen.height)));
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical(s_instance.m_guiSkin.box);
    }

    public static void EndFlexibleCenteredBox()
    {
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Works in the normalized screen space. For example, a 400 by 300 size gives a rect at ((width
    /// − 400)/2, (height − 300)/2).
    /// </summary>
    public static Rect CenteredRectFromSize(Vector2 size)
    {
        return new Rect((Screenx.NormalScreen.width - size.x) / 2f, (Screenx.NormalScreen.height - size.y) / 2f, size.x, size.y);
    }

    public static void PushState(string state)
    {
        if (s_instance)
        {
            s_instance._PushState(state);
        }
    }

    public static void PopState()
    {
        if (s_instance)
        {
            s_instance._PopState();
        }
    }

    public static void SetStateStack(params string[] newStack)
    {
        if (s_instance)
        {
            s_instance._SetStateStack(newStack);
        }
    }

    public static void OnExitToTitle()
    {
        if (SystemGUI.OnExitToTitleCleanup != null)
        {
            SystemGUI.OnExitToTitleCleanup();
        }
    }

    public static string GetCurrentMode()
    {
        if (s_instance)
        {
            return s_instance.CurrentMode;
        }

        Debug.LogError("No instance of SystemGUI");
        return null;
    }

    public static string GetTitleSceneName()
    {
        if (s_instance)
        {
            return s_instance.m_titleSceneName;
        }

        Debug.LogError("No instance of SystemGUI");
        return null;
    }

    public static GUISkin GetGUISkin()
    {
        if (s_instance)
        {
            return s_instance.m_guiSkin;
        }

        Debug.LogError("No instance of SystemGUI");
        return null;
    }

    public static void PlayButtonSound()
    {
        if (s_instance)
        {
            AudioManager.PlaySFX(s_instance.m_buttonClickSounds);
        }
        else
        {
            Debug.LogError("No instance of SystemGUI");
        }
    }

    protected virtual void TransitionTo(string newMode)
    {
        StartCoroutine(TransitionToCoroutine(newMode));
    }

    protected virtual bool _IsOpen
    {
        get
        {
            return m_currentModeDisplayed != null;
        }
    }

    protected virtual void PushMainMenu()
    {
        StartCoroutine(PushMainMenuCoroutine());
    }

    /// <summary>
    /// ProfileErrorCheck may already replace the stack, so "main" is pushed only when the stack is
    /// still empty afterwards. With no yield before the end, the whole body runs inside the
    /// StartCoroutine call.
    /// </summary>
    protected virtual IEnumerator PushMainMenuCoroutine()
    {
        ProfileManager.RefreshProfiles();
        ProfileManager.CurrentProfile = ProfileManager.GetLastProfile();
        ProfileErrorCheck();
        if (CurrentMode == null)
        {
            PushState("main");
        }

        yield break;
    }

    protected virtual void PushInGameMenu()
    {
        if (CurrentMode == null)
        {
            PushState("ingame");
        }
    }

    /// <summary>
    /// With a duration of 0.5 s, a frame at t = 0.25 gives a fade of 0.5 on the way out. A zero
    /// duration skips both loops and switches at once.
    /// </summary>
    protected virtual IEnumerator TransitionToCoroutine(string newMode)
    {
        m_guiTransitioning = true;
        float t = 0f;
        while (t < m_guiTransitionDuration)
        {
            m_guiFadeParam = Mathf.Lerp(1f, 0f, t / m_guiTransitionDuration);
            yield return null;
            t += Time.deltaTime;
        }

        m_currentModeDisplayed = newMode;
        t = 0f;
        while (t < m_guiTransitionDuration)
        {
            m_guiFadeParam = Mathf.Lerp(0f, 1f, t / m_guiTransitionDuration);
            yield return null;
            t += Time.deltaTime;
        }

        // Pins the end value, since the loop stops before t reaches the duration and would
        // otherwise leave the fade short of 1.
        m_guiFadeParam = 1f;
        m_guiTransitioning = false;
    }

    protected virtual Color GetGUIColour()
    {
        if (m_guiTransitioning)
        {
            // Alpha is doubled, so the GUI is fully opaque whenever the fade is at least 0.5; a
            // fade of 0.25 gives alpha 0.5.
            return new Color(1f, 1f, 1f, m_guiFadeParam * 2f);
        }

        return Color.white;
    }

    protected virtual void _PushState(string state)
    {
        m_stateStack.Push(state);
        TransitionTo(state);
    }

    protected virtual void _PopState()
    {
        if (m_stateStack.Count == 0)
        {
            Debug.LogError("Tried to pop empty UI stack");
            return;
        }

        // After popping, the new top becomes the target mode, or null closes the menu when the
        // stack is empty.
        m_stateStack.Pop();
        if (m_stateStack.Count > 0)
        {
            TransitionTo(m_stateStack.Peek());
        }
        else
        {
            TransitionTo(null);
        }
    }

    protected virtual void _SetStateStack(string[] newStack)
    {
        // Elements are pushed in order, so the last one ends up on top: {"main", "profiles"} shows
        // "profiles", and a later pop returns to "main". A transition starts only if the new top
        // differs from the displayed mode.
        m_stateStack.Clear();
        for (int i = 0; i < newStack.Length; i++)
        {
            m_stateStack.Push(newStack[i]);
        }

        if (m_currentModeDisplayed != CurrentMode)
        {
            TransitionTo(CurrentMode);
        }
    }

    protected virtual void Awake()
    {
        if (s_instance != null)
        {
            Debug.LogWarning("Multiple instances of SystemGUI singleton");
        }
        else
        {
            s_instance = this;
        }
    }

    protected virtual void Start()
    {
        // Modules are gathered once at start, so children added later are not drawn.
        m_guiModules = GetComponentsInChildren<SystemGUIModule>();
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnGUI()
    {
        OnGUI_Predisplay();
        bool drawn = false;
        foreach (SystemGUIModule systemGUIModule in m_guiModules)
        {
            // Every matching module draws, so several modules can share one mode.
            if (Array.Exists(systemGUIModule.ActiveModes, (string x) => x == m_currentModeDisplayed))
            {
                systemGUIModule.DrawGUI();
                drawn = true;
            }
        }

        if (!drawn && m_currentModeDisplayed != null)
        {
            StartFlexibleCenteredBox(400f);
            GUILayout.Label("Mode " + m_currentModeDisplayed + " has no GUI defined");
            EndFlexibleCenteredBox();
        }
    }

    protected virtual void OnGUI_Predisplay()
    {
        // Runs every frame while a state is set, so profile problems reroute the menu as soon as
        // they appear.
        if (CurrentMode != null)
        {
            ProfileErrorCheck();
        }

        m_inputBlocker.gameObject.active = IsOpen;
        if (IsOpen)
        {
            GUI.skin = m_guiSkin;
            // Disables controls during a fade, so buttons ignore clicks while a fade runs.
            GUI.enabled = !m_guiTransitioning;
            GUI.color = GetGUIColour();
            // Shifts by 10·(1 − fade) along y after the adjusted screen matrix, for example 5 at a
            // fade of 0.5, so modes slide as they fade.
            GUI.matrix = Matrix4x4.TRS(Vector3.up * 10f * (1f - m_guiFadeParam), Quaternion.identity, Vector3.one) * Screenx.AdjustedMatrix;
        }
    }

    protected virtual void ProfileErrorCheck()
    {
        // Checks run in priority order: corrupted profiles, then no profiles at all, then no
        // selected profile. Each branch first compares against the current mode, so that after
        // rerouting, the per-frame calls do not rebuild the stack again.
        if (NotifyProfilesCorrupted)
        {
            if (CurrentMode != "corruptedProfile")
            {
                SetStateStack(new string[] { "corruptedProfile" });
            }
        }
        else if (ProfileManager.Profiles.Length == 0)
        {
            if (CurrentMode != "profiles/createNew")
            {
                SetStateStack(new string[] { "main", "profiles/createNew" });
            }
        }
        else if (ProfileManager.CurrentProfile == null)
        {
            // Selects the first non-null profile before showing the profile list.
            foreach (UserProfile userProfile in ProfileManager.Profiles)
            {
                if (userProfile != null)
                {
                    ProfileManager.CurrentProfile = userProfile;
                    break;
                }
            }

            if (CurrentMode != "profiles")
            {
                SetStateStack(new string[] { "main", "profiles" });
            }
        }
    }

    protected virtual void StackTrace()
    {
        // Stack.ToArray lists the top first, so walking it backwards prints bottom to top, for
        // example " > main > profiles". The displayed mode goes on a second line.
        string[] states = m_stateStack.ToArray();
        string text = string.Empty;
        for (int i = states.Length - 1; i >= 0; i--)
        {
            text = text + " > " + states[i];
        }

        GUI.Label(new Rect(0f, 0f, Screen.width, 32f), text);
        GUI.Label(new Rect(0f, 32f, Screen.width, 32f), m_currentModeDisplayed ?? "NULL");
    }
}
