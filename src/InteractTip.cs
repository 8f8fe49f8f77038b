using System;
using System.Collections.Generic;

/// <summary>
/// The tips shown on what the player points at (the inventory slots' names). A suppressor that
/// answers true holds them back, e.g. while the journal covers the screen.
/// </summary>
public static class InteractTip
{
	private static List<Func<bool>> s_suppressors = new List<Func<bool>>();

	public static List<Func<bool>> Suppressors
	{
		get { return s_suppressors; }
	}

	public static bool Suppressed
	{
		get
		{
			foreach (Func<bool> suppressor in s_suppressors)
			{
				if (suppressor())
				{
					return true;
				}
			}

			return false;
		}
	}
}
