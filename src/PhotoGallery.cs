/*
 * Pages through gallery pages and shows one concept-art prefab at a time over a blocker, all
 * through static calls that depend on the instance set in Awake. Navigation clamps the page index
 * and then refreshes which page and which Back/Next buttons are active. ShowPhoto replaces any
 * current display with a fresh copy parented to the display object, and HidePhoto destroys that
 * copy and lowers the blocker.
 */
using UnityEngine;

public class PhotoGallery : MonoBehaviour
{
	public bool m_galleryOn;

	public PhotoGalleryNavButton[] m_navButtons;
	public GameObject[] m_pages;
	public GameObject[] m_conceptArtPrefabs;

	public GameObject m_displayObject;
	public GameObject m_fullBlocker;

	static PhotoGallery s_instance;
	GameObject m_conceptArtDisplay;

	int m_pageNum;
	public int NumPages { get { return m_pages.Length; } }

	protected void Awake()
	{
		// The first instance wins. Later instances are ignored, and the statics keep targeting the
		// first.
		if(s_instance == null)
		{
			s_instance = this;
		}
	}

	protected void Start()
	{
		if(m_galleryOn)
			TurnOnGallery();
		else
			TurnOffGallery();
	}

	public static void TurnOnGallery()
	{
		s_instance.UpdateVisiblePage();

		s_instance.m_fullBlocker.active = false;
	}

	public static void TurnOffGallery()
	{
		foreach(GameObject page in s_instance.m_pages)
		{
			page.SetActiveRecursively(false);
		}

		foreach(PhotoGalleryNavButton navButton in s_instance.m_navButtons)
		{
			navButton.gameObject.SetActiveRecursively(false);
		}

		if(s_instance.m_conceptArtDisplay)
		{
			Destroy(s_instance.m_conceptArtDisplay);
		}

		s_instance.m_fullBlocker.active = false;
	}

	public static void ShowPhoto(int index)
	{
		// The blocker goes up before the photo is created. HidePhoto and TurnOn/TurnOffGallery
		// lower it.
		s_instance.m_fullBlocker.active = true;
	
		if(s_instance.m_conceptArtDisplay)
		{
			Destroy(s_instance.m_conceptArtDisplay);
		}

		// index must lie within m_conceptArtPrefabs. The copy is placed at the display object's
		// position.
		s_instance.m_conceptArtDisplay = (GameObject)Instantiate(s_instance.m_conceptArtPrefabs[index]);
		s_instance.m_conceptArtDisplay.transform.parent = s_instance.m_displayObject.transform;
		s_instance.m_conceptArtDisplay.transform.position = s_instance.m_displayObject.transform.position;
	}

	public static void HidePhoto()
	{
		if(s_instance.m_conceptArtDisplay)
		{
			Destroy(s_instance.m_conceptArtDisplay);
		}
		s_instance.m_fullBlocker.active = false;
	}

	public static void NextPage()
	{
		s_instance.m_pageNum++;

		// Clamp to the last page: with 3 pages the index stays at 2. With no pages the index
		// becomes -1.
		if(s_instance.m_pageNum > s_instance.NumPages - 1)
			s_instance.m_pageNum = s_instance.NumPages - 1;

		s_instance.UpdateVisiblePage();
	}

	public static void PreviousPage()
	{
		s_instance.m_pageNum--;

		if(s_instance.m_pageNum < 0)
			s_instance.m_pageNum = 0;

		s_instance.UpdateVisiblePage();
	}

	void UpdateVisiblePage()
	{
		for(int i = 0; i < NumPages; i++)
		{
			// Only the page matching m_pageNum is active, so an index outside the range hides them
			// all.
			s_instance.m_pages[i].SetActiveRecursively(i == m_pageNum ? true : false);
		}
		UpdateNavButtons();
	}

	void UpdateNavButtons()
	{
		// Back hides on the first page and Next hides on the last. With only 1 page, both hide.
		bool backOn = (m_pageNum > 0 ? true : false);
		bool forwardOn = (m_pageNum < NumPages - 1 ? true : false);
		foreach(PhotoGalleryNavButton navButton in m_navButtons)
		{
			if(navButton.m_navType == PhotoGalleryNavButton.NavType.Back && !backOn)
				navButton.gameObject.SetActiveRecursively(false);
			else if(navButton.m_navType == PhotoGalleryNavButton.NavType.Next && !forwardOn)
				navButton.gameObject.SetActiveRecursively(false);
			else
				navButton.gameObject.SetActiveRecursively(true);
		}
	}
}
