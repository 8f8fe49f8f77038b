/*
 * Adds a localized "More Games" entry to a shared menu. Awake registers Button with the referenced
 * menu at its draw order, and the menu then calls Button while drawing.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour
{
	[Localizable]
	public const string kMoreGamesKey = "More Games";
	[Localizable]
	public const string kInternetRequiredForBrowserErrorHeader = "Unable to open page";
	[Localizable]
	public const string kInternetRequiredForBrowserErrorBody = "You have to enable an internet connection in order to open this webpage.";
	[Localizable]
	public const string kOkKey = "Ok";

	[SerializeField]
	protected SystemGUIMenuSignup m_menu;

	protected void Button()
	{
		if (GUILayout.Button(LocalText.Get(kMoreGamesKey)))
		{
			// With no network reachable, the page is not opened. A native alert with the localized
			// title, body and Ok label is shown instead.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("No internet connection found, did not open webpage");
				EtceteraBinding.showAlertWithTitleMessageAndButton(LocalText.Get(kInternetRequiredForBrowserErrorHeader), LocalText.Get(kInternetRequiredForBrowserErrorBody), LocalText.Get(kOkKey));
			}
			else
			{
				BFGLib.ShowMoreGames();
			}
		}
	}

	protected void Awake()
	{
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
