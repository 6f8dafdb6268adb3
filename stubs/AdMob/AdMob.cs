// Stands in for the AdMob plug-in (com.microeyes.admob): no network; a banner loads and shows on the next frame,
// and closes when hidden.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.microeyes.admob
{
	public enum EBannerAdType { SmartBanner }
	public enum EOrientation { Auto }
	public enum EAnimationInType { EaseInOutQuart }
	public enum EAnimationOutType { None }
	public enum EPosition { BOTTOM, CENTER }
	public enum EAdErrorCode { }

	public static class AdmobManager
	{
		static readonly Dictionary<string, BannerAd> banners = new Dictionary<string, BannerAd>();

		public static T Prepare<T>(string adKey) where T : BannerAd, new()
		{
			T ad = new T();
			ad.adKey = adKey;
			banners[adKey] = ad;
			return ad;
		}

		public static void HideBanner(string adKey)
		{
			BannerAd ad;
			if (banners.TryGetValue(adKey, out ad)) ad.Hide();
		}
	}

	public class BannerAd
	{
		internal string adKey;
		EPosition vertical, horizontal;
		public EBannerAdType BannerType;
		public EOrientation Orientation;
		public EAnimationInType AnimInType;
		public EAnimationOutType AnimOutType;

		public Action<string> OnAdLoaded, OnAdClosed;
		public Action<string, EAdErrorCode> OnAdFailedToLoad;

		public void SetPosition(EPosition verticalPosition, EPosition horizontalPosition) { vertical = verticalPosition; horizontal = horizontalPosition; }

		public void Create() { Debug.Log("[AdMob] banner created: " + adKey); }

		public void Load()
		{
			SdkCallbacks.Later(() => {
				Show();
				if (OnAdLoaded != null) OnAdLoaded(adKey);
			});
		}

		public void Show() { Debug.Log("[AdMob] show banner: " + adKey + " (" + BannerType + ", " + vertical + " " + horizontal + ")"); }

		internal void Hide()
		{
			Debug.Log("[AdMob] hide banner: " + adKey);
			SdkCallbacks.Later(() => { if (OnAdClosed != null) OnAdClosed(adKey); });
		}
	}

	public class InterstitialAd { }
}
