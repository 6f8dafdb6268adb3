using System;
using Xunit;

public class ControllerTests
{
	[Fact]
	public void GuestLoginOnANewDataFolderIsANewUserOnItsFirstDay()
	{
		var game = new Game();
		Assert.Contains("event LoginUser: user_id=-1, new_user=True, days_played=0", game.log.ToString());
		Assert.True(UserAccount_Controller.Instance.controllerData.user.logged_in);
	}

	[Fact]
	public void TokensAreAwardedConsumedRefusedAndPaidOutFree()
	{
		new Game();
		Currency_Controller tokens = Currency_Controller.Instance;
		int start = tokens.GetCurrencyAmmount();
		tokens.AwardCurrency(3);
		Assert.Equal(start + 3, tokens.GetCurrencyAmmount());
		tokens.Consume(start + 1);
		Assert.Equal(2, tokens.GetCurrencyAmmount());
		Assert.False(tokens.CanConsume(3));
		DB_Currency currency = tokens.controllerData.currency;
		currency.last_reward_time = DateTime.UtcNow.AddSeconds(-currency.reward_payout_rate * 2 - 5);
		tokens.UpdateCurrencyTimer();
		Assert.Equal(4, tokens.GetCurrencyAmmount());
	}

	[Fact]
	public void DictionaryKnowsRealWordsOnly()
	{
		Assert.True(WordDictionary.Instance.DoesWordExist("HOUSE"));
		Assert.False(WordDictionary.Instance.DoesWordExist("QZXVB"));
		string word = WordDictionary.Instance.GrabNewWordEntry(6)._word;
		Assert.Equal(6, word.Length);
		string shuffled = WordDictionary.Instance.ShuffleWord(word);
		Assert.Equal(string.Concat(System.Linq.Enumerable.OrderBy(word, c => c)), string.Concat(System.Linq.Enumerable.OrderBy(shuffled, c => c)));
	}

	[Fact]
	public void SavedAccountAndTokensComeBackAfterARestart()
	{
		var game = new Game();
		Currency_Controller.Instance.AwardCurrency(7);
		int tokens = Currency_Controller.Instance.GetCurrencyAmmount();
		DB_User user = UserAccount_Controller.Instance.controllerData.user;
		user.games_played = 4;
		user.tango_id = "t-42";
		user.tango_signed_in = true;
		user.tango_num_friends_invited = 3;
		game.Run("quit");
		game.Restart();
		Assert.Equal(tokens, Currency_Controller.Instance.GetCurrencyAmmount());
		user = UserAccount_Controller.Instance.controllerData.user;
		Assert.Equal(4, user.games_played);
		Assert.Equal("t-42", user.tango_id);
		Assert.True(user.tango_signed_in);
		Assert.Equal(3, user.tango_num_friends_invited);
		Assert.Contains("new_user=False", game.log.ToString());
	}

	[Fact]
	public void ASessionControllerOfAReloadedLevelKeepsTheSessionDataAndReportsASubmittedGame()
	{
		new Game();
		var sessions = new UnityEngine.GameObject("GameSession_Controller").AddComponent<GameSession_Local_Controller>();
		sessions.Initialize();
		bool submitted = false;
		sessions.eventSubmitGameSessionSuccess += () => submitted = true;
		sessions.CreateNewSinglePlayerSession();
		Assert.Same(SaveData_Local_Controller.Instance.ceGameSessionData.current_session, sessions.controllerData.current_session);
		sessions.SubmitYourGameSession(sessions.controllerData.current_session);
		Assert.True(submitted);
	}
}

public class SaveDataJsonTests
{
	[Fact]
	public void LevelTableRoundTripsThroughItsJsonAndItsLevelsWorkAfterARestart()
	{
		var game = new Game();
		LevelDifficultyControllerData levels = SaveData_Local_Controller.Instance.ceLevelDifficultyData;
		levels.levelProgress = "3";
		string saved = levels.GetJSON();
		game.Restart();
		LevelDifficultyControllerData copy = SaveData_Local_Controller.Instance.ceLevelDifficultyData;
		copy.LoadJSON(saved);
		Assert.Equal("3", copy.levelProgress);
		Assert.Equal(levels.levelList.Count, copy.levelList.Count);
		Assert.Equal("Level0", copy.levelList[1].DifficultyKey);
		Assert.Equal(4, copy.levelList[1].MaxLevel);
		Assert.True(copy.levelList[1].GetScoreNeededToLevel(1) > 0);
		Assert.Equal(GlobalReferences.BonusPickupType.BonusPickupType_None, copy.levelList[1].GetBonusPickupOverride(0));
	}
}
