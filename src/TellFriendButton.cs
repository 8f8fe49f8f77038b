/*
 * Adds a localized "Tell a Friend" button to one menu. The button hands off to
 * BFGLib.SendFriendTell when the device is reachable; otherwise it logs and shows a localized
 * alert with a single OK button.
 */
using UnityEngine;

public class TellFriendButton : MonoBehaviour
{
	[Localizable]
	public const string kSendFriendTellKey = "Tell a Friend";
	
	[Localizable]
	public const string kInternetRequiredForEmailErrorHeader = "Unable to send email";
	
	[Localizable]
	public const string kInternetRequiredForEmailErrorBody = "You have to enable an internet connection in order to send email.";

	[Localizable]
	public const string kOkKey = "Ok";

	[SerializeField]
	protected SystemGUIMenuSignup m_menu;

	
	protected void Button()
	{
		if(GUILayout.Button(LocalText.Get(kSendFriendTellKey)))
		{
			// The send is blocked only when reachability is NotReachable.
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("No internet connection found, did not send email");
				EtceteraBinding.showAlertWithTitleMessageAndButton(LocalText.Get(kInternetRequiredForEmailErrorHeader),
					LocalText.Get(kInternetRequiredForEmailErrorBody), LocalText.Get(kOkKey));
			}
			else
			{
				BFGLib.SendFriendTell();
			}
		}
	}

	protected void Awake()
	{
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
