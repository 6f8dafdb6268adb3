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
		UserAccount_Controller.Instance.controllerData.user.games_played = 4;
		game.Run("quit");
		game.Restart();
		Assert.Equal(tokens, Currency_Controller.Instance.GetCurrencyAmmount());
		Assert.Equal(4, UserAccount_Controller.Instance.controllerData.user.games_played);
		Assert.Contains("new_user=False", game.log.ToString());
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
