/*
 * Drives the game's menu pages through a scripted `Game` runner and checks the text each page
 * renders, along with what the user record, token count and event log hold afterwards. `EndGame`
 * and `PlayedRound` set up shared controller state directly, so each test builds a fresh `Game`
 * before touching it. Commands such as "wait", "tap" and "show" advance or inspect the scene, and
 * the assertions match path-and-label lines in the dump that "show" returns. The tests cover game
 * over, the round summary, offers and videos, tokens and the powerup shop, exception dialogs,
 * quitting and saving, social posts and ads.
 */
using System.Linq;
using Xunit;
using static GlobalReferences;
using CameraType = GlobalReferences.CameraType;

public class PagesTests
{
	static UIPage_Controller Pages { get { return UIPage_Controller.instance; } }
	static DB_User User { get { return UserAccount_Controller.Instance.controllerData.user; } }

	// Ends a game as GameDataController does: this round's data, the GameOver page, then the bests saved.
	static void EndGame(int score, int letters, int bonuses)
	{
		// The round's figures go in before the page is pushed, so the GameOver page has them to
		// count up; saving comes last so the bests are compared against this round.
		GameDataController.Instance.wwGameData = new DB_WordWays_GameData { current_round_score = score, current_round_letters_used = letters, current_round_bonuses = bonuses };
		Pages.PushUIPagePopFromBottom(Pages.GetUIPage(UIPageType.UIPage_GameOver));
		CameraController.instance.SetCamera(CameraType.UIMENU_CAMERA);
		GameDataController.Instance.SaveLastGameSessionData();
	}

	[Fact]
	public void GameOverCountsUpAgainstTheBestsAndPlayAgainStartsAGame()
	{
		var game = new Game();
		// Score beats its best (150 > 100), letters fall short (12 < 20) and bonuses tie (5 = 5),
		// so only the score should be flagged as new.
		User.best_score = 100; User.best_tiles_consumed = 20; User.best_bonuses_consumed = 5;
		EndGame(150, 12, 5);
		// Half a second in, the count-up has not reached the old best yet, so no new-best label
		// shows.
		string screen = game.Run("wait 0.5", "show");
		Assert.DoesNotContain("NewBestScore", screen);
		screen = game.Run("wait 3", "show");
		Assert.Contains("Panel/ScoreHighlight: \"150\"", screen);
		Assert.Contains("Panel/NewBestScore: \"New best score!\"", screen);
		Assert.Contains("Panel/LettersValue: \"12\"", screen);
		Assert.Contains("Panel/BestLettersValue: \"20\"", screen);
		Assert.Contains("Panel/BonusesValue: \"5\"", screen);
		// A tie with the old best does not count as a new best.
		Assert.DoesNotContain("NewBestBonuses", screen);
		Assert.Equal(150, User.best_score);
		int played = User.games_played;
		// Play again must both count a game played and move the app into gameplay.
		game.Run("tap PlayButton", "wait 1");
		Assert.Equal(played + 1, User.games_played);
		Assert.Equal(AppStepType.AppStep_Gameplay, UnityAppState_Controller.Instance.GetCurrentAppStepType());
	}

	// A finished round of two scored boards (the second with a bonus on its first letter) and an unscored one.
	static void PlayedRound()
	{
		GameSession_Controller.Instance.CreateNewSinglePlayerSession();
		DB_GameRound round = GameSession_Controller.Instance.controllerData.current_session.game_rounds[0];
		string[] words = { "HOUSE", "CAT", null };
		for (int i = 0; i < 3; i++)
		{
			var board = new DB_GameBoard();
			board.SetBoardData(i, (int)GameBoardType.Type_5C, 0, 0, "", "");
			// Scores are i + 7, so HOUSE scores 7 and CAT scores 8; the null third word leaves
			// that board unscored.
			if (words[i] != null) board.SubmitBoardScore(i + 7, 1f, words[i], i == 1 ? "BonusPickupType_DoubleLetter,," : "", "", true, false);
			round.AddGameBoard(board);
		}
		// The round total is set directly rather than summed from the boards.
		round.player1_round_score = 15;
	}

	[Fact]
	public void SummaryListsTheScoredBoardsOnTheDialogCameraAndCloses()
	{
		var game = new Game();
		PlayedRound();
		// `PlayedRound` has to run first, because `EndGame` ends whichever round the session
		// holds.
		EndGame(15, 8, 1);
		string screen = game.Run("wait 4", "tap SummaryButton", "wait 1", "show");
		string rows = "UIRoot/UIDialogCamera/UIPage_GameOverSummary(Clone)/Panel/";
		// Two words, not three: the unscored board is left out of the count.
		Assert.Contains(rows + "TotalWords: \"2 Words\"", screen);
		Assert.Contains(rows + "TotalScore: \"15\"", screen);
		Assert.Contains(rows + "Boards/UIPage_SinglePlayerSummary_BoardEntry(Clone)/Score: \"8\"", screen);
		// Only the CAT board carries a bonus string, so any bonus icon here has to come from its
		// letters.
		Assert.Contains("Letters/UIPage_SinglePlayerSummary_LetterEntry(Clone)/Bonus: [bonus_", screen);
		// HOUSE has 5 letters and CAT has 3, giving 8 letter rows across both scored boards.
		Assert.Equal(8, screen.Split('\n').Count(l => l.Contains("/Letter: ")));
		game.Run("tap CloseButton", "wait 1");
		Assert.DoesNotContain("UIPage_GameOverSummary", game.Show());
		// Closed while it still pops up: the summary is not reported open.
		game.Run("tap SummaryButton", "tap CloseButton", "wait 1");
		// The summary was tapped twice but closed the second time before it finished appearing, so
		// the log should hold exactly one Open entry.
		Assert.Single(game.log.ToString().Split('\n'), l => l.Contains("menu=GameOverSummary, action=Open"));
		// The single-player summary page is pushed on its own here, and it shows the same two-word
		// total from the round data.
		Pages.PushUIPagePopFromBottom(UIPage_SinglePlayerSummary.Instance);
		screen = game.Run("wait 1", "show");
		Assert.Contains("UIPage_SinglePlayerSummary(Clone)/Panel/TotalWords: \"2 Words\"", screen);
		game.Run("tap PlayAgainButton", "wait 1");
		Assert.Equal(AppStepType.AppStep_Gameplay, UnityAppState_Controller.Instance.GetCurrentAppStepType());
	}

	[Fact]
	public void FreeGiftLeadsToThePowerupReelWhoseStopNamesThePowerupForTheNextGame()
	{
		var game = new Game();
		EndGame(40, 5, 0);
		// The free gift is taken once the GameOver page has settled, which sets the consumed
		// counter and opens the reel page.
		game.Run("wait 4", "tap FreeGiftOffer/offerButton", "wait 2");
		Assert.Equal(1, User.free_gift_offer_consumed);
		Assert.Contains("UIPage_GameOverPowerup(Clone)/Panel/Reel/Highlight: [", game.Show());
		// The reel is stopped and given time to settle, so the powerup it landed on can be read
		// from the page instance.
		string screen = game.Run("tap StopButton", "wait 10", "show");
		GlobalReferences.PowerupType won = UIPage_GameOverPowerup.Instance.powerupType;
		Assert.NotEqual(PowerupType.PowerupType_None, won);
		Assert.Contains("Overview/Title: \"" + GetPowerupName(won) + "\"", screen);
		game.Run("tap PlayButton", "wait 1");
		// The won powerup must carry into the next game's powerup button.
		Assert.Equal(won, GameDataController.Instance.powerupButtonType);
		Assert.Equal(AppStepType.AppStep_Gameplay, UnityAppState_Controller.Instance.GetCurrentAppStepType());
		EndGame(40, 5, 0);
		screen = game.Run("wait 4", "show");
		// After the gift is taken, the next game over shows a countdown just under four hours
		// instead of the offer.
		Assert.Contains("FreeGiftOffer/timerText: \"FREE GIFT IN +3H 59M\"", screen);
		Assert.Contains("VideoOffer/offerButton/Label", screen);
		// A double tap on the video offer must give one video and one credit.
		game.Run("tap VideoOffer/offerButton", "tap VideoOffer/offerButton", "wait 3");
		Assert.Equal(1, User.video_offers_consumed);
		Assert.Single(game.log.ToString().Split('\n'), l => l.StartsWith("[AdColony] show video"));
	}

	[Fact]
	public void ASkippedOfferVideoCreditsNothingAndTheNextVideoPlaysAndPaysTokens()
	{
		var game = new Game();
		// Moving the next gift four hours ahead makes the game over show the video offer instead
		// of the free gift.
		User.nextGiftOfferTime = System.DateTime.UtcNow.AddHours(4);
		EndGame(40, 5, 0);
		game.Run("wait 4");
		var result = AdColony.OnV4VCResult;
		// The player skips the video: the SDK reports no reward.
		AdColony.OnV4VCResult = (success, zone, amount) => result(false, zone, 0);
		game.Run("tap VideoOffer/offerButton", "wait 3");
		AdColony.OnV4VCResult = result;
		Assert.Equal(0, User.video_offers_consumed);
		int tokens = Currency_Controller.Instance.GetCurrencyAmmount();
		Pages.PushUIPagePopFromBottom(Pages.GetUIPage(UIPageType.UIPage_WatchVideo));
		string screen = game.Run("wait 1", "tap WatchButton", "wait 2", "show");
		// Both the skipped video and the watch-page video were shown, giving two show lines.
		Assert.Equal(2, game.log.ToString().Split('\n').Count(l => l.StartsWith("[AdColony] show video")));
		// The watch page pays two tokens, but that does not count as an offer video, and it does
		// not open the powerup reel.
		Assert.Contains("UIPage_WatchVideo(Clone)/Panel/Tokens/Amount: \"" + (tokens + 2) + "\"", screen);
		Assert.Equal(0, User.video_offers_consumed);
		Assert.DoesNotContain("UIPage_GameOverPowerup", screen);
	}

	[Fact]
	public void TokensShowTheirCountdownAndAWatchedVideoAwardsTheRewardOnce()
	{
		var game = new Game();
		// Consuming 8 leaves 2, so a full balance here is 10 and the countdown starts just under
		// 30 minutes; the check fixes only the minute and the tens of seconds.
		Currency_Controller.Instance.Consume(8);
		string screen = game.Run("wait 1", "show");
		Assert.Contains("UIPage_PlayGame(Clone)/Panel/Tokens/Amount: \"2\"", screen);
		Assert.Contains("Tokens/Timer: \"29 : 5", screen);
		screen = game.Run("tap MoreButton", "wait 1", "show");
		Assert.Contains("UIPage_WatchVideo(Clone)/Panel/Tokens/Amount: \"2\"", screen);
		screen = game.Run("tap WatchButton", "wait 2", "show");
		Assert.Contains("[AdColony] video finished", game.log.ToString());
		// Each watched video adds two tokens: 2 becomes 4, and 6 after the second watch.
		Assert.Contains("UIPage_WatchVideo(Clone)/Panel/Tokens/Amount: \"4\"", screen);
		Assert.Contains("UIPage_PlayGame(Clone)", game.Run("tap CloseButton", "wait 1", "show"));
		screen = game.Run("tap MoreButton", "wait 1", "tap WatchButton", "wait 2", "show");
		Assert.Contains("UIPage_WatchVideo(Clone)/Panel/Tokens/Amount: \"6\"", screen);
		// The watch button is still there after two watches.
		Assert.Contains("UIPage_WatchVideo(Clone)/Panel/WatchButton/Label", screen);
	}

	[Fact]
	public void PushedExceptionShowsItsTextsAndItsButtonsCallBack()
	{
		var game = new Game();
		string answer = null;
		Pages.PushException("No connection", "Try again?", "Retry", "Later", () => answer = "ok", () => answer = "no");
		string screen = game.Run("wait 1", "show");
		Assert.Contains("UIPage_CustomNormal(Clone)/Panel/Title: \"No connection\"", screen);
		Assert.Contains("Panel/Description: \"Try again?\"", screen);
		// The two-button form puts the caller's labels on the buttons and runs the matching
		// callback when one is tapped.
		Assert.Contains("Panel/DeclineButton/Label: \"Later\"", screen);
		game.Run("tap DeclineButton", "wait 1");
		Assert.Equal("no", answer);
		Assert.DoesNotContain("UIPage_CustomNormal", game.Show());
		// The form with only a title and text offers a single OK accept button.
		Pages.PushException("Server error", "Please try later.");
		screen = game.Run("wait 1", "show");
		Assert.Contains("Panel/AcceptButton/Label: \"OK\"", screen);
		Assert.DoesNotContain("DeclineButton", screen);
	}

	[Fact]
	public void EscapeTwiceQuitsAndPauseOrQuitSaveWhatTheNextStartReads()
	{
		var game = new Game();
		User.best_score = 321;
		User.nextGiftOfferTime = System.DateTime.UtcNow.AddHours(2);
		// With 10 tokens at the start, consuming 3 should leave 7 after the restart.
		Currency_Controller.Instance.Consume(3);
		game.Run("key escape", "wait 1");
		// The first escape only shows a toast; quitting needs a second press.
		Assert.Contains("[Etcetera] toast: Press again to quit", game.log.ToString());
		Assert.False(UnityEngine.EngineHost.QuitRequested);
		game.Run("key escape");
		Assert.True(UnityEngine.EngineHost.QuitRequested);
		game.Restart();
		Assert.Equal(321, User.best_score);
		Assert.Equal(7, Currency_Controller.Instance.GetCurrencyAmmount());
		// The gift time was set 120 minutes ahead, so after the run and restart it must still read
		// between 118 and 120 minutes.
		Assert.InRange((User.nextGiftOfferTime - System.DateTime.UtcNow).TotalMinutes, 118, 120);
		User.best_tiles_consumed = 9;
		// Pausing also saves, so a best changed after the quit survives the next restart.
		game.Run("pause");
		game.Restart();
		Assert.Equal(9, User.best_tiles_consumed);
	}

	[Fact]
	public void SocialPostCountsTheCharactersLeft()
	{
		var game = new Game();
		var post = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UIPage_SocialPostMessage"))).GetComponent<UIPage_SocialPostMessage>();
		post.Setup("twitter_icon", 140);
		Pages.PushUIPage(post);
		post.text_input.text = "Just made HOUSE!";
		// "Just made HOUSE!" has 16 characters, and 140 − 16 = 124 remain.
		Assert.Contains("UIPage_SocialPostMessage(Clone)/Panel/CharactersLeft: \"124 characters left\"", game.Run("wait 1", "show"));
	}

	[Fact]
	public void PlayOpensTheShopWhoseStartChargesThePicksAndHandsTheFirstToTheGame()
	{
		var game = new Game();
		// This leaves 3 tokens, fewer than the 4 that the star and hint picks cost together.
		Currency_Controller.Instance.Consume(7);
		string screen = game.Run("tap PlayButton", "tap StarButton", "tap HintButton", "show");
		Assert.Contains("UIPage_PowerupShop(Clone)/Panel/Cost: \"4\"", screen);
		Assert.Contains("Panel/Slot2/Label: \"" + GetPowerupName(PowerupType.PowerupType_Hint) + "\"", screen);
		Assert.Contains("Panel/Slot3/Label: \"2 Token\"", screen);
		// Starting without enough tokens opens the watch-video page instead of a game, and no HUD
		// appears.
		screen = game.Run("tap StartButton", "tap GetTokensButton", "wait 1", "show");
		Assert.Contains("UIPage_WatchVideo(Clone)/Panel/Tokens/Amount: \"3\"", screen);
		Assert.DoesNotContain("GameHudController", screen);
		screen = game.Run("tap CloseButton", "wait 1", "tap PlayButton", "tap StarButton", "tap HintButton", "tap Slot2/Button", "tap StartButton", "wait 1", "show");
		// After the slot 2 button changes the picks, the start goes through, the balance drops
		// from 3 to 2, and the HUD shows the star, the first pick.
		Assert.Equal(2, Currency_Controller.Instance.GetCurrencyAmmount());
		Assert.Contains("GameHudController/PowerupButton/Icon: [powerup_star]", screen);
		Assert.DoesNotContain("UIPage_PowerupShop", screen);
	}

	[Fact]
	public void BannerShowsAtLoadWhenSwitchedOnAndChartboostShowsThroughItsStandIn()
	{
		// The loop polls in short steps until the local save controller exists, so the banner
		// switch is on before load goes on during the 5-second wait.
		var game = new Game(0);
		while (UnityEngine.Object.FindObjectOfType<SaveData_Local_Controller>() == null) game.Run("wait 0.03");
		SaveData_Local_Controller.Instance.switch_global_banner_ads = true;
		game.Run("wait 5");
		Assert.Contains("[AdMob] show banner: admob_banner_1", game.log.ToString());
		// The interstitial and More Apps calls are checked only through the log lines they write.
		Chartboost_Controller.Instance.ShowInterstitial("Default");
		Chartboost_Controller.Instance.ShowMoreApps();
		game.Run("wait 1");
		Assert.Contains("[Chartboost] show interstitial: Default", game.log.ToString());
		Assert.Contains("[Chartboost] show More Apps", game.log.ToString());
	}
}
