// Stands in for the AdColony SDK (rewarded videos, "V4VC"): no network; each configured zone has a video ready, and a
// shown video starts on the next frame, then finishes and reports its reward (the zone's name, amount 1) and the
// zone's availability again.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public static Action<bool, string, int> OnV4VCResult;
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string> OnAdAvailabilityChange;

	static readonly List<string> zones = new List<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Debug.Log("[AdColony] configure " + appId + " " + appVersion + ", zones " + string.Join(", ", zoneIds));
		foreach (string zone in zoneIds)
		{
			zones.Add(zone);
			SdkCallbacks.Later(() => { if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zone); });
		}
	}

	public static bool IsV4VCAvailable(string zoneId) { return zones.Contains(zoneId); }

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		Debug.Log("[AdColony] show video: " + zoneId);
		SdkCallbacks.Later(() => {
			if (OnVideoStarted != null) OnVideoStarted();
			SdkCallbacks.Later(() => {
				Debug.Log("[AdColony] video finished: " + zoneId);
				if (OnVideoFinished != null) OnVideoFinished(true);
				if (OnV4VCResult != null) OnV4VCResult(true, zoneId, 1);
				if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zoneId);
			});
		});
		return true;
	}
}
