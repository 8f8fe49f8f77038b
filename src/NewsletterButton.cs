/*
 * A GUI module whose active modes come straight from the serialized m_activeModes array, so the
 * menu states that show it are set in the inspector; DrawGUI renders no controls.
 */
using UnityEngine;

public class NewsletterButton : SystemGUIModule
{
	[Localizable]
	public const string kInternetRequiredForEmailErrorHeader = "Unable to send email";
	[Localizable]
	public const string kInternetRequiredForEmailErrorBody = "You have to enable an internet connection in order to send email.";
	[Localizable]
	public const string kOkKey = "Ok";

	[SerializeField]
	protected string[] m_activeModes;
	[SerializeField]
	protected ScriptableRect m_area;
	
	protected bool m_waitingForNewsletter;

	public override string[] ActiveModes
	{
		get { return m_activeModes; }
	}
	
	public override void DrawGUI() {
	}
}
