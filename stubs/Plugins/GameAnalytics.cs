// Stand-in for the GameAnalytics service: design events are logged and kept in a list, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class GameAnalytics
{
	public static readonly List<string> DesignEvents = new List<string>();

	public static void NewDesignEvent(string eventName)
	{
		Debug.Log("GameAnalytics: " + eventName);
		DesignEvents.Add(eventName);
	}
}
