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
	
	static public void Show()
	{
		if (CurrentChallenge == null)
		{
			Debug.LogError("Can't show null hint!");
			return;
		}
		
		Debug.LogWarning("This is leaking your memory");
		// A new PopupMessage asset is created on every call and never destroyed.
		PopupMessage message = ScriptableObject.CreateInstance(typeof(PopupMessage)) as PopupMessage;
		message.key = CurrentChallenge.Hint;
		PopupMessageDisplay.ShowMessage(message, null);
	}

	protected void Awake()
	{
		m_instance = this;
	}
}
