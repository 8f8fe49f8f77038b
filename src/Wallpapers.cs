/*
 * Static-access pager for wallpaper pages. Only the page at the current index is active, and the
 * Back/Next buttons hide at the first and last page. Paging clamps the index to the valid range,
 * and TurnOffWallpapers hides every page and button.
 */
using UnityEngine;

public class Wallpapers : MonoBehaviour
{
	public WallpapersNavButton[] m_navButtons;
	public GameObject[] m_pages;
	
	static Wallpapers s_instance;
		
	int m_pageNum;
	public int NumPages { get { return m_pages.Length; } }
		
	protected void Awake()
	{
		if(s_instance == null)
		{
			s_instance = this;
		}
		
		// This runs through s_instance, so a second instance hides the first one's pages rather
		// than its own.
		TurnOffWallpapers();
	}
	
	public static void TurnOnWallpapers()
	{
		s_instance.UpdateVisiblePage();
	}
	
	public static void TurnOffWallpapers()
	{
		foreach(GameObject page in s_instance.m_pages)
		{
			page.SetActiveRecursively(false);
		}
	
		foreach(WallpapersNavButton navButton in s_instance.m_navButtons)
		{
			navButton.gameObject.SetActiveRecursively(false);
		}
	}
		
	public static void NextPage()
	{
		s_instance.m_pageNum++;
		
		// Clamp at the last page: with 4 pages the index stays at 3.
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
			s_instance.m_pages[i].SetActiveRecursively(i == m_pageNum ? true : false);
		}
		UpdateNavButtons();
	}
	
	void UpdateNavButtons()
	{
		// With a single page, both buttons are hidden.
		bool backOn = (m_pageNum > 0 ? true : false);
		bool forwardOn = (m_pageNum < NumPages - 1 ? true : false);
		foreach(WallpapersNavButton navButton in m_navButtons)
		{
			if(navButton.m_navType == WallpapersNavButton.NavType.Back && !backOn)
				navButton.gameObject.SetActiveRecursively(false);
			else if(navButton.m_navType == WallpapersNavButton.NavType.Next && !forwardOn)
				navButton.gameObject.SetActiveRecursively(false);
			else
				navButton.gameObject.SetActiveRecursively(true);
		}
	}
}
