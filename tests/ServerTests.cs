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
}
