/*
 * Bundles one request's address, JSON body, success and error callbacks, timeout, attempt count
 * and WWW handle, all empty, null or zero on construction.
 */
using UnityEngine;

public class ServerPackage {
	public string httpAddress;
	public string json;
	public System.Action<string> callback;
	public System.Action<string> errback;
	public float timeout;
	public int attempts;
	public WWW wwwCall;
	
	public ServerPackage()
	{
		httpAddress = string.Empty;
		json = string.Empty;
		callback = null;
		errback = null;
		timeout = 0f;
		attempts = 0;
		wwwCall = null;
	}
}
