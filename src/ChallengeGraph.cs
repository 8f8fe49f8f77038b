using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game's challenges, read once from the TextAsset "challenges" in a Resources folder (a
/// "challenges" element of "challenge" elements, see ChallengeNode), in the order they come.
/// </summary>
public static class ChallengeGraph
{
	private static List<ChallengeNode> s_challenges;
	private static ChallengeNode s_noChallenge = new ChallengeNode("None");

	/// <summary>
	/// The current challenge: the first open one, else one with no task.
	/// </summary>
	public static ChallengeNode GetChallenge()
	{
		ChallengeNode node = FirstOpen(false, null);
		return node != null ? node : s_noChallenge;
	}

	/// <summary>
	/// The first open challenge at the location, or null.
	/// </summary>
	public static ChallengeNode GetChallengeForLocation(string location)
	{
		return FirstOpen(true, location);
	}

	/// <summary>
	/// The first open challenge, anywhere or only at the location; null if there is none.
	/// </summary>
	private static ChallengeNode FirstOpen(bool atLocation, string location)
	{
		foreach (ChallengeNode node in Challenges)
		{
			if ((!atLocation || node.Location == location) && IsOpen(node))
			{
				return node;
			}
		}

		return null;
	}

	private static List<ChallengeNode> Challenges
	{
		get
		{
			if (s_challenges == null)
			{
				TextAsset textAsset = Resources.Load("challenges") as TextAsset;
				XmlSerializer serializer = new XmlSerializer(typeof(List<ChallengeNode>), new XmlRootAttribute("challenges"));
				s_challenges = (List<ChallengeNode>)serializer.Deserialize(new StringReader(textAsset.text));
			}

			return s_challenges;
		}
	}

	private static bool IsOpen(ChallengeNode node)
	{
		return (node.m_openState == string.Empty || IsSet(node.m_openState)) && !IsSet(node.m_doneState);
	}

	/// <summary>
	/// Whether the state variable of that name is set; naming none, it is not.
	/// </summary>
	private static bool IsSet(string variable)
	{
		return variable != string.Empty && new StateVariableChecker(StateManager.FindVariable(variable)).Check();
	}
}
