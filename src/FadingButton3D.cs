/*
 * Fading button that sends OnButtonPressed on release, but only while the GUI is interactive.
 */
using UnityEngine;

[AddComponentMenu("GUI/Fading Button 3D")]
public class FadingButton3D : FadingGUIItem
{
    private void OnInputUp()
    {
        if (GameGUIManager.Interactive == true) SendMessage("OnButtonPressed");
    }
}
