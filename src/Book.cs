/*
 * Keeps a single journal book whose pages unlock from state flags. OnStateChange gives each newly
 * true page a recency number, and SortJournalPages orders the pages by that number into
 * m_journalsDisplaySorted and sets m_maxPage to the last unlocked index. The Page setter
 * instantiates the prefab for the current sorted entry and refreshes the arrow buttons. Opening
 * and closing go through the static Open property, which plays a sound and runs a scale animation
 * coroutine that holds SkippableLockout while it runs. Recency values are saved and loaded as
 * strings in m_journalPageData order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu("")]
public class Book : MonoBehaviour, IStateListener, IProfileData
{
	public AudioClip m_bookOpenSound;
	public AudioClip m_bookCloseSound;
	public AudioClip[] m_pageTurnSound;
	
    public GameObject m_journalItems;
    public GUISkin m_guiSkin;

	public JournalPageData[] m_journalPageData;
	/// <summary>
	/// Sorted copy rebuilt by SortJournalPages; Page indexes into this array, not into
	/// m_journalPageData.
	/// </summary>
	protected JournalPageData[] m_journalsDisplaySorted;

	public BookPageButton m_pageLeftButton;
	public BookPageButton m_pageRightButton;
	
	protected int m_currentPage = 0;
	/// <summary>
	/// Index of the last unlocked entry in the sorted array, or 0 when none are unlocked.
	/// </summary>
	protected int m_maxPage = 0;
	
	protected static bool m_bookVisibility = false;
	protected static Book m_instance = null;
	protected static GameObject m_currentPageObject = null;
	/// <summary>
	/// Set when an entry unlocks or a profile loads, so the next ShowBook jumps to the last page.
	/// </summary>
	protected static bool m_newJournalPage = false;
    
    public static bool Open
    {
		get
		{
			return m_bookVisibility;
		}
		set
		{
			if (m_instance == null)
			{
				Debug.LogWarning("Trying to open/close book, but there's no instance yet.");
			}
			// Acts only on a real change, so setting the current value again plays no sound and
			// starts no animation.
			if (value == true && m_bookVisibility == false)
			{
				AudioManager.PlaySFX(m_instance.m_bookOpenSound);
				ShowBook();
			}
			if (value == false && m_bookVisibility == true)
			{
				AudioManager.PlaySFX(m_instance.m_bookCloseSound);
				HideBook();
			}
		}
    }
    public static Transform InstanceTransform
    {
    	get
    	{
    		return m_instance.transform;
    	}
    }
	public string FileName
	{
		get
		{
			return "journal";
		}
	}
	protected int Page
	{
		get
		{
			return m_currentPage;
		}
		set
		{
			m_currentPage = value;
			// The value is stored even when out of range; in that case the current page object is
			// destroyed and nothing replaces it.
			if (m_currentPage >= 0 && m_currentPage <= m_maxPage)
			{
				LoadJournalPage(m_journalsDisplaySorted[m_currentPage]);
			}
			else
			{
				LoadJournalPage(null);
			}
			CheckPageButtons();
		}
	}
	
	public static void ResetAndHide()
	{
		if (m_instance != null)
		{
			m_instance.LoadJournalPage(null);
			HideBookImmediately();
		}
	}
	public static void ShowMostRecentJournalEntry()
	{
		m_instance.Page = m_instance.m_maxPage;
	}
	public static void NextPage()
	{
		// Not clamped here; stepping past either end leaves an empty page, as the Page setter
		// shows.
		m_instance.Page = m_instance.Page + 1;
	}
	public static void PrevPage()
	{
		m_instance.Page = m_instance.Page - 1;
	}
	
	private static void HideBookImmediately()
	{
		m_bookVisibility = false;
		// Deactivates the whole hierarchy, then turns only the root back on, so the pages stay
		// hidden while this component can still run coroutines.
		m_instance.gameObject.SetActiveRecursively(false);
		m_instance.gameObject.active = true;
	}
	private static void HideBook()
	{
		m_bookVisibility = false;
		m_instance.StartCoroutine(m_instance._HidingBook());
	}
	private static void ShowBook()
	{
		m_bookVisibility = true;
		m_instance.gameObject.SetActiveRecursively(true);
		// Recomputes recency first, so entries unlocked while the book was hidden count before the
		// jump to the last page.
		m_instance.OnStateChange();
		if (m_newJournalPage == true)
		{
			ShowMostRecentJournalEntry();
			m_newJournalPage = false;
		}
		
		// Clear new entry notification.
		BookButton.ClearNewEntryNotification();
		
		// Wake up animations.
		SpriteAnimation[] spriteAnimations = m_instance.gameObject.GetComponentsInChildren<SpriteAnimation>();
		foreach (SpriteAnimation spriteAnimation in spriteAnimations)
		{
			spriteAnimation.Play();
		}
		
		m_instance.StartCoroutine(m_instance._ShowingBook());
	}
	
	private IEnumerator _ShowingBook()
	{
		// Paired with Subtract at the end of the animation; the lock lasts the 0.3 s of scaling.
		SkippableLockout.Add();
		
		Debug.Log("Book::_ShowingBook()");
        
        float scale = 0;
        float duration = 0.3f;

        float startTime = Time.time;
        
        Vector3 endPos = new Vector3(0, 0, transform.position.z);
        Vector3 startPos = new Vector3(Screen.width / 2f, -Screen.height / 2f, transform.position.z);
        
        while (Time.time < startTime + duration)
		{
        	// Scale goes from 0 to 1 while the position moves from startPos to endPos; the final
        	// lines snap both to exact values.
        	scale = Mathf.Lerp(0, 1, (Time.time - startTime) / duration);
        	transform.localScale = new Vector3(scale, scale, 1);
			
			scale = (Time.time - startTime) / duration;
			
			transform.position = Vector3.Lerp(startPos, endPos, scale);
            yield return null;
		}

        transform.localScale = new Vector3(1, 1, 1);
		transform.position = endPos;
		
		m_instance.gameObject.SetActiveRecursively(true);
		
		SkippableLockout.Subtract();
	}
	private IEnumerator _HidingBook()
	{
		SkippableLockout.Add();

        float scale = 0;
        float duration = 0.2f;

        float startTime = Time.time;
		
		while (Time.time < startTime + duration)
		{
        	// Scale goes from 1 down to 0 over 0.2 s.
        	scale = 1 - Mathf.Lerp(0, 1, (Time.time - startTime) / duration);
        	transform.localScale = new Vector3(scale, scale, 1);
            yield return null;
		}

        transform.localScale = new Vector3(0, 0, 1);
		
		m_instance.gameObject.SetActiveRecursively(false);
		m_instance.gameObject.active = true;
		
		SkippableLockout.Subtract();
	}
    
    public void OnStateChange()
	{
		for (int i = 0; i < m_journalPageData.Length; i++)
		{
			JournalPageData jpd = m_journalPageData[i];
			// Pages with no state variable are always shown, with recency 0. Unlocked pages get at
			// least 1, so these sort ahead of them.
			if (jpd.m_var == null)
			{
				jpd.Recency = 0;
				continue;
			}
			
			// A false variable locks the page again with recency -1.
			if (jpd.m_var.Value == false)
			{
				jpd.Recency = -1;
			}
			else if (jpd.Recency < 0)
			{
				jpd.Recency = m_maxPage + 1;
				// No notification or jump while a save is being loaded.
				if (StateManager.Loading == false)
				{
					m_newJournalPage = true;
					BookButton.ItemAddedToJournal();
				}
				++m_maxPage;
			}
		}
		SortJournalPages();
	}
	
	public string[] SaveToStrings()
	{
		// Order matches m_journalPageData, and LoadFromStrings writes back by the same index, so
		// the inspector array order must not change between save and load.
		string[] strings = new string[m_journalPageData.Length];
		for (int i = 0; i < m_journalPageData.Length; ++i)
		{
			strings[i] = m_journalPageData[i].Recency.ToString();
		}
		return strings;
	}
	public void LoadFromStrings(string[] strings)
	{
		ResetAndHide();
		for (int i = 0; i < strings.Length; ++i)
		{
			// int.Parse throws on text that is not a number, and more strings than pages throws on
			// indexing.
			m_journalPageData[i].Recency = int.Parse(strings[i]);
		}
		// Opening the book after a load shows the last page.
		m_newJournalPage = true;
		SortJournalPages();
	}
	
    protected void Awake()
    {
    	// Only the first Book becomes the instance; later ones still register profile data and
    	// handlers.
    	if (m_instance != null)
    	{
    		Debug.LogWarning("Multiple instances of Book singleton.");
    	}
    	else
    	{
    		m_instance = this;
    	}
    	UserProfile.RegisterData(this);
		SystemGUI.OnExitToTitleCleanup += ResetAndHide;
		
		HintStatus.OnHint += delegate{Open = false;};
		
		InteractTip.Suppressors.Add(
			delegate
			{
				// Interaction tips are suppressed while the book is open.
				return Open;
			}
		);
    }
    
	private void Start()
	{
		foreach (JournalPageData jpd in m_journalPageData)
		{
			if (jpd.m_var != null)
			{
				StateManager.Subscribe(jpd.m_var, this);
			}
		}
		
		// With Page and m_maxPage both 0 at start, both arrow buttons are hidden.
		CheckPageButtons();
	}
	
	protected void LoadJournalPage(JournalPageData jp)
	{
		// Only one page object exists at a time; the previous one is destroyed first.
		if (m_currentPageObject)
		{
			GameObject.Destroy(m_currentPageObject);
		}
		if (jp != null)
		{
			m_currentPageObject = Instantiate(jp.m_prefab) as GameObject;
			m_currentPageObject.transform.parent = m_journalItems.transform;
			m_currentPageObject.transform.localScale = new Vector3(1, 1, 1);
			AudioManager.PlaySFX(m_pageTurnSound);
		}
	}
	protected void SortJournalPages()
	{
		// Sorts a copy, so the save order of m_journalPageData is left untouched.
		m_journalsDisplaySorted = new JournalPageData[m_journalPageData.Length];
		m_journalPageData.CopyTo(m_journalsDisplaySorted, 0);
		Array.Sort(
			m_journalsDisplaySorted,
			delegate(JournalPageData x, JournalPageData y)
			{
				return x.CompareTo(y);
			}
		);
		// Locked entries sort last, so this is the number of unlocked entries minus one. With 5
		// pages and 3 unlocked it gives 2. With none unlocked it gives -1, which is raised to 0.
		m_maxPage = Array.FindLastIndex(m_journalsDisplaySorted, x => x.Recency >= 0);
		if (m_maxPage < 0)
		{
			m_maxPage = 0;
		}
	}
	
	protected void CheckPageButtons()
	{
		m_pageLeftButton.Show = (Page > 0);
		m_pageRightButton.Show = (Page < m_maxPage);
	}
}

/// <summary>
/// One journal entry: the prefab shown as its page, the state flag that unlocks it, and an order
/// used to break ties.
/// </summary>
[System.Serializable]
public class JournalPageData
{
	public string m_name;
	public GameObject m_prefab;
	public StateBool m_var;
	public int m_tiebreakOrder;
	
	/// <summary>
	/// Starts at -1, meaning locked, until OnStateChange or a load sets it.
	/// </summary>
	protected int m_recency = -1;
	public int Recency
	{
		get
		{
			return m_recency;
		}
		set
		{
			m_recency = value;
		}
	}
	
	/// <summary>
	/// Negative recency counts as greater than anything, so locked entries go last. Two locked
	/// entries compare equal, so their order among themselves is not fixed.
	/// </summary>
	public int CompareTo(JournalPageData other)
	{
		if (Recency < 0)
		{
			return (other.Recency < 0) ? 0 : 1;
		}
		if (other.Recency < 0)
		{
			return -1;
		}
		if (Recency != other.Recency)
		{
			return Recency.CompareTo(other.Recency);
		}
		else
		{
			// Equal recency falls back to m_tiebreakOrder; two pages with recency 0 and tiebreaks
			// 2 and 5 sort with the 2 first.
			return m_tiebreakOrder.CompareTo(other.m_tiebreakOrder);
		}
	}
}
