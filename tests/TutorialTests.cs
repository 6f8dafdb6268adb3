/*
 * Checks that tutorial and unlock progress carries over a restart. StartWithTutorials restarts the
 * game and clears the tutorial-disable switch on the save-data prefab. It then waits and returns
 * the shown screen. The first test runs this twice with a quit in between: the tutorial plays on
 * the first start and the play page shows on the second. The second test completes unlock 1,
 * expects unlock 2 to become unlocked, and checks both states again after a quit and a restart.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// Starts again with the tutorials switched on, as a developer sets the switch on the save-data prefab.
	static string StartWithTutorials(Game game)
	{
		game.Restart(0);
		((GameObject)Resources.Load("SaveData_Local_Controller")).GetComponent<SaveData_Local_Controller>().switch_disable_tutorials = false;
		return game.Run("wait 5", "show");
	}

	[Fact]
	public void NewPlayerPlaysTheTutorialFirstAndNotAgainAfterARestart()
	{
		var game = new Game(0);
		string screen = StartWithTutorials(game);
		Assert.Contains("GameHudController/SubmitButton/Label: \"Submit\"", screen);
		Assert.DoesNotContain("UIPage_PlayGame", screen);
		Assert.DoesNotContain("screen MainGameUI", game.log.ToString());
		Tutorial tutorial = Tutorial_Controller.Instance.controllerData.tutorialList[0];
		Assert.True(tutorial.tutorialData.completed);
		// Every step of the first tutorial must be both activated and completed, not just the
		// tutorial as a whole.
		Assert.All(tutorial.tutorialSteps, step => Assert.True(step.tutorialStepData.activated && step.tutorialStepData.completed));
		Assert.True(GameDataController.Instance.gameplayLogicRunning);
		game.Run("quit");
		screen = StartWithTutorials(game);
		Assert.Contains("UIPage_PlayGame(Clone)/Panel/PlayButton/Label: \"Play\"", screen);
		Assert.False(Tutorial_Controller.Instance.IsTutorialActive());
		// Assert.Single fails on zero or several matching lines, so the log must hold exactly one
		// activation.
		Assert.Single(game.log.ToString().Split('\n'), line => line.Contains("Tutorial activated"));
	}

	[Fact]
	public void CompletingAnUnlockUnlocksTheOneThatDependsOnItAndBothSurviveARestart()
	{
		var game = new Game();
		// Keys 1 and 2 select the two unlocks; the second is expected to stay locked until the
		// first is completed.
		UnlockData first = Unlock_Controller.Instance.controllerData.unlockHash[1].unlockData, second = Unlock_Controller.Instance.controllerData.unlockHash[2].unlockData;
		Assert.True(first.unlocked);
		Assert.False(second.unlocked);
		Unlock_Controller.Instance.controllerData.unlockHash[1].Complete();
		Assert.True(first.completed && second.unlocked && !second.completed);
		game.Run("quit");
		game.Restart();
		// The unlocks are fetched again so that the check reads what the hash holds after the
		// restart.
		first = Unlock_Controller.Instance.controllerData.unlockHash[1].unlockData; second = Unlock_Controller.Instance.controllerData.unlockHash[2].unlockData;
		Assert.True(first.completed && second.unlocked && !second.completed);
	}
}
