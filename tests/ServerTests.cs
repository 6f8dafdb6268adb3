using System;
using Xunit;

// The server jobs, run against the game-server stand-in as the example's --remote runs them.
public class ServerTests
{
	static Game Remote()
	{
		var game = new Game(remote: true);
		// Initialize binds the session data once a process; a new Game is a new launch of the app.
		GameSession_Controller.Instance.controllerData = SaveData_Local_Controller.Instance.ceGameSessionData;
		return game;
	}

	static DB_User User { get { return UserAccount_Controller.Instance.controllerData.user; } }

	[Fact]
	public void GuestLogsInOnTheServerAndReachesThePlayGamePage()
	{
		var game = Remote();
		Assert.Contains("UIPage_PlayGame(Clone)/Panel/PlayButton/Label: \"Play\"", game.Show());
		Assert.IsType<UserAccount_Remote_Controller>(UserAccount_Controller.Instance);
		Assert.True(User.user_id > 0);
		Assert.Equal("guest" + User.user_id, User.session_password);
		long id = User.user_id;
		game.Restart();
		Assert.Equal(id, User.user_id);
	}

	[Fact]
	public void SavedUserComesBackFromTheServer()
	{
		var game = Remote();
		User.games_played = 7;
		UserAccount_Controller.Instance.SaveUserData();
		game.Run("wait 1");
		DB_User fetched = null;
		REST_UserAccount.Instance.eventGetUserDataSuccess += user => fetched = user;
		REST_UserAccount.Instance.GetUserDataPacket();
		game.Run("wait 1");
		Assert.Equal(7, fetched.games_played);
		Assert.Equal(User.user_id, fetched.user_id);
	}

	[Fact]
	public void PasswordChangesAndAWrongOneIsRefusedWithTheServersException()
	{
		var game = Remote();
		DB_User changed = null;
		string refused = null;
		REST_UserAccount.Instance.eventUserPasswordChangedSuccess += user => changed = user;
		REST_UserAccount.Instance.eventUserPasswordChangedFail += (title, text) => refused = title + ": " + text;
		REST_UserAccount.Instance.UserSubmitNewPassword(User.user_id, User.session_password, "secret", "secret");
		game.Run("wait 1");
		Assert.Equal("secret", changed.session_password);
		REST_UserAccount.Instance.UserSubmitNewPassword(User.user_id, User.session_password, "other", "other");
		game.Run("wait 1");
		Assert.Equal("Password Error: Wrong user or password.", refused);
	}

	[Fact]
	public void UserLogsInByNameAndEmail()
	{
		var game = Remote();
		User.account_name = "wordsmith";
		User.email = "wordsmith@example.org";
		UserAccount_Controller.Instance.SaveUserData();
		game.Run("wait 1");
		DB_UserAccount account = null;
		REST_UserAccount.Instance.eventLoginSuccess += a => account = a;
		REST_UserAccount.Instance.LoginUserViaNameEmail(-1, User.session_password, "", "wordsmith");
		game.Run("wait 1");
		Assert.Equal(User.user_id, account.user.user_id);
		Assert.Equal("wordsmith@example.org", account.user.email);
	}

	[Fact]
	public void ResetGuestAccountGivesTheDeviceANewGuest()
	{
		var game = Remote();
		long old = User.user_id;
		DB_User reset = null;
		REST_UserAccount.Instance.eventResetGuestAccountSuccess += user => reset = user;
		REST_UserAccount.Instance.ResetGuestAccount();
		game.Run("wait 1");
		Assert.NotEqual(old, reset.user_id);
		game.Restart();
		Assert.Equal(reset.user_id, User.user_id);
	}
}
