using UnityEngine;

/// <summary>
/// Sends the game's design events to GameAnalytics.
/// </summary>
public class GAManager : SingeltonBase<GAManager>
{
	public void LogDesignEvent(string eventName)
	{
		GameAnalytics.NewDesignEvent(eventName);
	}
}
