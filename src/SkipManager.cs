using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skippable queues that are playing: the skip button shows while there is one, and a skip
/// finishes them all, the queues they launched included.
/// </summary>
public static class SkipManager
{
	private static List<ISkippable> s_skippables = new List<ISkippable>();

	public static void AddSkippable(ISkippable s)
	{
		if (s_skippables.Contains(s))
		{
			return;
		}

		s_skippables.Add(s);
		if (s_skippables.Count == 1 && SkipButton.m_instance != null)
		{
			SkipButton.Show();
		}
	}

	public static void RemoveSkippable(ISkippable s)
	{
		if (s_skippables.Remove(s) && s_skippables.Count == 0 && SkipButton.m_instance != null)
		{
			SkipButton.Hide();
		}
	}

	public static void TriggerSkip()
	{
		foreach (ISkippable s in s_skippables.ToArray())
		{
			s.Skip();
		}
	}
}
