/*
 * A lazily created plain-class singleton over the EtceteraAndroid plugin. showWebView subscribes
 * to the plugin's cancel event before opening the URL, and the handler unsubscribes and raises
 * onWebViewClosed. In the editor both show methods do nothing.
 */
using UnityEngine;

public class Etcetera_Controller {
	
	private static Etcetera_Controller ins;
	
	public static Etcetera_Controller Instance
	{
		get
		{
			if( ins == null )
			{
				ins = new Etcetera_Controller();
				ins.Initialize();
			}
			
			return ins;
		}
	} //singleton
	
	public delegate void OnWebViewClosed_EventHandler();
	public event OnWebViewClosed_EventHandler onWebViewClosed;
	
	private void Initialize () {
	}
	
	public void showWebView(string dialogTitle, string url) {
		if (!Application.isEditor) {
			// Every call adds one subscription and each cancel removes one, keeping opens and
			// notifications paired.
			EtceteraAndroidManager.webViewCancelledEvent += OnWebViewClosedEvent;
			EtceteraAndroid.showWebView(url);
		}
	}
	
	protected void OnWebViewClosedEvent() {
		
		EtceteraAndroidManager.webViewCancelledEvent -= OnWebViewClosedEvent;
		
		if(onWebViewClosed != null) {
			onWebViewClosed();
		}
	}

	public void showEmailComposer(string toAddress, string subject, string text, bool isHTML) {
		
		if (!Application.isEditor) {
			EtceteraAndroid.showEmailComposer(toAddress, subject, text, isHTML);
		}
	}
}
