/*
 * Runs the account and game-session server jobs through `Game(remote: true)` and checks what comes
 * back through the REST events, the shared user record and the log. `Remote` starts each run, and
 * a second call gives a second user, which the tests use to get an opponent. `RemoteSessions` adds
 * a remote session controller beside the local one, and both share the same session data. The
 * tests cover guest login, saving and fetching a user, password changes, connection errors, login
 * by name, password reset, session creation and update, and a full remote game.
 */
using System;
using Xunit;

// The server jobs, run against the game-server stand-in as the example's --remote runs them.
public class ServerTests
{
	static Game Remote() { return new Game(remote: true); }

	static DB_User User { get { return UserAccount_Controller.Instance.controllerData.user; } }

	// Play keeps the local session controller; the remote session calls are reached on a remote
	// controller that shares its session data.
	static GameSession_Controller RemoteSessions()
	{
		// Handing over the local controller's data makes what the remote calls write readable
		// through the same `current_session`.
		GameSession_Controller sessions = new UnityEngine.GameObject("GameSession_Remote_Controller").AddComponent<GameSession_Remote_Controller>();
		sessions.controllerData = GameSession_Controller.Instance.controllerData;
		return sessions;
	}

	[Fact]
	public void GuestLogsInOnTheServerAndReachesThePlayGamePage()
	{
		var game = Remote();
		Assert.Contains("UIPage_PlayGame(Clone)/Panel/PlayButton/Label: \"Play\"", game.Show());
		Assert.IsType<UserAccount_Remote_Controller>(UserAccount_Controller.Instance);
		// A guest gets a positive server id, and its session password is built from that id.
		Assert.True(User.user_id > 0);
		Assert.Equal("guest" + User.user_id, User.session_password);
		long id = User.user_id;
		game.Restart();
		// After a restart the same guest id comes back instead of a new one.
		Assert.Equal(id, User.user_id);
	}

	[Fact]
	public void SavedUserComesBackFromTheServer()
	{
		var game = Remote();
		User.games_played = 7;
		// A reply that holds the word "exception" in the user's data is still a success.
		User.full_name = "no exceptions";
		UserAccount_Controller.Instance.SaveUserData();
		game.Run("wait 1");
		DB_User fetched = null;
		REST_UserAccount.Instance.eventGetUserDataSuccess += user => fetched = user;
		REST_UserAccount.Instance.GetUserDataPacket();
		game.Run("wait 1");
		Assert.Equal(7, fetched.games_played);
		Assert.Equal("no exceptions", fetched.full_name);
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
		// The first change sends the current password and should come back with the new one.
		REST_UserAccount.Instance.UserSubmitNewPassword(User.user_id, User.session_password, "secret", "secret");
		game.Run("wait 1");
		Assert.Equal("secret", changed.session_password);
		// The second call again sends `User.session_password`, and the test expects the server to
		// refuse it with its password error.
		REST_UserAccount.Instance.UserSubmitNewPassword(User.user_id, User.session_password, "other", "other");
		game.Run("wait 1");
		Assert.Equal("Password Error: Wrong user or password.", refused);
		// Neither the request nor the reply carrying the new password is written to the log, nor the
		// saved account with its session password when the next start reads it.
		Assert.DoesNotContain("secret", game.log.ToString());
		game.Run("quit");
		game.Restart();
		// Even after quitting and reloading, no line mentions the session password field.
		Assert.DoesNotContain("session_password", game.log.ToString());
	}

	[Fact]
	public void AnErrorPageOrNoAnswerFromTheServerRaisesTheConnectionError()
	{
		var game = Remote();
		string refused = null;
		REST_UserAccount.Instance.eventGetUserDataFail += (title, text) => refused = title + ": " + text;
		// The server answers a host name it does not serve with 404 and a page of its own.
		RemoteConnection.Instance.WORDWAYS_APP_DEV_URL = "localhost";
		REST_UserAccount.Instance.GetUserDataPacket();
		game.Run("wait 1");
		Assert.Equal("Connection Error: Please check your connection", refused);
		// Nothing listens on the port: no answer at all.
		refused = null;
		// Port 0 asks the system for a free port; stopping the listener leaves that port with
		// nothing listening, so the request gets no answer.
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		RemoteConnection.Instance.WORDWAYS_API_DEV_PORT = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port.ToString();
		probe.Stop();
		REST_UserAccount.Instance.GetUserDataPacket();
		game.Run("wait 1");
		Assert.Equal("Connection Error: Please check your connection", refused);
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
		// The login passes -1 for the id and an empty email, so the saved account name alone must
		// find the user and its email.
		REST_UserAccount.Instance.LoginUserViaNameEmail(-1, User.session_password, "", "wordsmith");
		game.Run("wait 1");
		Assert.Equal(User.user_id, account.user.user_id);
		Assert.Equal("wordsmith@example.org", account.user.email);
	}

	[Fact]
	public void APasswordErrorAtLoginOffersResetAndResetGivesTheDeviceANewGuest()
	{
		var game = Remote();
		long old = User.user_id;
		REST_UserAccount.Instance.UserSubmitNewPassword(User.user_id, User.session_password, "secret", "secret");
		// Quitting after the change saves the new password for the login on the next start.
		game.Run("wait 1", "quit");
		game.Restart();
		Assert.Contains("UIPage_CustomNormal(Clone)/Panel/Title: \"Password Error\"", game.Show());
		// Declining on the password error resets, which gives the device a new guest id and brings
		// back the Play page.
		game.Run("tap DeclineButton", "wait 5");
		Assert.NotEqual(old, User.user_id);
		Assert.Contains("PlayButton/Label: \"Play\"", game.Show());
	}

	[Fact]
	public void EachKindOfGameSessionIsCreatedOnTheServer()
	{
		var game = Remote();
		User.account_name = "friend";
		UserAccount_Controller.Instance.SaveUserData();
		long friend = User.user_id;
		// A second run gives a new guest, so the first user, named "friend", can act as the
		// opponent.
		game = Remote();
		GameSession_Controller sessions = RemoteSessions();
		long me = User.user_id;
		string pw = User.session_password;
		int created = 0;
		sessions.eventCreateGameSuccess += () => created++;
		Action<Action, int, long> create = (call, type, opponent) =>
		{
			call();
			game.Run("wait 1");
			// Session types 0 to 3 follow the four create calls in order.
			Assert.Equal(type, sessions.controllerData.current_session.session_type);
			Assert.Equal(me, sessions.controllerData.current_session.player1_user_id);
			Assert.Equal(opponent, sessions.controllerData.current_session.player2_user_id);
		};
		// The hot seat session is expected to record user 1 as player 2, while the other three
		// pair with the friend account.
		create(() => sessions.CreateNewHotSeatSession(me, pw, 0), 0, 1);
		create(() => sessions.CreateNewRandomOpponentGameSession(me, pw), 1, friend);
		create(() => sessions.CreateNewEmailOrUserGameSession(me, pw, "", "friend", -1), 2, friend);
		create(() => sessions.CreateNewFacebookGameSession(me, pw, friend), 3, friend);
		Assert.Equal(4, created);
	}

	[Fact]
	public void SubmittedSessionDataComesBackInTheUpdate()
	{
		// A guest of another device comes first, so user 1, the hot seat's opponent, is not this user.
		Remote();
		var game = Remote();
		GameSession_Controller sessions = RemoteSessions();
		// The extra `Remote()` above means user 1 is not this user.
		sessions.CreateNewHotSeatSession(User.user_id, User.session_password, 1);
		game.Run("wait 1");
		DB_GameSession session = sessions.controllerData.current_session;
		session.player1_session_score = 42;
		session.current_player_id = 1;
		bool submitted = false, updated = false;
		DB_UpdatePacketGameData packet = null;
		sessions.eventSubmitGameSessionSuccess += () => submitted = true;
		sessions.eventUpdateGameSessionDataSuccess += () => updated = true;
		EVTELIO.GameSession.REST_API.Instance.eventGetSessionDataSuccess += p => packet = p;
		sessions.SubmitYourGameSession(session);
		game.Run("wait 1");
		// The update runs only after the submit has had a second to finish.
		sessions.UpdateGameSessionData();
		game.Run("wait 1");
		Assert.True(submitted && updated);
		// The update packet should hold exactly one of the user's games, carrying the submitted
		// score of 42 and the same session id.
		DB_GameSession theirs = Assert.Single(packet.their_games);
		Assert.Equal(42, theirs.player1_session_score);
		Assert.Equal(session.session_id, theirs.session_id);
		Assert.Equal(User.user_id, packet.user.user_id);
	}

	[Fact]
	public void AGameUnderRemoteEndsAndTheUsersGamesAndBestReachTheServer()
	{
		Game game = GameplayTests.Play(remote: true);
		GameplayTests.Spell(game, GameDataController.Instance.wwGameData.original_word);
		// Spelling the round's original word scores it, and the long wait lets the round run out
		// and reach game over.
		game.Run("tap SubmitButton", "wait 110");
		int score = GameDataController.Instance.wwGameData.current_round_score;
		Assert.True(score > 0);
		Assert.Contains("UIPage_GameOver(Clone)/Panel/ScoreHighlight: \"" + score + "\"", game.Show());
		game.Run("tap UIPage_GameOver(Clone)/Panel/PlayButton", "wait 5");
		// Play again from the GameOver page starts a new game under the remote login.
		Assert.True(GameDataController.Instance.gameStarted);
		// The next start's guest login hands back what the server holds.
		game.Restart();
		Assert.Equal(1, User.games_played);
		// The restart's guest login returns one game played and the round's score as the best.
		Assert.Equal(score, User.best_score);
	}
}
