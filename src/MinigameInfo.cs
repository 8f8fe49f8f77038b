/*
 * Serializable record for one minigame: an id, completion and enabled flags, and an optional
 * action queue. Available mirrors enabled, and HasActionQueue is true when aq is set.
 */
using UnityEngine;

[System.Serializable]
public class MinigameInfo
{
    public int msiID;
    public bool completed;
    public ActionQueue aq;
    public bool enabled = true;

    public bool Available { get { return enabled; } }

    public bool HasActionQueue 
    {
        get
        {
            if (aq != null)
            {
                return true;
            }
            return false;
        }
    }

}
