// Stand-in for the publisher's SDK (bfgLib: more games, support, tell a friend, analytics events),
// which cannot be had here. It opens nothing: it records each call in EngineHost.Requests and logs it.
using UnityEngine;

public static class BFGLib
{
	public static void ShowMoreGames()
	{
		EngineHost.Request("BFGLib.ShowMoreGames");
	}

	public static void ShowSupport()
	{
		EngineHost.Request("BFGLib.ShowSupport");
	}

	public static void SendFriendTell()
	{
		EngineHost.Request("BFGLib.SendFriendTell");
	}

	public static void FlurryEvent(string eventName)
	{
		EngineHost.Request("BFGLib.FlurryEvent " + eventName);
	}
}
