/*
 * Presents a randomly awarded powerup before a game. Initialization hides the description and play
 * button and starts the randomizer. When the randomizer reports completion, the page reads the
 * rewarded type, fills in and shows the description, and reveals the play button half a second
 * later. Pressing play collects the powerup through the game data controller and pops this page.
 */
using UnityEngine;
using System.Collections;

public class UIPage_GameplayRandomPowerup : UIPage {
	
	public GameObject powerupOverviewPanel;
	public UIPageHelper_PowerupRandomization powerupRandomizer;
	public Button_NGUI playButton;
	public UILabel powerupTitle;
	public UILabel powerupDescription;
	public GlobalReferences.PowerupType powerupType;

	private bool _initialized = false;

	#region singleton
	private static UIPage_GameplayRandomPowerup instance = null;
	public static UIPage_GameplayRandomPowerup Instance {
		get {
			// Uses the instance already in the scene if there is one; otherwise it instantiates
			// the page from its resource prefab.
			if (instance == null) {
				instance = FindObjectOfType(typeof(UIPage_GameplayRandomPowerup)) as UIPage_GameplayRandomPowerup;
				if (instance == null) {
					GameObject obj = Instantiate(Resources.Load("UIPage_GameplayRandomPowerup")) as GameObject;
					instance = obj.GetComponent<UIPage_GameplayRandomPowerup>();
				}
			}
			return instance;
		}
	}
	#endregion

	protected override void Start() {
		// base.Start runs only when this Start does the initialization, so if Initialize was
		// called earlier, base.Start is skipped.
		if (_initialized == false) {
			Initialize();
			base.Start();
		}
	}

	public override void Initialize() {
		// The flag keeps the play-button handler and the randomizer subscription from being
		// attached twice.
		if (_initialized == false) {
			_initialized = true;

			iTween.Init(this.gameObject);
			powerupType = (GlobalReferences.PowerupType.PowerupType_None);
			playButton.onButtonClick += cbStartGameClickEvent;
			HidePowerupDescription();
			HidePlayButton();

			base.Initialize();

			InitializeRandomPowerup();
		}
	}
	
	public void HidePowerupDescription() {
		powerupOverviewPanel.SetActiveRecursively(false);
	}
	public void ShowPowerupDescription() {
		powerupOverviewPanel.SetActiveRecursively(true);
	}

	public void HidePlayButton() {
		playButton.gameObject.SetActiveRecursively(false);
	}
	public void ShowPlayButton() {
		playButton.gameObject.SetActiveRecursively(true);
	}

	private void InitializeRandomPowerup() {
		powerupRandomizer.eventRandomizationCompleted += cbPowerupRandomizationCompleted;
		powerupRandomizer.InitializePowerupRandomizer();
	}

	private void cbPowerupRandomizationCompleted() {
		powerupType = powerupRandomizer.powerupRewarded;
		InitializePowerupDescription();
		ShowPowerupDescription();
		StartCoroutine(coPresentPowerup());
	}

	private void InitializePowerupDescription() {
		powerupTitle.text = GlobalReferences.GetPowerupName(powerupType);
		// Any other type, including None, leaves the description text unchanged.
		if (powerupType == GlobalReferences.PowerupType.PowerupType_FreezeTime) {
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_FREEZEPOWERUP_DESCRIPTION;
		} else if (powerupType == GlobalReferences.PowerupType.PowerupType_Hint) {
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_HINTPOWERUP_DESCRIPTION;
		} else if (powerupType == GlobalReferences.PowerupType.PowerupType_Star) {
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_STARPOWERUP_DESCRIPTION;
		}
	}

	private IEnumerator coPresentPowerup() {
		// The play button stays hidden for half a second after the description panel appears.
		yield return new WaitForSeconds(0.5f);
		ShowPlayButton();
	}

	private void cbStartGameClickEvent() {
		GameDataController.Instance.CollectPowerup(powerupType);
		UIPage_Controller.instance.PopUIPage(uiPageData.cameraType);
	}
}
