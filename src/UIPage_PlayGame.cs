/*
 * Handles the play button: it logs analytics and, outside production, can grant a debug starting
 * powerup. It then either asks the main game UI to show the powerup shop or starts a game session
 * directly.
 */
using UnityEngine;

public class UIPage_PlayGame : UIPage {

	public Button_NGUI playGameButton;

	protected override void Start() {
		playGameButton.onButtonClick += cbPlayGameClicked;
		base.Start();
	}
	
	private void cbPlayGameClicked() {
		Analytics_Controller.Instance.OnEventMenuAction(uiPageName, "PlayGame_Clicked");
		Analytics_Controller.Instance.OnEventPlayGame(UserAccount_Controller.Instance.controllerData.user, uiPageName, false);
		// This runs only outside production with the debug switch on. PowerupType_Any picks
		// Random.Range(1,4), an integer from 1 to 3 because the upper bound is exclusive.
		if (SaveData_Local_Controller.Instance.publishSettings != SaveData_Local_Controller.PublishSettings.PUBLISH_PRODUCTION && SaveData_Local_Controller.Instance.switch_debug_starting_powerups) {
			GlobalReferences.PowerupType _powerupType = GlobalReferences.PowerupType.PowerupType_None;
			if (SaveData_Local_Controller.Instance.switch_debug_starting_powerups) {
				if (SaveData_Local_Controller.Instance.debug_starting_powerup == GlobalReferences.PowerupType.PowerupType_Any) {
					_powerupType = (GlobalReferences.PowerupType)Random.Range(1,4);
				} else {
					_powerupType = SaveData_Local_Controller.Instance.debug_starting_powerup;
				}
			}
			GameDataController.Instance.InitializePowerups(_powerupType);
		}
		GameObject gameplayAppState = GameObject.Find("AS_Gameplay");
		// Reading the shop flag may instantiate the shop page through its singleton.
		if (UIPage_PowerupShop.Instance.showPowerupShop) {
			GameObject.Find("AS_MainGameUI").SendMessage("ShowPowerupShop");
		} else if (gameplayAppState != null) {
			gameplayAppState.SendMessage("StartGameSession", SendMessageOptions.DontRequireReceiver);
		}
	}
}
