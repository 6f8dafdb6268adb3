// Stands in for Prime31's Chartboost plug-in for Android (ChartBoostAndroid, ChartBoostAndroidManager): no network;
// an interstitial or More Apps page caches on the next frame, and a shown one is shown and then closed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChartBoostAndroid
{
	static readonly HashSet<string> cached = new HashSet<string>();
	static bool moreAppsCached;

	public static void init(string appId, string appSignature) { Debug.Log("[Chartboost] init " + appId); }

	public static void cacheInterstitial(string location)
	{
		SdkCallbacks.Later(() => {
			cached.Add(location);
			if (ChartBoostAndroidManager.didCacheInterstitialEvent != null) ChartBoostAndroidManager.didCacheInterstitialEvent(location);
		});
	}

	public static bool hasCachedInterstitial(string location) { return cached.Contains(location); }

	public static void showInterstitial(string location)
	{
		Debug.Log("[Chartboost] show interstitial: " + location);
		cached.Remove(location);
		SdkCallbacks.Later(() => {
			if (ChartBoostAndroidManager.didShowInterstitialEvent != null) ChartBoostAndroidManager.didShowInterstitialEvent(location);
			if (ChartBoostAndroidManager.didFinishInterstitialEvent != null) ChartBoostAndroidManager.didFinishInterstitialEvent(location);
		});
	}

	public static void cacheMoreApps()
	{
		SdkCallbacks.Later(() => {
			moreAppsCached = true;
			if (ChartBoostAndroidManager.didCacheMoreAppsEvent != null) ChartBoostAndroidManager.didCacheMoreAppsEvent();
		});
	}

	public static bool hasCachedMoreApps() { return moreAppsCached; }

	public static void showMoreApps()
	{
		Debug.Log("[Chartboost] show More Apps");
		moreAppsCached = false;
		SdkCallbacks.Later(() => {
			if (ChartBoostAndroidManager.didShowMoreAppsEvent != null) ChartBoostAndroidManager.didShowMoreAppsEvent();
			if (ChartBoostAndroidManager.didFinishMoreAppsEvent != null) ChartBoostAndroidManager.didFinishMoreAppsEvent(string.Empty);
		});
	}
}

public static class ChartBoostAndroidManager
{
	/// <summary>
	/// The two failure events are never raised in this stub, whose caching always succeeds a frame
	/// later; the plug-in raises them when a load fails.
	/// </summary>
	public static Action<string> didCacheInterstitialEvent, didShowInterstitialEvent, didFinishInterstitialEvent, didFailToLoadInterstitialEvent;
	public static Action didCacheMoreAppsEvent, didShowMoreAppsEvent, didFailToLoadMoreAppsEvent;
	public static Action<string> didFinishMoreAppsEvent;
}
