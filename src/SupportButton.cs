/*
 * Adds a localized Support button to one menu. The button opens support through BFGLib only when
 * the device reports internet reachability; otherwise it shows a localized alert.
 */
using UnityEngine;

public class SupportButton : MonoBehaviour
{
	[Localizable]
	public const string kSupportKey = "Support";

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
		if(GUILayout.Button(LocalText.Get(kSupportKey)))
		{
			// Only the NotReachable case is blocked. Any other reachability value goes ahead with
			// the support call.
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("No internet connection found, did not open webpage");
				EtceteraBinding.showAlertWithTitleMessageAndButton(LocalText.Get(kInternetRequiredForBrowserErrorHeader),
					LocalText.Get(kInternetRequiredForBrowserErrorBody), LocalText.Get(kOkKey));
			}
			else
			{
				BFGLib.ShowSupport();
			}
		}
	}

	protected void Awake()
	{
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
