using System.Collections;
using UnityEngine;


/// <summary>
/// Plays the sequence configured for the MetaState's current state, using m_altStateInfo when the
/// state index goes down and m_isBiDirectional is set.
/// </summary>
public class AnimationController : MonoBehaviour, IMetaStateControlled
{
    //Animation Control information
    public bool m_isBiDirectional = false;
    protected bool m_useAltState = false;
    protected int m_currentCoroutineID = 0;
    protected int m_prevStateIndex = 0;
    protected float m_randomDelay = 0;
    private bool m_setCurrentState = false;

    //Metastate Information based on animation controller and state bool
    public AnimationControllerInfo[] m_stateInfo = new AnimationControllerInfo[0];
    public AnimationControllerInfo[] m_altStateInfo = new AnimationControllerInfo[0];

    protected MetaState m_controller = null;
    protected bool m_delayTransition = false;
    protected bool m_allowTransition = true;

    /// <summary>
    /// Starting a sequence bumps the ID; a running coroutine compares its own ID at each check and
    /// stops once a newer one has started.
    /// </summary>
    protected int GetNewCoroutineID()
    {
        m_currentCoroutineID++;
        return m_currentCoroutineID;
    }

    protected int CurrentCoroutineID
    {
        get
        {
            return m_currentCoroutineID;
        }
    }

    /// <summary>
    /// A step whose wrap mode is Loop, Once or ClampForever does not wait, so the next step starts
    /// in the same frame; other modes wait out the clip length. An empty animation name ends the
    /// sequence after posing the last clip.
    /// </summary>
    IEnumerator _PlayAnimationSequences()
    {
        //Play Each Animation Sequence One After Another
        int id = GetNewCoroutineID();
        AnimationControllerInfo aci = CurrentStateInfo();

        for (int i = 0; i < aci.TotalAnimationSequences; i++)
        {
            //Logic that handles first time running to prevent animation glitches
            if (m_setCurrentState == false)
            {
                // On the first run the object snaps to the final pose of the last step instead of
                // playing through. If that clip is empty or uses Loop, Once or ClampForever, the
                // loop carries on from the last index and handles it normally.
                m_setCurrentState = true;
                i = aci.TotalAnimationSequences - 1;
                // a == b == false parses as (a == b) == false, so each test means the mode
                // differs.
                if (aci.m_animationName[i] != null && aci.m_animationName[i] != string.Empty && animation[aci.m_animationName[i]].wrapMode == WrapMode.Loop == false
                    && animation[aci.m_animationName[i]].wrapMode == WrapMode.Once == false && animation[aci.m_animationName[i]].wrapMode == WrapMode.ClampForever == false)
                {
                    animation.Stop();
                    animation[aci.m_animationName[i]].normalizedTime = 1f;
                    animation[aci.m_animationName[i]].weight = 1f;
                    animation[aci.m_animationName[i]].enabled = true;
                    animation.Sample();
                    animation[aci.m_animationName[i]].enabled = false;
                    animation[aci.m_animationName[i]].weight = 0f;
                    break;
                }
            }

            //If no longer the current ID stop the coroutine
            if (id != CurrentCoroutineID)
                yield break;

            // Read by the next OnMetaStateChange, where true makes that change wait for
            // AllowTransition.
            m_delayTransition = aci.m_delayTransition[i];

            //Check to see if we should still play an animation
            if (aci.m_animationName[i] != null && aci.m_animationName[i] != string.Empty)
            {
                //Check for random delay
                if (aci.m_randomDelay[i] != RandomAnimType.None)
                {
                    // Float Random.Range includes both ends.
                    m_randomDelay = Random.Range(aci.m_randomMin[i], aci.m_randomMax[i]);

                    yield return new WaitForSeconds(m_randomDelay);

                    if (id != CurrentCoroutineID)
                        yield break; //Break out of coroutine if our id no longer matches
                }

                //Check for Crossfade
                if (aci.m_crossfade[i] == true)
                {
                    animation.CrossFade(aci.m_animationName[i], aci.m_crossfadeDuration[i]);
                }
                else
                {
                    animation.Play(aci.m_animationName[i]);
                }

                //Check to see if its a wrapMode. If not wait till animation is done
                if (animation[aci.m_animationName[i]].wrapMode == WrapMode.Loop == false
                    && animation[aci.m_animationName[i]].wrapMode == WrapMode.Once == false && animation[aci.m_animationName[i]].wrapMode == WrapMode.ClampForever == false)
                {
                    if (i + 1 < aci.TotalAnimationSequences)
                    {
                        if (aci.m_crossfadeDuration[i + 1] > 0)
                        {
                            // Ends the wait early so the next crossfade overlaps this clip: a 2 s
                            // clip followed by a 0.5 s crossfade waits 1.5 s.
                            yield return new WaitForSeconds(animation[aci.m_animationName[i]].length - aci.m_crossfadeDuration[i + 1]);
                        }
                        else
                        {
                            yield return new WaitForSeconds(animation[aci.m_animationName[i]].length);
                        }
                    }
                    else
                    {
                        yield return new WaitForSeconds(animation[aci.m_animationName[i]].length);
                    }

                }
                else
                {
                    //Check for Recurring Return Animtion
                    if (animation[aci.m_animationName[i]].wrapMode == WrapMode.Loop == true && aci.m_randomDelay[i] == RandomAnimType.Recurring)
                    {
                        // Loop with Recurring repeats until a newer sequence starts: wait one
                        // length, rewind to the first frame, pause a random time, replay. Steps
                        // after it never run.
                        while (id == CurrentCoroutineID)
                        {
                            yield return new WaitForSeconds(animation[aci.m_animationName[i]].length);
                            if (id != CurrentCoroutineID)
                                yield break; //Break out of coroutine if our id no longer matches

                            //Reset the animation to return animation
                            animation.Stop();
                            animation[aci.m_animationName[i]].time = 0f;
                            animation[aci.m_animationName[i]].enabled = true;
                            animation.Sample();
                            animation[aci.m_animationName[i]].enabled = false;

                            //Give random delay
                            m_randomDelay = Random.Range(aci.m_randomMin[i], aci.m_randomMax[i]);
                            yield return new WaitForSeconds(m_randomDelay);

                            if (id != CurrentCoroutineID)
                                yield break; //Break out of coroutine if our id no longer matches
                            //Play Animation
                            animation.Play(aci.m_animationName[i]);
                        }
                    }
                }
            }
            else
            {
                //See if an animation is playing and cut it off
                animation.Stop();
                // A frame passes so Stop takes effect before the pose is sampled. Whichever branch
                // follows, the sequence ends here.
                yield return null; //give a frame to update state

                //Scan backwards till you find last set animation
                //Skip 0 because that should always be empty
                int j = i;
                bool foundLastFrame = false;
                while (j > 0)
                {
                    j--;
                    if (aci.m_animationName[j] != null && aci.m_animationName[j] != string.Empty)
                    {
                        animation[aci.m_animationName[j]].time = animation[aci.m_animationName[j]].length;
                        animation[aci.m_animationName[j]].enabled = true;
                        animation.Sample();
                        animation[aci.m_animationName[j]].enabled = false;
                        foundLastFrame = true;
                        break;
                    }
                }

                //if still didnt find last frame start scanning states from current -> home to see if there is one available there
                if (foundLastFrame == false)
                {
                    // Falls back to lower states in m_stateInfo, never the alt set, and samples
                    // the end of the latest named clip found.
                    int currentstate = Controller.State;
                    while (currentstate > 0)
                    {
                        currentstate--;
                        aci = m_stateInfo[currentstate];
                        j = aci.TotalAnimationSequences;
                        while (j > 0)
                        {
                            j--;
                            if (aci.m_animationName[j] != null && aci.m_animationName[j] != string.Empty)
                            {
                                animation[aci.m_animationName[j]].normalizedTime = 1f;
                                animation[aci.m_animationName[j]].weight = 1f;
                                animation[aci.m_animationName[j]].enabled = true;
                                animation.Sample();
                                animation[aci.m_animationName[j]].enabled = false;
                                animation[aci.m_animationName[j]].weight = 0f;
                                foundLastFrame = true;
                                yield break;
                            }
                        }
                    }
                }

                Debug.Log("Did not find Last Animation");
                yield break;
            }
        }
    }

    public MetaState Controller
    {
        get
        {
            // At runtime a found controller is cached; in the editor outside play mode it is
            // searched again on every access so hierarchy edits are picked up. A destroyed
            // controller tests false and is searched again.
            if ((Application.isEditor == false || Application.isPlaying == true) && m_controller)
                return m_controller;

            //Try to find it up our chain
            m_controller = MetaState.FindController(this.transform);
            return m_controller;
        }

        set
        {
            m_controller = value;
        }
    }

    //Allows delayed transitions
    public void AllowTransition()
    {
        if (m_allowTransition == false)
            m_allowTransition = true;
    }

    /// <summary>
    /// Polls once per frame until AllowTransition is called. Direction and state are read after the
    /// wait, so the state at release is used. One call releases every pending delay at once.
    /// </summary>
    protected IEnumerator _DelayTransition()
    {
        m_allowTransition = false;
        while (m_allowTransition == false)
        {
            yield return null;
        }

        //Check to see if we need to play alt states
        if (m_prevStateIndex > Controller.State)
        {
            m_useAltState = true;
        }
        else
        {
            m_useAltState = false;
        }

        //Run through each animation sequence
        StartCoroutine(_PlayAnimationSequences());

        //Save state for next evaluation
        m_prevStateIndex = Controller.State;
    }

    /// <summary>
    /// Changes are ignored when no controller is found or m_stateInfo has no entry for the state.
    /// </summary>
    public void OnMetaStateChange()
    {
        if (Controller == null)
        {
            Debug.LogWarning(name + " cannot handle callback without MetaState component");
            return;
        }

        if (Controller.State >= m_stateInfo.Length)
        {
            Debug.LogWarning(name + " lacks info for state " + Controller.State + ", is it synced?");
            return;
        }

        //Check to see if we need to delay transition till next cycle
        if (m_delayTransition == true)
        {
            // m_delayTransition holds the flag of the last step the previous sequence reached.
            StartCoroutine(_DelayTransition());
            return;
        }

        //If first time running start right away, if not check state
        if (m_setCurrentState == false)
        {
            Debug.Log("First time Animation Controller");
            // The first run always uses the forward set.
            StartCoroutine(_PlayAnimationSequences());
        }
        else
        {
            //Check to see if we need to play alt states
            if (m_prevStateIndex > Controller.State)
            {
                // A drop in state index marks a reverse transition.
                m_useAltState = true;
            }
            else
            {
                m_useAltState = false;
            }

            //Run through each animation sequence
            StartCoroutine(_PlayAnimationSequences());
        }

        //Save state for next evaluation
        m_prevStateIndex = Controller.State;
    }

    public void SyncToMetaState()
    {
        if (Controller != null)
        {
            Controller.StandardSync(this, ref m_stateInfo);
            Controller.StandardSync(this, ref m_altStateInfo);
        }
    }

    //Quick reference for Animation Info
    public AnimationControllerInfo CurrentStateInfo()
    {
        //If Alt states enabled and On alt states

        if (m_useAltState == true && m_isBiDirectional == true)
            return m_altStateInfo[Controller.State];

        return m_stateInfo[Controller.State];
    }

}

[System.Serializable]
public class AnimationControllerInfo : IMetaStateLinked
{
    //This is managed by the animation controller
    public int msiID = 0;

    public int StateID
    {
        get
        {
            return msiID;
        }
        set
        {
            msiID = value;
        }
    }

    //Total animations in sequence
    public int m_totalAnimationSequences = 0;

    /// <summary>
    /// Keeps the seven step lists the same length. Negative values become 0. Shrinking from 3 to 1
    /// removes indices 1 and 2 and throws if a list is shorter than the old count; growing pads
    /// with an empty name, no crossfade, zero times, None and false. Writing
    /// m_totalAnimationSequences directly skips this.
    /// </summary>
    public int TotalAnimationSequences
    {
        get
        {
            return m_totalAnimationSequences;
        }
        set
        {
            if (value < 0)
                value = 0;

            if (value < m_totalAnimationSequences)
            {
                //Remove entries that go over values
                m_animationName.RemoveRange(value, m_totalAnimationSequences - value);
                m_crossfade.RemoveRange(value, m_totalAnimationSequences - value);
                m_crossfadeDuration.RemoveRange(value, m_totalAnimationSequences - value);
                m_randomDelay.RemoveRange(value, m_totalAnimationSequences - value);
                m_randomMin.RemoveRange(value, m_totalAnimationSequences - value);
                m_randomMax.RemoveRange(value, m_totalAnimationSequences - value);
                m_delayTransition.RemoveRange(value, m_totalAnimationSequences - value);
            }
            else if (value > m_totalAnimationSequences)
            {
                //Add entries if over values
                while (m_animationName.Count < value)
                {
                    m_animationName.Add(string.Empty);
                }

                while (m_crossfade.Count < value)
                {
                    m_crossfade.Add(false);
                }

                while (m_crossfadeDuration.Count < value)
                {
                    m_crossfadeDuration.Add(0f);
                }

                while (m_randomDelay.Count < value)
                {
                    m_randomDelay.Add(RandomAnimType.None);
                }

                while (m_randomMin.Count < value)
                {
                    m_randomMin.Add(0f);
                }

                while (m_randomMax.Count < value)
                {
                    m_randomMax.Add(0f);
                }

                while (m_delayTransition.Count < value)
                {
                    m_delayTransition.Add(false);
                }
            }

            m_totalAnimationSequences = value;
        }
    }

    //Animation sequence data
    public System.Collections.Generic.List<string> m_animationName = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<bool> m_crossfade = new System.Collections.Generic.List<bool>();
    public System.Collections.Generic.List<float> m_crossfadeDuration = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<RandomAnimType> m_randomDelay = new System.Collections.Generic.List<RandomAnimType>();
    public System.Collections.Generic.List<float> m_randomMin = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> m_randomMax = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<bool> m_delayTransition = new System.Collections.Generic.List<bool>();
}
