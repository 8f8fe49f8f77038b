using UnityEngine;

/// <summary>
/// This displays the current challenge's hint in a popup message.
/// </summary>
[AddComponentMenu("GUI/Hint Display")]
public class HintDisplay : MonoBehaviour
{
	/// <summary>
	/// Set by the most recent Awake; a second instance replaces the first without warning.
	/// </summary>
	public static HintDisplay m_instance;
	
	static public ChallengeNode CurrentChallenge
	{
		get;set;
	}
	
	private static PopupMessage s_message;
	
	static public void Show()
	{
		if (CurrentChallenge == null)
		{
			Debug.LogError("Can't show null hint!");
			return;
		}
		
		// One PopupMessage asset is made on the first call and reused.
		if (s_message == null)
		{
			s_message = ScriptableObject.CreateInstance(typeof(PopupMessage)) as PopupMessage;
		}
		s_message.key = CurrentChallenge.Hint;
		PopupMessageDisplay.ShowMessage(s_message, null);
	}

	protected void Awake()
	{
		m_instance = this;
	}
}
