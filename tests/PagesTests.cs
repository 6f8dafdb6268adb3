using System.Linq;
using Xunit;
using static GlobalReferences;

public class PagesTests
{
	// A new process starts with the controllers' static flags cleared; tests share one process.
	public PagesTests()
	{
		typeof(GameSession_Controller).GetField("initialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
	}

	static UIPage_Controller Pages { get { return UIPage_Controller.instance; } }
	static DB_User User { get { return UserAccount_Controller.Instance.controllerData.user; } }

	// Ends a game as GameDataController does: this round's data, the GameOver page, then the bests saved.
	static void EndGame(int score, int letters, int bonuses)
	{
		GameDataController.Instance.wwGameData = new DB_WordWays_GameData { current_round_score = score, current_round_letters_used = letters, current_round_bonuses = bonuses };
		Pages.PushUIPagePopFromBottom(Pages.GetUIPage(UIPageType.UIPage_GameOver));
		GameDataController.Instance.SaveLastGameSessionData();
	}

	[Fact]
	public void GameOverCountsUpAgainstTheBestsAndPlayAgainStartsAGame()
	{
		var game = new Game();
		User.best_score = 100; User.best_tiles_consumed = 20; User.best_bonuses_consumed = 5;
		EndGame(150, 12, 5);
		string screen = game.Run("wait 0.5", "show");
		Assert.DoesNotContain("NewBestScore", screen);
		screen = game.Run("wait 3", "show");
		Assert.Contains("Panel/ScoreHighlight: \"150\"", screen);
		Assert.Contains("Panel/NewBestScore: \"New best score!\"", screen);
		Assert.Contains("Panel/LettersValue: \"12\"", screen);
		Assert.Contains("Panel/BestLettersValue: \"20\"", screen);
		Assert.Contains("Panel/BonusesValue: \"5\"", screen);
		Assert.DoesNotContain("NewBestBonuses", screen);
		Assert.Equal(150, User.best_score);
		int played = User.games_played;
		game.Run("tap PlayButton", "wait 1");
		Assert.Equal(played + 1, User.games_played);
		Assert.Equal(AppStepType.AppStep_Gameplay, UnityAppState_Controller.Instance.GetCurrentAppStepType());
	}
}
