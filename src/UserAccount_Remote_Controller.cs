/*
 * Implements the account controller's login, save and guest-reset operations against
 * REST_UserAccount. Each one subscribes a success handler and a fail handler on the shared
 * REST_UserAccount instance, then starts the request. Whichever handler fires unsubscribes both
 * before acting, so handlers from an earlier request do not run again on later ones. Successes
 * store the returned user in controllerData.user and call the base callbacks. Failures push an
 * exception page through UIPage_Controller and report failure.
 */
using UnityEngine;

public class UserAccount_Remote_Controller : UserAccount_Controller {

	#region Login methods

	public override void LoginGuest() {
		
		REST_UserAccount.Instance.eventLoginSuccess += new REST_UserAccount.EventLoginSuccess_EventHandler(cbREST_LoginSuccess);
		REST_UserAccount.Instance.eventLoginFail += new REST_UserAccount.EventLoginFail_EventHandler(cbREST_LoginFail);
		// The guest is identified by the stored client platform and the device's unique
		// identifier.
		REST_UserAccount.Instance.LoginGuest(SaveData_Local_Controller.Instance.clientPlatform, SystemInfo.deviceUniqueIdentifier);
	}

	private void cbREST_LoginSuccess(DB_UserAccount userAccountData) {
		
		// Removing a freshly built delegate works because delegate equality compares target and
		// method.
		REST_UserAccount.Instance.eventLoginSuccess -= new REST_UserAccount.EventLoginSuccess_EventHandler(cbREST_LoginSuccess);
		REST_UserAccount.Instance.eventLoginFail -= new REST_UserAccount.EventLoginFail_EventHandler(cbREST_LoginFail);
		
		// Only the user part of the response is kept before the base success callback runs with
		// false.
		controllerData.user = userAccountData.user;
		cbLoginSuccess(false);
	}
	
	private void cbREST_LoginFail(string exception, string description) {

		REST_UserAccount.Instance.eventLoginSuccess -= new REST_UserAccount.EventLoginSuccess_EventHandler(cbREST_LoginSuccess);
		REST_UserAccount.Instance.eventLoginFail -= new REST_UserAccount.EventLoginFail_EventHandler(cbREST_LoginFail);

		// Only the exact text "Password Error" gets two labels and two callbacks, cbLoginFail and
		// cbResetGuestAccount; other failures get empty labels and cbLoginFail as the sole
		// callback.
		if (exception == "Password Error") {
			UIPage_Controller.ins.PushException(exception, description, "Ok", "Reset", cbLoginFail, cbResetGuestAccount);
		} else {
			UIPage_Controller.ins.PushException(exception, description, string.Empty, string.Empty, null, cbLoginFail);
		}		
	}
	
	private void cbResetGuestAccount() {

		ResetGuestAccount();
	}

	/// <summary>
	/// Clears the loggedIn flag; with clearUserData the stored user is replaced by a fresh one.
	/// </summary>
	public override void LogoutUser(bool clearUserData) {
		
		// Logout is local only; no request is sent.
		UserAccount_Controller.loggedIn = false;
		
		if(clearUserData) {
			controllerData.user = new DB_User();
		}
	}

	#endregion

	#region Save User methods

	public override void SaveUserData() {
		
		REST_UserAccount.Instance.eventSaveUserDataSuccess += new REST_UserAccount.EventSaveUserDataSuccess_EventHandler(cbREST_SaveUserDataSuccess);
		REST_UserAccount.Instance.eventSaveUserDataFail += new REST_UserAccount.EventSaveUserDataFail_EventHandler(cbREST_SaveUserDataFail);
		DB_User user = controllerData.user;
		// The session credentials and the whole user object are sent together.
		REST_UserAccount.Instance.SaveUserData(user.user_id, user.session_password, SaveData_Local_Controller.Instance.clientPlatform, user);
	}
	
	private void cbREST_SaveUserDataSuccess(DB_User userData) {
		
		REST_UserAccount.Instance.eventSaveUserDataSuccess -= new REST_UserAccount.EventSaveUserDataSuccess_EventHandler(cbREST_SaveUserDataSuccess);
		REST_UserAccount.Instance.eventSaveUserDataFail -= new REST_UserAccount.EventSaveUserDataFail_EventHandler(cbREST_SaveUserDataFail);
		
		// The server's returned user replaces the local copy.
		controllerData.user = userData;
		
		cbSaveUserDataSuccess();
	}
	
	private void cbREST_SaveUserDataFail(string exception, string description) {

		REST_UserAccount.Instance.eventSaveUserDataSuccess -= new REST_UserAccount.EventSaveUserDataSuccess_EventHandler(cbREST_SaveUserDataSuccess);
		REST_UserAccount.Instance.eventSaveUserDataFail -= new REST_UserAccount.EventSaveUserDataFail_EventHandler(cbREST_SaveUserDataFail);
		
		// This page gets no callbacks; failure is reported right after pushing it.
		UIPage_Controller.ins.PushException(exception, description, string.Empty, string.Empty, null, null);
		cbSaveUserDataFail();
	}

	#endregion

	protected override void ResetGuestAccount() {
		
		REST_UserAccount.Instance.eventResetGuestAccountSuccess += new REST_UserAccount.EventResetGuestAccountSuccess_EventHandler(cbREST_ResetGuestAccountSuccess);
		REST_UserAccount.Instance.eventResetGuestAccountFail += new REST_UserAccount.EventResetGuestAccountFail_EventHandler(cbREST_ResetGuestAccountFail);
		// The outcome arrives through the reset events subscribed above.
		REST_UserAccount.Instance.ResetGuestAccount();
	}
	
	private void cbREST_ResetGuestAccountSuccess(DB_User userData) {

		REST_UserAccount.Instance.eventResetGuestAccountSuccess -= new REST_UserAccount.EventResetGuestAccountSuccess_EventHandler(cbREST_ResetGuestAccountSuccess);
		REST_UserAccount.Instance.eventResetGuestAccountFail -= new REST_UserAccount.EventResetGuestAccountFail_EventHandler(cbREST_ResetGuestAccountFail);
		
		controllerData.user = userData;
		
		// A successful reset counts as a login with the returned user.
		cbLoginSuccess(false);
	}
	
	private void cbREST_ResetGuestAccountFail(string exception, string description) {
		
		REST_UserAccount.Instance.eventResetGuestAccountSuccess -= new REST_UserAccount.EventResetGuestAccountSuccess_EventHandler(cbREST_ResetGuestAccountSuccess);
		REST_UserAccount.Instance.eventResetGuestAccountFail -= new REST_UserAccount.EventResetGuestAccountFail_EventHandler(cbREST_ResetGuestAccountFail);
		
		UIPage_Controller.ins.PushException(exception, description, string.Empty, string.Empty, null, null);
		// A failed reset is reported as a failed login.
		cbLoginFail();
	}
}
