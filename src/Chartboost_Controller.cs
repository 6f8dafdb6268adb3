/*
 * Wraps the ChartBoostAndroid plugin behind a singleton component and re-raises its interstitial
 * and more-apps callbacks as this class's own events. Initialize registers the private handlers on
 * ChartBoostAndroidManager, so it must run before any plugin callbacks can reach listeners.
 * _initialized makes it run once per instance. Outside the editor each public method calls the
 * plugin. In the editor, cache requests raise the matching failure event at once, Has queries
 * return false and Show calls do nothing.
 */
using UnityEngine;

public class Chartboost_Controller : MonoBehaviour {
	
	/// <summary>
	/// Set either by the Instance getter or by Awake.
	/// </summary>
	protected static Chartboost_Controller instance;
	
	public static Chartboost_Controller Instance {
		get {
			
			// Unity's bool conversion treats a destroyed component as missing, so a destroyed
			// instance is looked up or recreated.
			if (!instance) {
				
				//Find Object by Type
				instance = FindObjectOfType(typeof(Chartboost_Controller)) as Chartboost_Controller;

				if (!instance) {
					
					//If none is found, create one
					GameObject go = new GameObject("Chartboost_Controller");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<Chartboost_Controller>();
				}
			}
			
			return instance;
		}
	}
	
	void Awake() {
		// A second component awakening later does not replace an instance already set.
		if (instance == null) {
			instance = this;
		}
	}

	public event EventChartboostCachedInterstitial_EventHandler eventChartboostCachedInterstitial;
	public event EventChartboostDidShowInterstitial_EventHandler eventChartboostDidShowInterstitial;
	public event EventChartboostDidFinishInterstitial_EventHandler eventChartboostDidFinishInterstitial;
	public event EventChartboostFailedToCacheInterstitial_EventHandler eventChartboostFailedToCacheInterstitial;
	
	public event EventChartboostCachedMoreApps_EventHandler eventChartboostCachedMoreApps;
	public event EventChartboostDidShowMoreApps_EventHandler eventChartboostDidShowMoreApps;
	public event EventChartboostDidFinishMoreApps_EventHandler eventChartboostDidFinishMoreApps;
	public event EventChartboostFailedToCacheMoreApps_EventHandler eventChartboostFailedToCacheMoreApps;

	/// <summary>
	/// Prevents the plugin events from being subscribed twice, which would deliver every callback
	/// twice.
	/// </summary>
	private bool _initialized = false;

	public void Initialize() {
		
		if(!_initialized) {
			
			// In the editor no plugin call or subscription happens, yet the flag is still set.
			if(!Application.isEditor) {
				ChartBoostAndroid.init(GlobalReferences.CHARTBOOST_ANDROID_APP_ID, GlobalReferences.CHARTBOOST_ANDROID_APP_SIGNATURE);
				
				ChartBoostAndroidManager.didCacheInterstitialEvent += cbChartboostCachedInterstitialEvent;
				ChartBoostAndroidManager.didShowInterstitialEvent += cbChartboostDidShowInterstitialEvent;
				ChartBoostAndroidManager.didFinishInterstitialEvent += cbChartboostDidFinishInterstitialEvent;
				ChartBoostAndroidManager.didFailToLoadInterstitialEvent += cbChartboostFailedToCacheInterstitialEvent;
				
				ChartBoostAndroidManager.didCacheMoreAppsEvent += cbChartboostCachedMoreAppsEvent;
				ChartBoostAndroidManager.didShowMoreAppsEvent += cbChartboostDidShowMoreAppsEvent;
				ChartBoostAndroidManager.didFinishMoreAppsEvent += cbChartboostDidFinishMoreAppsEvent;
				ChartBoostAndroidManager.didFailToLoadMoreAppsEvent += cbChartboostFailedToCacheMoreAppsEvent;
			}
			
			_initialized = true;
		}
	}

	public void CacheInterstitial(string location) {
		
		if(!Application.isEditor) {
			Util.Instance.DebugLog(">>CHARTBOOST<< CACHE INTERSTITIAL!!!", LogLevel.DEV1);
			// The result arrives later through the didCache or didFailToLoad plugin events.
			ChartBoostAndroid.cacheInterstitial(location);
		} else {
			// The failure event is raised synchronously, before CacheInterstitial returns, so
			// listeners must already be subscribed.
			cbChartboostFailedToCacheInterstitialEvent(location);
		}
	}
	
	public void CacheMoreApps() {
		
		if(!Application.isEditor) {
			ChartBoostAndroid.cacheMoreApps();
		} else {
			// Same immediate failure path for more-apps in the editor.
			cbChartboostFailedToCacheMoreAppsEvent();
		}
	}
	
	public bool HasCachedInterstitial(string location) {
		
		if(!Application.isEditor) {
			bool result = ChartBoostAndroid.hasCachedInterstitial(location);
			Util.Instance.DebugLog(">>CHARTBOOST<< HAS CACHED INTERSTITIAL?? " + result.ToString(), LogLevel.DEV1);
			return result;
		}
		
		// The editor never reports a cached interstitial, so callers fall through to their no-ad
		// path.
		return false;
	}
	
	public bool HasCachedMoreApps() {
		
		if(!Application.isEditor) {
			return ChartBoostAndroid.hasCachedMoreApps();
		}
		
		return false;
	}
	
	public void ShowInterstitial(string location) {
		
		// Nothing is shown in the editor, so no show or finish events follow there.
		if(!Application.isEditor) {
			Util.Instance.DebugLog(">>CHARTBOOST<< SHOW INTERSTITIAL " + location, LogLevel.DEV1);

			ChartBoostAndroid.showInterstitial(location);
		}
	}
	
	public void ShowMoreApps() {
		
		if(!Application.isEditor) {
			ChartBoostAndroid.showMoreApps();
		}
	}

	/// <summary>
	/// Each plugin handler forwards its arguments to the matching public event; the null check
	/// skips raising when nobody subscribed.
	/// </summary>
	private void cbChartboostCachedInterstitialEvent(string location) {
		
		if(eventChartboostCachedInterstitial != null) {
			eventChartboostCachedInterstitial(location);
		}
	}
	
	private void cbChartboostDidShowInterstitialEvent(string location) {
		
		if(eventChartboostDidShowInterstitial != null) {
			eventChartboostDidShowInterstitial(location);
		}
	}
	
	private void cbChartboostDidFinishInterstitialEvent(string location) {
		
		if(eventChartboostDidFinishInterstitial != null) {
			eventChartboostDidFinishInterstitial(location);
		}
	}
	
	private void cbChartboostFailedToCacheInterstitialEvent(string location) {
		
		if(eventChartboostFailedToCacheInterstitial != null) {
			eventChartboostFailedToCacheInterstitial(location);
		}
	}
	
	private void cbChartboostCachedMoreAppsEvent() {
		
		if(eventChartboostCachedMoreApps != null) {
			eventChartboostCachedMoreApps();
		}
	}
	
	private void cbChartboostDidShowMoreAppsEvent() {
		
		if(eventChartboostDidShowMoreApps != null) {
			eventChartboostDidShowMoreApps();
		}
	}
	
	/// <summary>
	/// Unlike the other more-apps handlers, the finish handler carries a location string, matching
	/// its delegate.
	/// </summary>
	private void cbChartboostDidFinishMoreAppsEvent(string location) {
		
		if(eventChartboostDidFinishMoreApps != null) {
			eventChartboostDidFinishMoreApps(location);
		}
	}
	
	private void cbChartboostFailedToCacheMoreAppsEvent() {
		
		if(eventChartboostFailedToCacheMoreApps != null) {
			eventChartboostFailedToCacheMoreApps();
		}
	}
	
	/// <summary>
	/// Interstitial events all pass the location; more-apps events pass nothing except the finish
	/// event.
	/// </summary>
	public delegate void EventChartboostCachedInterstitial_EventHandler(string location);
	public delegate void EventChartboostDidShowInterstitial_EventHandler(string location);
	public delegate void EventChartboostDidFinishInterstitial_EventHandler(string location);
	public delegate void EventChartboostFailedToCacheInterstitial_EventHandler(string location);
	public delegate void EventChartboostCachedMoreApps_EventHandler();
	public delegate void EventChartboostDidShowMoreApps_EventHandler();
	public delegate void EventChartboostDidFinishMoreApps_EventHandler(string location);
	public delegate void EventChartboostFailedToCacheMoreApps_EventHandler();
	
}
