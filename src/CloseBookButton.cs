/*
 * Closes the journal when released.
 */
using UnityEngine;

[AddComponentMenu("GUI/Close Book Button")]
public class CloseBookButton : MonoBehaviour
{
    protected void OnInputUp()
    {
        Book.Open = false;
    }
}
