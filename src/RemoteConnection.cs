using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System;
using JsonFx.Json;

public class RemoteConnection : MonoBehaviour {

	public string WORDWAYS_API_DEV_PORT = string.Empty;
	public string WORDWAYS_APP_DEV_URL = string.Empty;

	public string WORDWAYS_API_STAGING_PORT = string.Empty;
	public string WORDWAYS_APP_STAGING_URL = string.Empty;

	public string WORDWAYS_API_PRODUCTION_PORT = string.Empty;
	public string WORDWAYS_APP_PRODUCTION_URL = string.Empty;

	public string WORDWAYS_REACHABILITY_URL = string.Empty;

	/// <summary>
	/// The count includes the first send: an empty-reply request is sent at most three times, and
	/// the third failure reaches errback.
	/// </summary>
	private const int WORDWAYS_SERVER_CONNECTION_ATTEMPTS_BEFORE_ERRBACK = 3;
	private static RemoteConnection instance = null;

	/// <summary>
	/// Serialized once in Awake; errbacks get it whenever no usable server body exists.
	/// </summary>
	private string remoteConnectionErrorJSON = string.Empty;

	public delegate void OnInternetConnectionAvailable_EventHandler();
	public event OnInternetConnectionAvailable_EventHandler onInternetConnectionAvailable;

	public delegate void OnInternetConnectionLost_EventHandler();
	public event OnInternetConnectionLost_EventHandler onInternetConnectionLost;

	private Dictionary<string, Texture2D> webTextures;
	/// <summary>
	/// Entries are removed when a call finishes; on a resend the entry is moved to the new WWW key.
	/// </summary>
	private Dictionary<WWW, ServerPackage> remoteCalls;
	private Dictionary<string, object> remoteConnectionError;
	/// <summary>
	/// Starts false, so calls made before the first reachability probe finishes go straight to
	/// errback.
	/// </summary>
	private bool internetConnectionAvailable;

	#region Shared
	public static RemoteConnection Instance{
		get{
			return instance;
		}
	}
	void Awake(){
		// Instance is set here and the getter never creates one, so it reads null before any Awake
		// and points to the last component woken.
		instance = this;
		this.webTextures = new Dictionary<string, Texture2D>();
		this.remoteCalls = new Dictionary<WWW, ServerPackage>();

		this.remoteConnectionError = new Dictionary<string, object>{
			{"exception", "Please check your connection" },
			{"exception_title","Connection Error"}
		};

		this.remoteConnectionErrorJSON = JsonWriter.Serialize(this.remoteConnectionError);
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(this.coInitializeInternetReachability());
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnLoginMenuInitializedEvent(){
		StartCoroutine(this.coCheckForInternetReachability());
	}
	#endregion
	#region Remote Calls
	/// <summary>
	/// Example: {"id":5} is sent as {"data":{"id":5}}.
	/// </summary>
	public string BuildJSONString(Dictionary<string,object> dataPacket){
		Dictionary<string,object> packet = new Dictionary<string, object> ();
		packet.Add ("data", dataPacket);
		return JsonWriter.Serialize(packet);
	}

	public void RemoteJSONCall(string remote_location,string json,Action<string> callback = null, Action<string> errback = null, float timeout = 0f){

		if (this.internetConnectionAvailable == false) {
			if (errback != null)
				errback(remoteConnectionErrorJSON);
			return;
		}

		string httpAddress = string.Empty;

		Util.Instance.DebugLog("ALERT: Remote JSON call going to server!! Call: " + remote_location, LogType.REMOTE_CONNECTION);

		// publishSettings has three values and each branch matches one, so exactly one address is
		// built; only production uses https.
		if(SaveData_Local_Controller.Instance.publishSettings == SaveData_Local_Controller.PublishSettings.PUBLISH_DEV)
			httpAddress += "http://" + WORDWAYS_APP_DEV_URL + ":" + WORDWAYS_API_DEV_PORT +"/" + remote_location;

		if(SaveData_Local_Controller.Instance.publishSettings == SaveData_Local_Controller.PublishSettings.PUBLISH_STAGING)
			httpAddress += "http://" + WORDWAYS_APP_STAGING_URL + ":" + WORDWAYS_API_STAGING_PORT +"/" + remote_location;

		if(SaveData_Local_Controller.Instance.publishSettings == SaveData_Local_Controller.PublishSettings.PUBLISH_PRODUCTION)
			httpAddress += "https://" + WORDWAYS_APP_PRODUCTION_URL + ":" + WORDWAYS_API_PRODUCTION_PORT +"/" + remote_location;

		ASCIIEncoding ASCII = new ASCIIEncoding();
		byte[] postData = ASCII.GetBytes(json);

		Hashtable headers = new Hashtable();
		headers.Add("Content-Type", "application/json");
		headers.Add("Content-Length", json.Length);

		// Passing postData makes the WWW send a POST.
		WWW wwwCall = new WWW(httpAddress, postData, headers);

		ServerPackage serverPackage = new ServerPackage ();
		serverPackage.callback = callback;
		serverPackage.errback = errback;
		// Only the relative path is kept here, for logging; a resend takes the full address from
		// wwwCall.url instead.
		serverPackage.httpAddress = remote_location;
		serverPackage.json = json;
		serverPackage.timeout = timeout;
		serverPackage.wwwCall = wwwCall;

		this.remoteCalls.Add (serverPackage.wwwCall, serverPackage);

		StartCoroutine(YieldRemoteCall(serverPackage));
	}

	IEnumerator YieldRemoteCall(ServerPackage remoteCall){
		WWW wwwCall = remoteCall.wwwCall;
		yield return wwwCall;
		if (wwwCall.isDone) {
			if (wwwCall.error == null) {
				// An error-free reply counts as failure when it is empty or is a server exception;
				// errback then gets the body, or the canned JSON if the body is empty. When
				// errback is null, such a reply goes to callback instead.
				if ((this.IsServerException (wwwCall.text) || wwwCall.text.Length <= 0) && remoteCall.errback != null) {
					Util.Instance.DebugLog (">>REMOTE CONNECTION ERROR<< Server exception: " + wwwCall.text, LogType.REMOTE_CONNECTION);
					remoteCall.errback.Invoke (wwwCall.text.Length > 0 ? wwwCall.text : remoteConnectionErrorJSON);
				} else {
					Util.Instance.DebugLog (">>REMOTE CONNECTION SUCCESS<< Call success: " + remoteCall.httpAddress, LogType.REMOTE_CONNECTION);
					if (remoteCall.callback != null) {
						remoteCall.callback.Invoke (wwwCall.text);
					}
				}
				// Both outcomes of an error-free reply end here: release the WWW and drop the
				// tracked call.
				wwwCall.Dispose ();
				this.remoteCalls.Remove (remoteCall.wwwCall);
			} else {
				Util.Instance.DebugLog (">>REMOTE CONNECTION ERROR<< Remote call error: " + wwwCall.error, LogType.REMOTE_CONNECTION);
				// Only this exact error text leads to a resend; every other transport error
				// reaches errback once.
				if(wwwCall.error == "Empty reply from server"){
					this.AttemptProcessServerPackageError(remoteCall, false);
				}
				else {
					// A body that is not the server's exception (none, or an error page) reaches the
					// errback as the connection error.
					Util.Instance.DebugLog(">>REMOTE CONNECTION ERROR<< Server exception: " + wwwCall.text, LogType.REMOTE_CONNECTION);
					if (remoteCall.errback != null)
						remoteCall.errback(this.IsServerException(wwwCall.text) ? wwwCall.text : remoteConnectionErrorJSON);
					wwwCall.Dispose ();
					this.remoteCalls.Remove (remoteCall.wwwCall);
				}
			}
		} else {
			Util.Instance.DebugLog(">>REMOTE CONNECTION ERROR<< Remote call timed out!!", LogType.REMOTE_CONNECTION);
			// Passing true skips any resend and sends errback at once.
			this.AttemptProcessServerPackageError(remoteCall, true);
		}
	}

	private void AttemptProcessServerPackageError(ServerPackage remoteCall, bool failAllAttempts = false){
		if (remoteCall != null) {
			// The count lives on the package, so it survives across resends of the same request.
			remoteCall.attempts += 1;
			if (remoteCall.attempts >= RemoteConnection.WORDWAYS_SERVER_CONNECTION_ATTEMPTS_BEFORE_ERRBACK || failAllAttempts) {
				Util.Instance.DebugLog(">>REMOTE CONNECTION ERROR<< TOO MANY ATTEMPTS!!", LogType.REMOTE_CONNECTION);
				if (remoteCall.errback != null)
					remoteCall.errback(remoteConnectionErrorJSON);
				remoteCall.wwwCall.Dispose();
				this.remoteCalls.Remove (remoteCall.wwwCall);
			} else if (remoteCall.attempts < RemoteConnection.WORDWAYS_SERVER_CONNECTION_ATTEMPTS_BEFORE_ERRBACK) {
				Util.Instance.DebugLog (">>REMOTE CONNECTION ERROR<< Attempt Again!! " + remoteCall.attempts.ToString (), LogType.REMOTE_CONNECTION);
				// A finished WWW answers no more: the attempt sends the request anew.
				this.remoteCalls.Remove (remoteCall.wwwCall);
				// The body is re-encoded from the stored json, and the headers are rebuilt to
				// match RemoteJSONCall.
				remoteCall.wwwCall = new WWW(remoteCall.wwwCall.url, Encoding.ASCII.GetBytes(remoteCall.json), new Hashtable{ {"Content-Type", "application/json"}, {"Content-Length", remoteCall.json.Length} });
				this.remoteCalls.Add (remoteCall.wwwCall, remoteCall);
				this.StartCoroutine (this.YieldRemoteCall (remoteCall));
			}
		}
	}

	// A server exception is a JSON object holding the "exception" key; a reply that only holds the word is not one.
	private bool IsServerException(string text){
		try {
			// Example: {"exception":"x"} gives true; {"data":1} gives false; text that does not
			// parse throws and gives false.
			Dictionary<string, object> reply = JsonReader.Deserialize<Dictionary<string, object>>(text);
			return reply != null && reply.ContainsKey("exception");
		} catch (Exception) {
			return false;
		}
	}
	#endregion
	#region WWW / Web Textures
	public void LoadWebTexture(string url, Action call){
		StartCoroutine (coLoadWebTexture(url,call));
	}

	private IEnumerator coLoadWebTexture(string url, Action call){
		if (url != null) {
			// A URL is downloaded only if no texture for it is cached yet.
			if (!this.webTextures.ContainsKey (url)) {
				WWW www = new WWW(url);
				yield return www;
				// The cache is checked again after the wait, because two loads of one URL can both
				// start before either finishes; the first to finish adds the texture.
				if(www.error == null && www.texture && !this.webTextures.ContainsKey (url)){
					this.webTextures.Add(url,www.texture);
				}
				www.Dispose();
			}		
		}
		// The callback runs whether the download succeeded, failed or was skipped for a null URL;
		// GetWebTexture returns null in the failure cases.
		if (call != null) {
			call.Invoke();
			call = null;
		}
	}

	public Texture2D GetWebTexture(string url){
		if (url != null) {
			if(this.webTextures.ContainsKey(url)){
				return this.webTextures[url];
			}
		}
		return null;
	}
	#endregion
	#region Internet Reachibility
	public bool IsNetworkConnectionAvailable(){
		return this.internetConnectionAvailable;
	}

	IEnumerator coInitializeInternetReachability(){
		// In the editor with dev settings, no probe is sent and the connection is marked
		// available.
		if (Application.isEditor && SaveData_Local_Controller.Instance.publishSettings == SaveData_Local_Controller.PublishSettings.PUBLISH_DEV) {
			this.internetConnectionAvailable = true;
		} else {
			WWW www = new WWW(WORDWAYS_REACHABILITY_URL);
			yield return www;
			if (www.error == null) {			
				this.internetConnectionAvailable = true;
			} else {
				this.internetConnectionAvailable = false;
			}
		}
	}

	/// <summary>
	/// Each round waits one second, probes, raises an event only when the flag changes, and then
	/// waits five more seconds, so probes are about six seconds apart plus request time.
	/// </summary>
	IEnumerator coCheckForInternetReachability(){
		while (true) {
			yield return new WaitForSeconds(1f);
			// In the editor with dev settings the loop keeps ticking each second without probing,
			// so the flag keeps its earlier value.
			if (Application.isEditor && SaveData_Local_Controller.Instance.publishSettings == SaveData_Local_Controller.PublishSettings.PUBLISH_DEV) {
				continue;
			}

			WWW www = new WWW (WORDWAYS_REACHABILITY_URL);
			yield return www;
			if (www.error != null) {
				if (this.internetConnectionAvailable == true) {
					if (onInternetConnectionLost != null) {
						onInternetConnectionLost ();
					}
				}
				this.internetConnectionAvailable = false;
				yield return new WaitForSeconds(5f);

			} else {
				if (this.internetConnectionAvailable == false) {
					if (onInternetConnectionAvailable != null) {
						onInternetConnectionAvailable ();
					}
				}
				this.internetConnectionAvailable = true;
				yield return new WaitForSeconds(5f);
			}
		}
	}
	#endregion
}
