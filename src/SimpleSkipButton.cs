/*
 * Releasing input over this object triggers a skip through SkipManager.
 */
using UnityEngine;

[AddComponentMenu("GUI/Skip Button (Simple)")]
public class SimpleSkipButton : MonoBehaviour
{
    public void OnInputUp()
    {
        SkipManager.TriggerSkip();
    }
}
