// Stand-in for Prime31's Etcetera plug-in (a native alert box), which cannot be had here. It shows
// nothing: it records the alert in EngineHost.Requests and logs it.
using UnityEngine;

public static class EtceteraBinding
{
	public static void showAlertWithTitleMessageAndButton(string title, string message, string buttonTitle)
	{
		EngineHost.Request("EtceteraBinding.showAlert " + title + " | " + message + " | " + buttonTitle);
	}
}
