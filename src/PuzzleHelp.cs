using UnityEngine;

// A helper button that triggers the activation of hint panels
[AddComponentMenu("GUI/Puzzle Help Button")]
public class PuzzleHelp : Button3D
{
    /// <summary>
    /// Singleton; only the first instance gets display updates from RegisteredPuzzle.
    /// </summary>
    static PuzzleHelp s_instance;
    static Puzzle s_currentPuzzle;

    // There can be only one loaded at a time
    public static Puzzle RegisteredPuzzle
    {
        get { return s_currentPuzzle; }
        set
        {
            // A puzzle may register before Awake; Awake then calls UpdateDisplay itself.
            s_currentPuzzle = value;
            // wait for Awake to set s_instance
            if (s_instance)
            {
                s_instance.UpdateDisplay();
            }
        }
    }

    // Discourage calling function directly, to remind
    // you to set RegisteredPuzzle
    void OnButtonPressed()
    {
        if (RegisteredPuzzle != null)
        {
            RegisteredPuzzle.OnHelpRequest();
        }
    }

    void UpdateDisplay()
    {
        // Inactive objects are not moved; the position is set again on level load or the next
        // registration.
        if (gameObject.active)
        {
            // puzzle is null or help isn't available for this puzzle
            // since button position is fixed in screen position,
            // we need to move it to a useless place instead of hiding it.
            if (RegisteredPuzzle == null || !RegisteredPuzzle.HelpAvailable) 
            {
                // Moved 500 units to the right, out of view, and put back to the stored spot when
                // help becomes available.
                transform.position = m_originalPosition + Vector3.right * 500.0f;
            }
            else
            {
                transform.position = m_originalPosition;
            }
        }
    }

    void OnLevelWasLoaded()
    {
        UpdateDisplay();
    }

    Vector3 m_originalPosition;
    void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }
        else
        {
            Debug.LogWarning("Multiple instances of PuzzleHelp");
        }

        // This has to be stored before UpdateDisplay so the offset is taken from the real start
        // position.
        m_originalPosition = transform.position;
        UpdateDisplay();
    }
}
