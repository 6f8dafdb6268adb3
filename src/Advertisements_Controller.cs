using System.Collections.Generic;

using UnityEngine;

public class Advertisements_Controller : MonoBehaviour
{

	/*
	 * BANNER STUFF
	 */

	// EXTERNAL AD SERVICES NOT LIMITED TO INTERSTITIALS
	public delegate void OnVideoDisplayStart_EventHandler(string advertisementPlatform);

	public delegate void EventBannerShown_EventHandler(string adKey);
	public delegate void EventBannerClosed_EventHandler(string adKey);

	public event EventBannerShown_EventHandler eventBannerShown;
	public event EventBannerClosed_EventHandler eventBannerClosed;

	/*
	 * INTERSTITIAL STUFF
	 */

	//* EVENTS
	// ON SUCCESSFUL COMPLETION 
	public delegate void OnInterstitialDisplayComplete_EventHandler();
	public delegate void EventInterstitialAvailable_EventHandler();
	public delegate void EventInterstitialFailedToCache_EventHandler(string location);
	public delegate void EventInterstitialShow_EventHandler();
	public delegate void EventInterstitialComplete_EventHandler();
	public delegate void EventInterstitialDisplayFail_EventHandler();

	public event OnInterstitialDisplayComplete_EventHandler onInterstitialDisplayComplete;
	public event EventInterstitialAvailable_EventHandler eventInterstitialAvailable;
	public event EventInterstitialFailedToCache_EventHandler eventInterstitialFailedToCache;
	public event EventInterstitialShow_EventHandler eventInterstitialShow;
	public event EventInterstitialComplete_EventHandler eventInterstitialComplete;
	public event EventInterstitialDisplayFail_EventHandler eventInterstitialDisplayFail;

	public bool interstitialAdAvailable = false;
	public AdvertisementHandler currentInterstitialAdHandler;

	public bool AdMobInterstitials = false;
	
	/*
	 * VIDEO STUFF
	 */

	//* EVENTS
	// ON SUCCESSFUL COMPLETION 
	public delegate void EventVideoAvailable_EventHandler(bool available);
	public delegate void OnVideoDisplayComplete_EventHandler(string advertisementPlatform);
	public delegate void OnVideoDisplayFail_EventHandler(string advertisementPlatform);

	public event EventVideoAvailable_EventHandler eventVideoAvailable;
	public event OnVideoDisplayStart_EventHandler eventVideoDisplayStart;
	public event OnVideoDisplayComplete_EventHandler eventVideoDisplayComplete;
	public event OnVideoDisplayFail_EventHandler eventVideoDisplayFail;

	public bool videoAdAvailable = true;

	/*
	 * OFFER STUFF
	 */ 
	public delegate void OnOfferWallDisplayComplete_EventHandler();
	public delegate void OnOfferWallDisplayFail_EventHandler();

	public event OnOfferWallDisplayComplete_EventHandler onOfferWallDisplayComplete;
	public event OnOfferWallDisplayFail_EventHandler onOfferWallDisplayFail;
	
	/*
	 * UTILITY
	 */ 
	public enum AdvertisementType
	{
		TYPE_NONE = -1,
		TYPE_ADMOB_BANNER,
		TYPE_ADMOB_INTERSTITIAL,
		TYPE_CHARTBOOST_INTERSTITIAL,
		TYPE_ADCOLONY_VIDEO
	}
	public bool bannerAdAvailable = true;

	public bool AdMobBanners = true;

	private Dictionary<string, AdvertisementHandler> advertisementsAvailable;

	public class AdvertisementHandler
	{
		public string adKey;
		public bool adAvailable;
		public AdvertisementType adType;

		public AdvertisementHandler(string advertisementKey, AdvertisementType advertisementType, bool available)
		{
			adKey = advertisementKey;
			adAvailable = false;
			adType = advertisementType;
		}
	}

	public class AdMobBannerHandler : AdvertisementHandler
	{
		public com.microeyes.admob.BannerAd adMobBanner;

		public AdMobBannerHandler(string advertisementKey, com.microeyes.admob.BannerAd bannerAd, bool avaialble) : base(advertisementKey, AdvertisementType.TYPE_ADMOB_BANNER, avaialble)
		{
			adMobBanner = bannerAd;
			adType = AdvertisementType.TYPE_ADMOB_BANNER;
		}
	}

	public class AdMobInterstitialHandler : AdvertisementHandler
	{
		public com.microeyes.admob.InterstitialAd adMobInterstitial;

		public AdMobInterstitialHandler(string advertisementKey, com.microeyes.admob.InterstitialAd interstitialAd, bool avaialble) : base(advertisementKey, AdvertisementType.TYPE_ADMOB_INTERSTITIAL, avaialble)
		{
			adMobInterstitial = interstitialAd;
			adType = AdvertisementType.TYPE_ADMOB_INTERSTITIAL;
		}
	}


	/*
	 * SINGLETON
	 */
	protected bool initialized = false;
	protected static Advertisements_Controller instance;

	public static Advertisements_Controller Instance
	{
		get
		{
			if(instance == null) 
			{
				// find instance
				instance = FindObjectOfType(typeof(Advertisements_Controller)) as Advertisements_Controller;
				
				// if still null, create gameObject with component and sets as DontDestroyOnLoad
				if(instance == null)
				{
					GameObject singleton = new GameObject("Advertisements_Controller");
					DontDestroyOnLoad(singleton);
					instance = singleton.AddComponent<Advertisements_Controller>();
				}
			}
			return instance; 
		}
	}

	protected virtual void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
	}
	
	public void Initialize() 
	{
		if(!initialized) {
			advertisementsAvailable = new Dictionary<string, AdvertisementHandler>();
#if UNITY_ANDROID
			if(!Application.isEditor) {
				Util.Instance.DebugLog(">>AD CONVERSIONS<< Initializing Android JNI", 21);
				AndroidJNI.AttachCurrentThread();
				if(AdColonyVideo) {
					string[] zoneIds = new string[] { GlobalReferences.ADCOLONY_ANDROID_WW_WATCH_VIDEO_CHANNEL_1, GlobalReferences.ADCOLONY_ANDROID_WW_WATCH_VIDEO_CHANNEL_2 };
					Util.Instance.DebugLog(">>AD CONVERSIONS<< Initializing Ad Colony", 26);
					AdColony.Configure(SaveData_Local_Controller.Instance.ceServerSettingsData.client_version, GlobalReferences.ADCOLONY_ANDROID_APP_ID, zoneIds);
					AdColony.OnV4VCResult = cbV4VCResult;
					AdColony.OnVideoStarted += cbVideoStarted;
					AdColony.OnVideoFinished = cbVideoFinished;
					AdColony.OnAdAvailabilityChange = cbAdAvailabilityChange;
				}
				if(ChartboostInterstitials) {
					Util.Instance.DebugLog(">>CHARTBOOST INTERSTITIALS<< INITIALIZING CHARTBOOST CONTROLLER:" + Chartboost_Controller.Instance.ToString(), 26);
					Chartboost_Controller.Instance.Initialize();
				}

				Util.Instance.DebugLog(">>ADVERTISEMENT CONTROLLER<< INITIALIZATION COMPLETE", 26);
			}
#endif
			initialized = true;
		}
	}
	
	
	/*
	 * ADMOB BANNER (BANNER & INTERSTITIALS) 
	 */

#region ADMOB BANNER CODE
	private void CreateAdMobBanner(string adKey) 
	{
		if(AdMobBanners) {
			Util.Instance.DebugLog(">>AD MOB BANNER<< CREATING AD MOB BANNER! "+adKey, 26);
			if(!advertisementsAvailable.ContainsKey(adKey)) {
				com.microeyes.admob.BannerAd ourBanner = com.microeyes.admob.AdmobManager.Prepare<com.microeyes.admob.BannerAd>(adKey);
				Util.Instance.DebugLog(">>AD MOB BANNER<< AD MOB BANNER PREPARED! "+ourBanner, 26);
				if(ourBanner != null) {
					ourBanner.BannerType = com.microeyes.admob.EBannerAdType.SmartBanner;
					ourBanner.Orientation = com.microeyes.admob.EOrientation.Auto;
					ourBanner.AnimInType = com.microeyes.admob.EAnimationInType.EaseInOutQuart;
					ourBanner.AnimOutType = com.microeyes.admob.EAnimationOutType.None;
					ourBanner.SetPosition( com.microeyes.admob.EPosition.BOTTOM, com.microeyes.admob.EPosition.CENTER );
					Util.Instance.DebugLog(">>AD MOB BANNER<< AD MOB BANNER SETTINGS COMPLETE! "+adKey, 26);
					
					ourBanner.Create();
					advertisementsAvailable.Add(adKey, new AdMobBannerHandler(adKey, ourBanner, false));
					Util.Instance.DebugLog(">>AD MOB BANNER<< AD MOB BANNER CREATED! "+adKey, 26);
				}
			}
		}
	}
	
	private void ShowAdMobBanner(AdMobBannerHandler bannerHandler) 
	{
		Util.Instance.DebugLog(">>AD MOB CONTROLLER<< ShowAdMobBanner!", 26);
		if(bannerHandler.adAvailable) {
			if(eventBannerShown != null) {
				eventBannerShown(bannerHandler.adKey);
			}
			bannerHandler.adMobBanner.Show();
		} else {
			bannerHandler.adMobBanner.OnAdLoaded -= cbAdMobBannerLoaded;
			bannerHandler.adMobBanner.OnAdClosed -= cbAdMobBannerClosed;
			bannerHandler.adMobBanner.OnAdFailedToLoad -= cbAdMobBannerFailedToLoad;
			bannerHandler.adMobBanner.OnAdLoaded += cbAdMobBannerLoaded;
			bannerHandler.adMobBanner.OnAdClosed += cbAdMobBannerClosed;
			bannerHandler.adMobBanner.OnAdFailedToLoad += cbAdMobBannerFailedToLoad;
			bannerHandler.adMobBanner.Load();
		}
	}
	
	private void cbAdMobBannerLoaded(string result) 
	{
		Util.Instance.DebugLog("!!AD MOB BANNER!! AD MOB BANNER LOADED! " + result, 26);
		if(advertisementsAvailable.ContainsKey(result)) {
			AdvertisementHandler advertisementHandler = advertisementsAvailable[result];
			AdMobBannerHandler adMobBannerHandler = (AdMobBannerHandler)advertisementHandler;
			adMobBannerHandler.adMobBanner.OnAdLoaded -= cbAdMobBannerLoaded;
			adMobBannerHandler.adMobBanner.OnAdFailedToLoad -= cbAdMobBannerFailedToLoad;
			if(!adMobBannerHandler.adAvailable) {
				adMobBannerHandler.adAvailable = true;
				if(eventBannerShown != null) {
					eventBannerShown(adMobBannerHandler.adKey);
				}
			}
		}
	}
	
	private void cbAdMobBannerFailedToLoad(string result, com.microeyes.admob.EAdErrorCode errorCode) 
	{
		Util.Instance.DebugLog("!!AD MOB BANNER!! AD MOB BANNER FAILED TO LOAD! " + result, 26);
		Util.Instance.DebugLog("!!AD MOB BANNER!! AD MOB BANNER ERROR CODE IS! " + errorCode.ToString("g"), 26);
		if(advertisementsAvailable.ContainsKey(result)) {
			AdvertisementHandler advertisementHandler = advertisementsAvailable[result];
			advertisementHandler.adAvailable = false;
		}
	}
	
	private void HideAdMobBanner(AdMobBannerHandler bannerHandler) 
	{
		Util.Instance.DebugLog(">>AD MOB BANNER<< HIDE AD MOB BANNER! " + bannerHandler.adKey, 26);
		com.microeyes.admob.AdmobManager.HideBanner(bannerHandler.adKey);
	}
	
	private void cbAdMobBannerClosed(string result)
	{
		if(eventBannerClosed != null) {
			eventBannerClosed(result);
		}
	}
#endregion
	
	public virtual void CreateBannerAd(string adKey, AdvertisementType adType) 
	{
		if(bannerAdAvailable && !advertisementsAvailable.ContainsKey(adKey)) {
			if(adType == AdvertisementType.TYPE_ADMOB_BANNER) {
				CreateAdMobBanner(adKey);
			}
		}
	}
	
	public virtual bool CanDisplayBannerAd(string adKey = "") 
	{		
		if(bannerAdAvailable && advertisementsAvailable.ContainsKey(adKey)) {
			if(advertisementsAvailable[adKey].adType == AdvertisementType.TYPE_ADMOB_BANNER) {
				return true;
			} else {
				return advertisementsAvailable[adKey].adAvailable;
			}
		}
		return false;
	}

	public virtual void ShowBannerAd(string adKey) 
	{
		Util.Instance.DebugLog(">>ADVERTISING CONTROLLER<< ShowBannerAd!", 26);
		if(advertisementsAvailable.ContainsKey(adKey)) {
			AdvertisementHandler advertisementHandler = advertisementsAvailable[adKey];
			if(advertisementHandler.adType == AdvertisementType.TYPE_ADMOB_BANNER) {
				ShowAdMobBanner((AdMobBannerHandler)advertisementHandler);
			}
		}
	}
	
	public virtual void HideBannerAd(string adKey) 
	{
		Util.Instance.DebugLog(">>ADVERTISING CONTROLLER<< HideBannerAd!", 26);
		if(advertisementsAvailable.ContainsKey(adKey)) {
			AdvertisementHandler advertisementHandler = advertisementsAvailable[adKey];
			if(advertisementHandler.adType == AdvertisementType.TYPE_ADMOB_BANNER) {
				HideAdMobBanner((AdMobBannerHandler)advertisementHandler);
			}
		}
	}
	
	/*
	 * INTERSTITIALS
	 */ 
	public bool ChartboostInterstitials = true;

	public string lastInterstitialName = "";

	Dictionary<string, AdvertisementHandler> chartboostInterstitialKeys;

	public bool CanDisplayInterstitialAd(string interstitialLocation) 
	{
		bool interstitialYes = false;

		Util.Instance.DebugLog(">>AD CONVERSIONS<< CanDisplayInterstitialAd: " + interstitialLocation.ToString() + " is it cached? : " + interstitialYes, 8);
		return interstitialYes;
	}
	
	public void DisplayInterstitialAd(string interstitialLocation) 
	{
	}

	/*
	 * CHARBOOST EVENT HANDLERS
	 */
	private void cbChartboostDidShowInterstitial(string location) 
	{
		Util.Instance.DebugLog(">>AD CONVERSIONS<< Finished Chartboost interstitial: " + location, 8);
		if(lastInterstitialName != string.Empty) {
			Chartboost_Controller.Instance.CacheInterstitial(lastInterstitialName);
			lastInterstitialName = string.Empty;
		}
		if(eventInterstitialShow != null) {
			eventInterstitialShow();
		}
	}
	private void cbChartboostDidFinishInterstitial(string location) 
	{
		Util.Instance.DebugLog(">>AD CONVERSIONS<< Finished Chartboost interstitial: " + location, 8);
		if(lastInterstitialName != string.Empty) {
			Chartboost_Controller.Instance.CacheInterstitial(lastInterstitialName);
			lastInterstitialName = string.Empty;
		}
		if(eventInterstitialComplete != null) {
			eventInterstitialComplete();
		}
	}

	private void cbChartboostFailedToCacheInterstitial(string location) 
	{
		Util.Instance.DebugLog(">>AD CONVERSIONS<< Failed Chartboost interstitial.", 8);
		Chartboost_Controller.Instance.eventChartboostDidFinishInterstitial -= cbChartboostDidFinishInterstitial;
		Chartboost_Controller.Instance.eventChartboostFailedToCacheInterstitial -= cbChartboostFailedToCacheInterstitial;
		if(lastInterstitialName != string.Empty) {
			lastInterstitialName = string.Empty;
		}
		if(eventInterstitialFailedToCache != null) {
			eventInterstitialFailedToCache(location);
		}
	}
	
	/*
	 * AD COLONY VIDEO
	 */ 
	public bool AdColonyVideo = true;

	public void cbAdAvailabilityChange(bool available, string zoneIdChanged) 
	{
		Util.Instance.DebugLog("!!ADVERTISING CONTROLLER - AD COLONY!! cbAdAvailabilityChanged to: " + available.ToString() + " zoneID: " + zoneIdChanged + " DOES ADVERTISEMENT EXIST? " + advertisementsAvailable.ContainsKey(zoneIdChanged).ToString(), 26);
		if(advertisementsAvailable.ContainsKey(zoneIdChanged)) {
			Util.Instance.DebugLog("!!ADVERTISING CONTROLLER - AD COLONY!! AVAILABILITY WAS UPDATED!!!!", 26);
			advertisementsAvailable[zoneIdChanged].adAvailable = available;
		}
		if(eventVideoAvailable != null) {
			eventVideoAvailable(available);
		}
	}

	/*
	 * AD COLONY VIDEO
	 */
	public void cbVideoStarted() 
	{
		if(eventVideoDisplayStart != null) {
			eventVideoDisplayStart(GlobalReferences.ADCOLONY_PLATFORM);
		}
	}
	
	public void cbVideoFinished(bool success) 
	{
		Util.Instance.DebugLog("!!AD CONVERSIONS - AD COLONY!! cbVideoFinished: " + success, 26);	
		if(!success && eventVideoDisplayFail != null) {
			eventVideoDisplayFail(GlobalReferences.ADCOLONY_PLATFORM);
		}
	}
	
	public void cbV4VCResult(bool success, string currencyName, int currencyAwarded) 
	{
		Util.Instance.DebugLog("!!AD CONVERSIONS - AD COLONY!! V4VC RESULT EVENT SUCCESS: " + success, 26);
		if(success && eventVideoDisplayComplete != null) {
			eventVideoDisplayComplete(GlobalReferences.ADCOLONY_PLATFORM);
		} else if(!success && eventVideoDisplayFail != null) {
			eventVideoDisplayFail(GlobalReferences.ADCOLONY_PLATFORM);
		}
	}
	
	public virtual void CreateVideoAd(string adKey, AdvertisementType adType) 
	{
		if(videoAdAvailable && !advertisementsAvailable.ContainsKey(adKey) && adType == AdvertisementType.TYPE_ADCOLONY_VIDEO) {
			Util.Instance.DebugLog(">>ADVERTISING CONTROLLER - AD COLONY<< Create Video Advertisement ZONE ID: " + adKey, 26);
			advertisementsAvailable.Add(adKey, new AdvertisementHandler(adKey, adType, false));
			CanPlayVideoAd(adKey);
		}
	}
	
	public bool CanPlayVideoAd(string adKey) 
	{
		if(videoAdAvailable && advertisementsAvailable.ContainsKey(adKey)) {
			AdvertisementHandler advertisementHandler = advertisementsAvailable[adKey];
			if(!advertisementHandler.adAvailable && advertisementHandler.adType == AdvertisementType.TYPE_ADCOLONY_VIDEO) {
				advertisementHandler.adAvailable = AdColony.IsV4VCAvailable(adKey);
			}
			return advertisementHandler.adAvailable;
		}
		return false;
	}
	
	public void ShowVideoAd(string adKey) 
	{
		if(advertisementsAvailable.ContainsKey(adKey)) {
			AdvertisementHandler advertisementHandler = advertisementsAvailable[adKey];
			if(advertisementHandler.adType == AdvertisementType.TYPE_ADCOLONY_VIDEO) {
				AdColony.ShowV4VC(false, adKey);
			}
		}
	}
	
	public bool FlurryVideo = false;
	
	public void DisplayOfferWall() 
	{
	}
	
	/*
	 * TAPJOY
	 */ 
	public bool TapjoyInterstitials = false;
	public bool TapjoyOfferwall = false;

	private void cbTapjoyOfferwallGameResumeEvent(bool pause) 
	{
		if(!pause) {
			UnityAppState_Controller.Instance.eventApplicationPause -= cbTapjoyOfferwallGameResumeEvent;
		}
	}
	
	private void OnUpdatedUncollectedTapjoyOfferwallAdSuccessEvent() 
	{
	}
	
	private void OnClientSettingsControllerRegisteredEvent() 
	{
	}
	
	private void OnLoginMenuInitialized() 
	{
	}
	
	private void OnUserDataUpdatedEvent() 
	{
	
	}
		
	public bool FlurryOfferall = false;
}
