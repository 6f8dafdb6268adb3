// Stands in for an analytics service's provider (IAnalyticsProvider_Controller): logs each event and screen with its
// values, one line each.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Analytics_LogProvider : IAnalyticsProvider_Controller
{
	public override void OnApplicationQuitEvent() { Debug.Log("[Analytics] application quit"); }

	public override void OnApplicationPauseEvent(bool didPause) { Debug.Log("[Analytics] application pause: " + didPause); }

	public override void LogEvent(string eventName) { Debug.Log("[Analytics] event " + eventName); }

	public override void LogEvent(string eventName, Dictionary<string, string> eventDictionary)
	{
		Debug.Log("[Analytics] event " + eventName + ": " + string.Join(", ", eventDictionary.Select(kv => kv.Key + "=" + kv.Value)));
	}

	public override void LogScreen(string screenName) { Debug.Log("[Analytics] screen " + screenName); }
}
