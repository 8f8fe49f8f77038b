/*
 * Singleton box that is shown by moving it to the origin and hidden by moving it away, with access
 * through the static Open flag. Setting Open plays the open or close sound only on a real change.
 * Showing broadcasts ShowNewElements to the children, which may call PlayNewElementSound; that
 * sound plays at most once per opening because hiding resets its flag. Awake hooks exit-to-title
 * cleanup, closes the box on hints and suppresses interaction tips while the box is open.
 */
using UnityEngine;
using System.Collections;

public class PuppetBox : MonoBehaviour
{
    public AudioClip m_boxOpenSound;
    public AudioClip m_boxCloseSound;
    public AudioClip m_newElementSound;

	public ActionQueue m_actionQueueOnOpen;

	static PuppetBox m_instance;
	/// <summary>
	/// Visibility is static, so it is shared across instances, and only m_instance's helpers change
	/// it.
	/// </summary>
	static bool m_bVisible;
	public static bool Open 
	{ 
		get { return m_bVisible; } 
		// Assigning the current value does nothing, so repeated closes don't replay the sound.
		set 
		{ 
			// open it if it's not open
			if(value && !m_bVisible)
			{
                if (m_instance.m_boxOpenSound)
                {
                    AudioManager.PlaySFX(m_instance.m_boxOpenSound);
                }
				m_instance.ShowBox();
			}
			// close it if it is currently open
			if(!value && m_bVisible)
			{
                if (m_instance.m_boxCloseSound)
                {
                    AudioManager.PlaySFX(m_instance.m_boxCloseSound);
                }
				m_instance.HideBox();
			}
		}
	}

	// Hide the PuppetBox (useful for demo levels)
	public static void ResetAndHide()
	{
		// Either branch hides the box without playing the close sound.
		if(m_bVisible)
			m_instance.HideBox();
		else
			m_instance.HideBoxImmediately();
	}

    // This method is called whenever a new element arrives in the box.
    // Using a method instead of the StateBool callbacks ensures that this sound plays
    // only once when opening the box (as opposed to whenever some new element arrives)
    bool m_bPlayedNewElementSound;
    public static void PlayNewElementSound()
    {
        if (m_instance.m_bPlayedNewElementSound)
        {
            return;
        }

        if (m_instance.m_newElementSound)
        {
            AudioManager.PlaySFX(m_instance.m_newElementSound);
        }

        m_instance.m_bPlayedNewElementSound = true;
    }

    protected void Awake()
    {
        if (m_instance != null)
        {
            Debug.LogWarning("Multiple instances of PuppetBox singleton.");
        }
        else
        {
            m_instance = this;
        }

		SystemGUI.OnExitToTitleCleanup += ResetAndHide;
		HintStatus.OnHint += delegate()
		{
			Open = false;
		};
		
		// The delegate reads Open each time it is asked, so tips are suppressed only while the box
		// is showing.
		InteractTip.Suppressors.Add(delegate(){ return Open; });

		HideBoxImmediately();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

	
	
	// helpers
	
    private void ShowBox()
    {
        m_bVisible = true;
		// Showing is instant: the box jumps to the origin at its current depth before the children
		// are told to reveal new elements.
		m_instance.transform.position = new Vector3(0, 0, m_instance.transform.position.z);
		gameObject.BroadcastMessage("ShowNewElements");
    }

    private void HideBox()
    {
        m_bVisible = false;
		// Hiding moves the box to 1024,768 and rearms the new-element sound for the next opening.
		m_instance.transform.position = new Vector3(1024, 768, m_instance.transform.position.z);
        m_bPlayedNewElementSound = false;
    }
	
	private void HideBoxImmediately()
	{
		m_bVisible = false;
		m_instance.transform.position = new Vector3(1024, 768, m_instance.transform.position.z);
		m_bPlayedNewElementSound = false;
	}
	
	/// <summary>
	/// Slides the box from half a screen right and down to the origin over 0.3 seconds while the
	/// skippable lockout is held, then broadcasts ShowNewElements.
	/// </summary>
	IEnumerator _ShowingBox()
	{
		SkippableLockout.Add();
		
		float scale = 0;
		float duration = 0.3f;
		float startTime = Time.time;
		Vector3 endPos = new Vector3(0, 0, transform.localPosition.z);
		// On a 1024x768 screen, for example, the slide starts at 512,-384.
		Vector3 startPos = new Vector3(Screen.width / 2.0f, -Screen.height / 2.0f, transform.localPosition.z);
		
		while(Time.time < startTime + duration) 
		{
			scale = (Time.time - startTime) / duration;
			transform.localPosition = Vector3.Lerp(startPos, endPos, scale);
			yield return null;
		}
		
		transform.localPosition = endPos;
		
		SkippableLockout.Subtract();
			
		gameObject.BroadcastMessage("ShowNewElements");
	}
	
	IEnumerator _HidingBox()
	{
		SkippableLockout.Add();
		
		float scale = 0;
		float duration = 0.2f;
		float startTime = Time.time;
		
		while(Time.time < startTime + duration) 
		{
			// The scale shrinks linearly from 1 to 0 over 0.2 seconds: at 0.1 seconds it is 0.5.
			scale = 1.0f - Mathf.Lerp(0, 1, (Time.time - startTime) / duration);
			transform.localScale = new Vector3(scale, scale, 1);
			yield return null;
		}
		
		transform.localScale = new Vector3(0, 0, 1);
		m_instance.transform.position = new Vector3(1024, 768, m_instance.transform.position.z);
        m_bPlayedNewElementSound = false;
		
		SkippableLockout.Subtract();
	}
		
	
}
