// Stand-in for the publisher SDK's settings (bfgLib), which cannot be had here.
/// <summary>
/// Whether the publisher's library is in use. The game calls BFGLib for more games, support and
/// tell a friend without asking, so the build has it: always on, and nothing switches it.
/// </summary>
public static class BFGLibSettings
{
	public static bool EnableBFGLib
	{
		get { return true; }
	}
}
