/*
 * Runs the new-profile dialog for the "profiles/createNew" state. Each DrawGUI pass lets OnEnter
 * reset per-visit state, reads the name field and difficulty toggles, then acts on an accept
 * request from Enter, the OK button or CommitName. A valid name creates, selects and saves the
 * profile with the chosen difficulty, then Exit resets the state stack to "main". m_active links
 * OnEnter and Exit so each reset happens once per visit.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class ProfileCreateWindow : SystemGUIModule
{
	[Localizable]
	public const string kEnterNameKey = "What is your Name?";
	[Localizable]
	public const string kNameFailedKey = "Please enter a different name.";
	[Localizable]
	public const string kNameEmptyKey = "Please enter a name.";
	[Localizable]
	public const string kNameInvalidCharsKey = "Name contains invalid characters.";
	[Localizable]
	public const string kOkKey = "Ok";
	[Localizable]
	public const string kCancelKey = "Cancel";

	[SerializeField]
	protected float m_newProfileWidth;

	[SerializeField]
	protected int m_maxNameLength;

	protected bool m_active;
	protected bool m_acceptName;
	protected bool m_invalidNotification;
	protected bool m_invalidCharsNotification;
	/// <summary>
	/// Set after a successful create or a cancel, so no further accept creates a profile until
	/// OnEnter clears it on the next visit.
	/// </summary>
	protected bool m_disallowProfileCreation;
	protected bool m_justCreatedFirstProfile;

	protected string m_typedName = string.Empty;

	private DifficultyType m_difficultySelection = DifficultyType.Casual;

	public override string[] ActiveModes
	{
		get { return new string[] { "profiles/createNew" }; }
	}

	public override void DrawGUI()
	{
		// Called every pass, but it only acts while m_active is false, that is at startup or on
		// the first pass after Exit.
		this.OnEnter();

		if (Event.current.type == EventType.KeyUp)
		{
			if (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter)
			{
				// Consuming the key event keeps other GUI code from reacting to the same Enter
				// press. The name is then handled exactly like an OK click.
				Event.current.Use();
				m_acceptName = true;
			}
		}

		GUISkin skin = SystemGUI.GetGUISkin();

		GUILayout.BeginArea(SystemGUI.CenteredRectFromSize(new Vector2(skin.GetStyle("EnterName_Window").fixedWidth, skin.GetStyle("EnterName_Window").fixedHeight)));
		GUILayout.BeginVertical(skin.GetStyle("EnterName_Window"));
		GUILayout.EndVertical();
		GUILayout.EndArea();

		string oldStr = m_typedName;
		GUI.SetNextControlName("Input");
		m_typedName = LiveSanitize(
			GUI.TextField(
				new Rect(316.0f, 287.0f, 350.0f, 50.0f),
				m_typedName
			)
		);
		GUI.FocusControl("Input");

		if (m_typedName != oldStr)
		{
			m_invalidNotification = false;
		}
		if (m_invalidNotification)
		{	
			// An empty field shows the empty-name text; Validate lets "" through, so this appears
			// only when CreateProfile rejects it. A failed Validate shows the invalid-characters
			// text, and any other rejection by CreateProfile shows the different-name text.
			if (m_typedName.Length == 0)
			{
				GUI.Label(new Rect(365.0f, 460.0f, 250.0f, 75.0f), LocalText.Get(kNameEmptyKey), skin.label);
			}
			else if (m_invalidCharsNotification)
			{
				GUI.Label(new Rect(365.0f, 460.0f, 250.0f, 75.0f), LocalText.Get(kNameInvalidCharsKey), skin.label);
			}
			else
			{
				GUI.Label(new Rect(365.0f, 460.0f, 250.0f, 75.0f), LocalText.Get(kNameFailedKey), skin.label);
			}
		}


		if (m_difficultySelection == DifficultyType.Casual)
		{
			if (GUI.Button(new Rect(389.0f, 427.0f, skin.GetStyle("EnterName_CasualOver_AlwaysOn").fixedWidth, skin.GetStyle("EnterName_CasualOver_AlwaysOn").fixedHeight), string.Empty, skin.GetStyle("EnterName_CasualOver_AlwaysOn")))
			{
				SystemGUI.PlayButtonSound();
				m_difficultySelection = DifficultyType.Casual;
			}
		}
		else
		{
			if (GUI.Button(new Rect(389.0f, 427.0f, skin.GetStyle("EnterName_CasualOver").fixedWidth, skin.GetStyle("EnterName_CasualOver").fixedHeight), string.Empty, skin.GetStyle("EnterName_CasualOver")))
			{
				SystemGUI.PlayButtonSound();
				m_difficultySelection = DifficultyType.Casual;
			}
		}

		if (m_difficultySelection == DifficultyType.Advanced)
		{
			if (GUI.Button(new Rect(492.0f, 427.0f, skin.GetStyle("EnterName_AdvancedOver_AlwaysOn").fixedWidth, skin.GetStyle("EnterName_AdvancedOver_AlwaysOn").fixedHeight), string.Empty, skin.GetStyle("EnterName_AdvancedOver_AlwaysOn")))
			{
				SystemGUI.PlayButtonSound();
				m_difficultySelection = DifficultyType.Advanced;
			}
		}
		else
		{
			if (GUI.Button(new Rect(492.0f, 427.0f, skin.GetStyle("EnterName_AdvancedOver").fixedWidth, skin.GetStyle("EnterName_AdvancedOver").fixedHeight), string.Empty, skin.GetStyle("EnterName_AdvancedOver")))
			{
				SystemGUI.PlayButtonSound();
				m_difficultySelection = DifficultyType.Advanced;
			}
		}

		// OR-ing keeps an accept already requested by Enter or CommitName during this pass.
		m_acceptName |= GUI.Button(new Rect(647.0f, 492.0f, skin.GetStyle("General_OK_Button").fixedWidth, skin.GetStyle("General_OK_Button").fixedHeight), string.Empty, skin.GetStyle("General_OK_Button"));
		if (m_acceptName && !m_disallowProfileCreation)
		{
			SystemGUI.PlayButtonSound();
			
			if (Validate(m_typedName))
			{
				m_invalidCharsNotification = false;
				UserProfile createdProfile = ProfileManager.CreateProfile(m_typedName);
				if (createdProfile == null)
				{
					NotifyInvalid();
				}
				else
				{
					if (ProfileManager.Profiles.Length == 1)
					{
						m_justCreatedFirstProfile = true;
					}
					ProfileManager.CurrentProfile = createdProfile;
					m_invalidNotification = false;
					m_disallowProfileCreation = true;
					m_typedName = string.Empty;
					switch (m_difficultySelection)
					{
					case DifficultyType.Casual:
						DifficultyManager.SetDefault();
						break;
					case DifficultyType.Advanced:
						DifficultyManager.SetAdvanced();
						break;
					default:
						DifficultyManager.SetDefault();
						break;
					}

					ProfileManager.CurrentProfile.Save();
					this.Exit();
				}
			}
			else
			{
				m_invalidCharsNotification = true;
				NotifyInvalid();
			}
		}

		//_________________________
		//This div element is for background pic
		GUI.Label(new Rect(skin.GetStyle("EnterName_CancelHolder").contentOffset.x, 
							skin.GetStyle("EnterName_CancelHolder").contentOffset.y,
							skin.GetStyle("EnterName_CancelHolder").fixedWidth,
							skin.GetStyle("EnterName_CancelHolder").fixedHeight ),
						  string.Empty, skin.GetStyle("EnterName_CancelHolder"));
		//_________________________
		if (ProfileManager.Profiles.Length > 0 && !m_justCreatedFirstProfile)
		{
			
			// Cancel is offered only when some profile exists and this pass did not just create
			// the first one, so with no profiles the user must create one to leave.
			if(GUI.Button(new Rect(skin.GetStyle("EnterName_Cancel").contentOffset.x, 
								skin.GetStyle("EnterName_Cancel").contentOffset.y,
								skin.GetStyle("EnterName_Cancel").fixedWidth,
								skin.GetStyle("EnterName_Cancel").fixedHeight ),
							string.Empty, skin.GetStyle("EnterName_Cancel")))
			{
				SystemGUI.PlayButtonSound();
				m_disallowProfileCreation = true;
				this.Exit();
			}
		}

		// An accept request lasts a single pass; anything not acted on is dropped here.
		m_acceptName = false;
	}

	/// <summary>
	/// Lets other code submit a name as if it were typed and confirmed; it is handled on the next
	/// DrawGUI pass. If the window is not active yet, OnEnter clears m_typedName first.
	/// </summary>
	public void CommitName(string name)
	{
		m_typedName = name;
		m_acceptName = true;
	}

	protected void Awake()
	{
	}

	protected string LiveSanitize(string s)
	{
		// Caps the text at m_maxNameLength characters. For example, with a limit of 12 a
		// 15-character paste keeps its first 12; a negative limit makes Substring throw.
		s = s.Substring(0, Mathf.Min(s.Length, m_maxNameLength));
		// Only a lone space is cleared, so a name cannot start with a space typed into an empty
		// field. Longer runs of spaces are kept.
		if (s == " ")
		{
			s = string.Empty;
		}
		return s;
	}

	protected bool Validate(string s)
	{
		//	^			The string must start at...
		//[A-Za-z0-9_ \-]*	... alpha, digits, _, space, or -
		//	$			until end of string.
		return Regex.IsMatch(s, @"^[A-Za-z0-9_ \-]*$");
	}

	protected void NotifyInvalid()
	{
		m_invalidNotification = true;
		m_acceptName = false;
	}

	protected void OnEnter()
	{
		if (!m_active)
		{
			m_typedName = string.Empty;
			// m_typedName is cleared even while GUI is disabled, but the visit only starts,
			// clearing the flags, once GUI.enabled is true.
			if (GUI.enabled)
			{
				m_disallowProfileCreation = false;
				m_invalidNotification = false;
				m_active = true;
				m_justCreatedFirstProfile = false;
			}
		}
	}

	protected void Exit()
	{
		if (m_active)
		{
			m_active = false;
			SystemGUI.SetStateStack("main");
		}
	}
}
