/*
 * Sends account requests to server endpoints and turns each reply into a C# event. Each public
 * method builds a parameter dictionary and passes it through RemoteConnection.BuildJSONString to
 * RemoteJSONCall, together with an endpoint path, a success callback and a failure callback. The
 * success callback deserializes the reply into a DB_User, or a DB_UserAccount for both login
 * calls. The failure callback reads an error object. Each callback raises its event only when
 * something has subscribed, otherwise the parsed result is discarded, so handlers must be attached
 * through Instance before the reply arrives.
 */
using UnityEngine;
using JsonFx.Json;
using System.Collections.Generic;

public class REST_UserAccount
{
	/// <summary>
	/// Created on the first read of Instance and reused after that; handlers attached to one object
	/// are not seen by another.
	/// </summary>
	private static REST_UserAccount ins;
	
	//Event Handlers
	public delegate void EventUserPasswordChangedSuccess_EventHandler(DB_User user);
	/// <summary>
	/// Each success event passes the deserialized reply. Each fail event passes the reply's
	/// "exception_title" as its first argument and its "exception" text as the second.
	/// </summary>
	public event EventUserPasswordChangedSuccess_EventHandler eventUserPasswordChangedSuccess;
	
	public delegate void EventUserPasswordChangedFail_EventHandler(string exception, string description);
	public event EventUserPasswordChangedFail_EventHandler eventUserPasswordChangedFail;

	public delegate void EventSaveUserDataSuccess_EventHandler(DB_User user);
	public event EventSaveUserDataSuccess_EventHandler eventSaveUserDataSuccess;
	
	public delegate void EventSaveUserDataFail_EventHandler(string exception, string description);
	public event EventSaveUserDataFail_EventHandler eventSaveUserDataFail;
	
	public delegate void EventGetUserDataSuccess_EventHandler(DB_User user);
	public event EventGetUserDataSuccess_EventHandler eventGetUserDataSuccess;
	
	public delegate void EventGetUserDataFail_EventHandler(string exception, string description);
	public event EventGetUserDataFail_EventHandler eventGetUserDataFail;
	
	public delegate void EventLoginSuccess_EventHandler(DB_UserAccount userAccount);
	public event EventLoginSuccess_EventHandler eventLoginSuccess;
	
	public delegate void EventLoginFail_EventHandler(string exception, string description);
	public event EventLoginFail_EventHandler eventLoginFail;
	
	public delegate void EventResetGuestAccountSuccess_EventHandler(DB_User user);
	public event EventResetGuestAccountSuccess_EventHandler eventResetGuestAccountSuccess;
	
	public delegate void EventResetGuestAccountFail_EventHandler(string exception, string description);
	public event EventResetGuestAccountFail_EventHandler eventResetGuestAccountFail;
	
	public static REST_UserAccount Instance
	{
		get
		{
			if (ins == null)
			{
				ins = new REST_UserAccount();
			}
			return ins;
		}
	}
	
	/// <summary>
	/// Takes user_id and session_password from the user held by
	/// UserAccount_Controller.Instance.controllerData, so that user must already be set. The whole
	/// controllerData is serialized by JsonWriter into one string value under "user", which nests
	/// JSON inside the request JSON.
	/// </summary>
	public void GetUserDataPacket()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("user_id", UserAccount_Controller.Instance.controllerData.user.user_id);
		parameters.Add("session_password", UserAccount_Controller.Instance.controllerData.user.session_password);
		// The platform goes under "conversion_platform" here, while SaveUserData and LoginGuest
		// send it under "clientPlatform".
		parameters.Add("conversion_platform", SaveData_Local_Controller.Instance.clientPlatform);
		parameters.Add("user", JsonWriter.Serialize(UserAccount_Controller.Instance.controllerData));

		RemoteConnection.Instance.RemoteJSONCall
		(
			"Home/GetUpdatedUserAndTokenData",
			RemoteConnection.Instance.BuildJSONString(parameters),
			cbREST_GetUserDataPacketSuccess,
			cbREST_GetUserDataPacketFail,
			// No start delay
			0.0f
		);
	}
	
	private void cbREST_GetUserDataPacketSuccess(string response)
	{
		// JsonFx maps the reply onto DB_User's members itself; DB_User.LoadJSON and its per-key
		// defaults are not used here.
		DB_User userData = JsonReader.Deserialize<DB_User>(response);
		
		if (eventGetUserDataSuccess != null) { eventGetUserDataSuccess(userData); }
	}
	
	private void cbREST_GetUserDataPacketFail(string response)
	{
		// The failure reply must be a JSON object holding both "exception_title" and "exception".
		// If either key is missing, the indexer throws KeyNotFoundException before any handler
		// runs.
		Dictionary<string, object> ExceptionDict = JsonReader.Deserialize<Dictionary<string, object>>(response);
		
		if (eventGetUserDataFail != null) { eventGetUserDataFail(ExceptionDict["exception_title"].ToString(),ExceptionDict["exception"].ToString()); }
	}
	
	/// <summary>
	/// Passes both new password fields to the server as given; this method does not compare them.
	/// </summary>
	public void UserSubmitNewPassword(long userId, string sessionPassword, string newPassword, string newPasswordConfirmation)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("user_id", userId);
		parameters.Add("session_password", sessionPassword);
		parameters.Add("new_password", newPassword);
		parameters.Add("new_password_confirmation", newPasswordConfirmation);
		
		RemoteConnection.Instance.RemoteJSONCall
		(
			"Home/UpdateAccountPassword",
			RemoteConnection.Instance.BuildJSONString(parameters),
			cbREST_UserPasswordChangedSuccess,
			cbREST_UserPasswordChangedFail,
			// No start delay
			0.0f
		);
	}
	
	private void cbREST_UserPasswordChangedSuccess(string response)
	{
		// A successful password change reports a DB_User rather than a status, parsed the same way
		// as in the other DB_User callbacks.
		DB_User userData = JsonReader.Deserialize<DB_User>(response);
		
		if (eventUserPasswordChangedSuccess != null) { eventUserPasswordChangedSuccess(userData); }
	}
	
	private void cbREST_UserPasswordChangedFail(string response)
	{
		Dictionary<string, object> ExceptionDict = JsonReader.Deserialize<Dictionary<string, object>>(response);
		
		if (eventUserPasswordChangedFail != null) { eventUserPasswordChangedFail(ExceptionDict["exception_title"].ToString(),ExceptionDict["exception"].ToString()); }
	}
	
	//User Data
	
	public void SaveUserData(long userId, string sessionPassword, string clientPlatform, DB_User user)
	{
		// Unlike GetUserDataPacket, the id, session and user come from the arguments, and only the
		// DB_User is serialized into "user", not the whole controller data.
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("user_id", userId);
		parameters.Add("session_password", sessionPassword);
		parameters.Add("clientPlatform", clientPlatform);
		// JsonWriter serializes the object directly, so this text has typed JSON values, not the
		// all-string shape of DB_User.GetJSON.
		parameters.Add("user", JsonWriter.Serialize(user));
		
		RemoteConnection.Instance.RemoteJSONCall
		(
			"Home/SaveUserData",
			RemoteConnection.Instance.BuildJSONString(parameters),
			cbREST_SaveUserDataSuccess,
			cbREST_SaveUserDataFail,
			// No start delay
			0.0f
		);
	}
	
	private void cbREST_SaveUserDataSuccess(string response)
	{
		DB_User userData = JsonReader.Deserialize<DB_User>(response);
		
		if (eventSaveUserDataSuccess != null) { eventSaveUserDataSuccess(userData); }
	}
	
	private void cbREST_SaveUserDataFail(string response)
	{
		Dictionary<string, object> ExceptionDict = JsonReader.Deserialize<Dictionary<string, object>>(response);
		
		if (eventSaveUserDataFail != null) { eventSaveUserDataFail(ExceptionDict["exception_title"].ToString(),ExceptionDict["exception"].ToString()); }
	}
	
	//Account Login
	
	public void LoginGuest(string clientPlatform, string deviceUdid)
	{
		// Guest login identifies the player only by the platform and the device_udid passed in.
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("clientPlatform", clientPlatform);
		parameters.Add("device_udid", deviceUdid);
		
		RemoteConnection.Instance.RemoteJSONCall
		(
			"Home/LoginUserGuest",
			RemoteConnection.Instance.BuildJSONString(parameters),
			cbREST_LoginSuccess,
			cbREST_LoginFail,
			// No start delay
			0.0f
		);
	}

	/// <summary>
	/// Sends user_id and session_password along with the email and account name. This method and
	/// LoginGuest share cbREST_LoginSuccess and cbREST_LoginFail, so an eventLoginSuccess handler
	/// cannot tell which of the two requests answered.
	/// </summary>
	public void LoginUserViaNameEmail(long user_id, string session_password, string email, string account_name)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("user_id", user_id);
		parameters.Add("email", email);
		parameters.Add("account_name", account_name);
		parameters.Add("session_password", session_password);
		
		RemoteConnection.Instance.RemoteJSONCall
		(
			"Home/LoginLiveUserNameEmail",
			RemoteConnection.Instance.BuildJSONString(parameters),
			cbREST_LoginSuccess,
			cbREST_LoginFail,
			// No start delay
			0.0f
		);
	}
	
	private void cbREST_LoginSuccess(string response)
	{
		// Both login paths reply with a DB_UserAccount, a different type from the DB_User the
		// other success callbacks produce.
		DB_UserAccount userAccount = JsonReader.Deserialize<DB_UserAccount>(response);
		
		if (eventLoginSuccess != null) { eventLoginSuccess(userAccount); }
	}
	
	private void cbREST_LoginFail(string response)
	{
		Dictionary<string, object> ExceptionDict = JsonReader.Deserialize<Dictionary<string, object>>(response);
		
		if (eventLoginFail != null) { eventLoginFail(ExceptionDict["exception_title"].ToString(),ExceptionDict["exception"].ToString()); }
	}
	
	// Guest Account
	
	public void ResetGuestAccount()
	{
		// The device id is read from UnityEngine.SystemInfo.deviceUniqueIdentifier at call time
		// instead of being passed in as in LoginGuest, so the two match only if LoginGuest was
		// given that same value.
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("device_udid", UnityEngine.SystemInfo.deviceUniqueIdentifier);
		
		RemoteConnection.Instance.RemoteJSONCall
		(
			"Home/ResetGuestAccount",
			RemoteConnection.Instance.BuildJSONString(parameters),
			cbREST_ResetGuestAccountSuccess,
			cbREST_ResetGuestAccountFail,
			// No start delay
			0.0f
		);
	}
	
	private void cbREST_ResetGuestAccountSuccess(string response)
	{
		DB_User user = JsonReader.Deserialize<DB_User>(response);
		
		if (eventResetGuestAccountSuccess != null) { eventResetGuestAccountSuccess(user); }
	}
	
	private void cbREST_ResetGuestAccountFail(string response)
	{
		Dictionary<string, object> ExceptionDict = JsonReader.Deserialize<Dictionary<string, object>>(response);
		
		if (eventResetGuestAccountFail != null) { eventResetGuestAccountFail(ExceptionDict["exception_title"].ToString(),ExceptionDict["exception"].ToString()); }
	}
}
