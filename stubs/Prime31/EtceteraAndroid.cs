// Stands in for Prime31's Etcetera plug-in for Android (EtceteraAndroid, EtceteraAndroidManager): no device UI;
// logs what it is asked to show, and a web view is closed by the user on the next frame.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showToast(string text, bool useShortDuration) { Debug.Log("[Etcetera] toast: " + text); }

	public static void showWebView(string url)
	{
		Debug.Log("[Etcetera] web view: " + url);
		SdkCallbacks.Later(() => { if (EtceteraAndroidManager.webViewCancelledEvent != null) EtceteraAndroidManager.webViewCancelledEvent(); });
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Debug.Log("[Etcetera] email composer: to " + toAddress + ", subject " + subject + ": " + text);
	}
}

public static class EtceteraAndroidManager
{
	public static Action webViewCancelledEvent;
}
