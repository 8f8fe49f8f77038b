// Stand-in for the publisher's SDK (bfgLib: more games, support, tell a friend, analytics events),
// which cannot be had here. It opens nothing: it records each call in EngineHost.Requests and logs it.
using UnityEngine;

public static class BFGLib
{
	public static void ShowMoreGames()
	{
		Ask("BFGLib.ShowMoreGames");
	}

	public static void ShowSupport()
	{
		Ask("BFGLib.ShowSupport");
	}

	public static void SendFriendTell()
	{
		Ask("BFGLib.SendFriendTell");
	}

	public static void FlurryEvent(string eventName)
	{
		Ask("BFGLib.FlurryEvent " + eventName);
	}

	private static void Ask(string request)
	{
		EngineHost.Requests.Add(request);
		Debug.Log(request);
	}
}
