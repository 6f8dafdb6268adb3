/*
 * Checks the game's startup through the Game test harness. The first test reads the log written
 * while the game was built and requires five screen and step markers in order. It then checks the
 * shown screen and the top page on the UI menu camera's stack. The second test steps the game in
 * short waits until LoadGame loads.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewDataFolderLogsTheStepsAndShowsThePlayGamePage()
	{
		var game = new Game();
		string log = game.log.ToString();
		// IndexOf gives -1 for a missing marker, so the chain below fails if any marker is absent
		// or out of order.
		int splash = log.IndexOf("screen SplashScreen"), init = log.IndexOf("AS_InitData <<<<<  BEGIN"), load = log.IndexOf("screen LoadingGame"),
			post = log.IndexOf("POST LOAD LOGIC"), menu = log.IndexOf("screen MainGameUI");
		Assert.True(0 <= splash && splash < init && init < load && load < post && post < menu, log);
		string screen = game.Show();
		Assert.Contains("UIPage_PlayGame(Clone)/Panel/PlayButton/Label: \"Play\"", screen);
		Assert.DoesNotContain("UIPage_Loading", screen);
		var stack = UIPage_Controller.instance.uiCameraHash[GlobalReferences.CameraType.UIMENU_CAMERA].uiStack;
		// The last element is the top of the stack, so PlayGame must be the page pushed most
		// recently.
		Assert.Equal(GlobalReferences.UIPageType.UIPage_PlayGame, stack[stack.Count - 1].uiPageData.dialogType);
		Assert.Equal(GlobalReferences.AppStepType.AppStep_MainGameUI, UnityAppState_Controller.Instance.GetCurrentAppStepType());
	}

	[Fact]
	public void AnAsyncLoadedLevelCountsAsLoadedOnlyOnceItsObjectsAreThere()
	{
		var game = new Game(0);
		while (!LevelLoader_Controller.ins.IsLevelLoaded("LoadGame"))
		{
			// Each pass requires that InitData never counts as loaded while no AS_InitData object
			// exists.
			Assert.False(LevelLoader_Controller.ins.IsLevelLoaded("InitData") && Object.FindObjectOfType<AS_InitData>() == null);
			game.Run("wait 0.03");
		}
		Assert.NotNull(Object.FindObjectOfType<AS_LoadGame>());
	}
}
