/*
 * Runs guest login and reset on the device without a server call, updating the held user's login
 * dates and day counts and then reporting through cbLoginSuccess.
 */
using UnityEngine;
using JsonFx.Json;
using System;

public class UserAccount_Local_Controller : UserAccount_Controller
{	
	public UserAccount_Local_Controller ()
	{
	}
	
	public override void LoginGuest()
	{
		DateTime currentTime = DateTime.UtcNow;
		// TimeSpan.Days truncates, so gaps of 10.9 and 2.5 days give days_played 10 and days_off
		// 2. days_off must be read before last_login is overwritten below.
		int firstLoginDays = currentTime.Subtract(controllerData.user.first_login).Days;
		int lastLoginDays = currentTime.Subtract(controllerData.user.last_login).Days;
		bool firstSession = (firstLoginDays == 0 && controllerData.user.games_played == 0);
		
		controllerData.user.days_played = firstLoginDays;
		controllerData.user.days_off = lastLoginDays;
		controllerData.user.last_login = currentTime;
		controllerData.user.games_played_this_session = 0;
		
		controllerData.user.logged_in = true;
		
		cbLoginSuccess(firstSession);
	}
	
	/// <summary>
	/// Replaces the user with a fresh one, then logs in again right away.
	/// </summary>
	protected override void ResetGuestAccount()
	{
		// The new user has first_login and last_login at now and games_played 0, so the following
		// LoginGuest reports a first session.
		controllerData.user = new DB_User();
		LoginGuest();
	}
}
