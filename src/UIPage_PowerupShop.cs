/*
 * Lets the player pick up to three powerups for a single-player game and shows the token price.
 * Picks are kept in order in powerupTypes, and index i is shown in slot i+1. Per-type stock
 * counters rise and fall as picks are returned and selected, which enables or disables the
 * matching store buttons. Each change redraws the slots and recomputes the cost from server
 * settings. Adding a pick or pressing start checks the total against the player's tokens and
 * raises eventNotEnoughTokens when it cannot be paid. The page persists across scene loads as a
 * singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPage_PowerupShop : UIPage {
	
	public Button_NGUI getTokensButton;
	public UILabel powerupDescription;
	public UILabel selectionDescription;
	public UILabel gameSessionCostForeground;
	public UILabel gameSessionCostBackground;
	public Button_NGUI hintPowerup;
	public Button_NGUI starPowerup;
	public Button_NGUI freezePowerup;
	public UIPage_PowerupShop_PowerupSlot powerupSlot1;
	public UIPage_PowerupShop_PowerupSlot powerupSlot2;
	public UIPage_PowerupShop_PowerupSlot powerupSlot3;
	/// <summary>
	/// Per-type stock: selecting a powerup decrements its counter, returning it increments the
	/// counter, and the store button is switched off at zero.
	/// </summary>
	public int powerupsAvailableFreezeTime;
	public int powerupsAvailableHint;
	public int powerupsAvailableStar;
	public Button_NGUI startButton;
	public int powerupCost;
	public int roundCost;
	/// <summary>
	/// totalCost is roundCost plus powerupCost, and UpdatePowerupCosts recomputes it.
	/// </summary>
	public int totalCost;
	public List<GlobalReferences.PowerupType> powerupTypes;

	private bool _initialized = false;
	/// <summary>
	/// The play-game page reads this to decide whether to open this shop before starting a session.
	/// </summary>
	public bool showPowerupShop = true;
	public string powerupString = string.Empty;

	#region singleton
	private static UIPage_PowerupShop instance = null;
	public static UIPage_PowerupShop Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(UIPage_PowerupShop)) as UIPage_PowerupShop;
				if (instance == null) {
					GameObject obj = Instantiate(Resources.Load("UIPage_PowerupShop")) as GameObject;
					instance = obj.GetComponent<UIPage_PowerupShop>();
				}
			}
			return instance;
		}
	}
	#endregion

	#region event handling
	public delegate void EventNotEnoughTokens_EventHandler();
	public event EventNotEnoughTokens_EventHandler eventNotEnoughTokens;
	#endregion
	
	protected override void Awake() {
		base.Awake();
		// A second copy is destroyed before it subscribes, so button handlers stay attached to
		// only one shop. DontDestroyOnLoad keeps that shop alive across scene loads.
		if (instance != null && instance._initialized == true) {
			DestroyImmediate(this.gameObject);
			return;
		}
		_initialized = true;
		instance = this;
		
		DontDestroyOnLoad(this.gameObject);
		powerupTypes = new List<GlobalReferences.PowerupType> ();
		getTokensButton.onButtonClick += cbGetTokensClickedEvent;
		powerupSlot1.eventCancelPowerup += cbPowerup1CancelledEvent;
		powerupSlot2.eventCancelPowerup += cbPowerup2CancelledEvent;
		powerupSlot3.eventCancelPowerup += cbPowerup3CancelledEvent;
		hintPowerup.onButtonClick += cbHintPowerupClickEvent;
		starPowerup.onButtonClick += cbStarPowerupClickEvent;
		freezePowerup.onButtonClick += cbFreezePowerupClickEvent;
		startButton.onButtonClick += cbStartGameClickEvent;
	}

	public override void Initialize() {
		base.Initialize();
		ResetShop();
	}

	public void ResetShop() {
		// Returning each pick before the list is cleared restores the stock counters and
		// re-enables the store buttons.
		foreach (GlobalReferences.PowerupType type in powerupTypes) {
			ReturnPowerupToStore(type);
		}
		powerupTypes.Clear();
		powerupCost = 0;
		totalCost = 0;
		roundCost = SaveData_Local_Controller.Instance.ceServerSettingsData.round_cost_singleplayer;
		UpdatePowerupCosts();
		UpdatePowerupButtons();
	}
	
	private void cbGetTokensClickedEvent() {
		UIPage_Controller.instance.PushUIPagePopFromBottom(UIPage_Controller.instance.GetUIPage(GlobalReferences.UIPageType.UIPage_WatchVideo), GlobalReferences.CameraType.UIMENU_CAMERA, true);
	}

	private void cbBackButtonEvent(){
	}
	
	private void cbPowerup1CancelledEvent() {
		RemovePowerupFromButtonIndex(1);
	}
	private void cbPowerup2CancelledEvent() {
		RemovePowerupFromButtonIndex(2);
	}
	private void cbPowerup3CancelledEvent() {
		RemovePowerupFromButtonIndex(3);
	}
	
	private void RemovePowerupFromButtonIndex(int index) {
		// Slot numbers are 1-based and list indexes are 0-based. Removing a pick shifts later
		// picks left: cancelling slot 1 of Hint, Star, Freeze leaves Star, Freeze, and the redraw
		// moves them into slots 1 and 2.
		if (index == 1) {
			ReturnPowerupToStore(powerupTypes[0]);
			powerupTypes.RemoveAt(0);
		} else if (index == 2) {
			ReturnPowerupToStore(powerupTypes[1]);
			powerupTypes.RemoveAt(1);
		} else if (index == 3) {
			ReturnPowerupToStore(powerupTypes[2]);
			powerupTypes.RemoveAt(2);
		}
		UpdatePowerupButtons();
		selectionDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_DESCRIPTION;
	}
	
	private void UpdatePowerupButtons() {
		powerupSlot1.SetPowerUpType(powerupTypes.Count > 0 ? powerupTypes[0] : GlobalReferences.PowerupType.PowerupType_None);
		powerupSlot2.SetPowerUpType(powerupTypes.Count > 1 ? powerupTypes[1] : GlobalReferences.PowerupType.PowerupType_None);
		powerupSlot3.SetPowerUpType(powerupTypes.Count > 2 ? powerupTypes[2] : GlobalReferences.PowerupType.PowerupType_None);
		UpdatePowerupCosts();
		// With no picks the default text is set, and the chain below then covers one to three
		// picks.
		if(powerupTypes.Count == 0){
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_POWERUPS__DESCRIPTION;
		}
		if (powerupTypes.Count == 1) {
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_POWERUPS_LEFT2_DESCRIPTION;
		} else if (powerupTypes.Count == 2) {
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_POWERUPS_LEFT1_DESCRIPTION;
		} else if (powerupTypes.Count == 3) {
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_POWERUPS_STARTGAME_DESCRIPTION;
		}
	}
	
	private void UpdatePowerupCosts() {
		powerupCost = 0;
		// One pick costs 1, or 0 when first_powerup_free is set. Three picks with multiplier_cost
		// 2 cost (3 - 1) * 2 = 4, so a round cost of 5 gives a total of 9.
		if (powerupTypes.Count == 1 && !SaveData_Local_Controller.Instance.ceServerSettingsData.first_powerup_free) {
			powerupCost = 1;
		} else if (powerupTypes.Count > 1) {
			powerupCost = (powerupTypes.Count - 1) * SaveData_Local_Controller.Instance.ceServerSettingsData.multiplier_cost;
		}
		totalCost = powerupCost + roundCost;
		gameSessionCostForeground.text = totalCost.ToString();		
		gameSessionCostBackground.text = totalCost.ToString();		
	}
	
	private void ReturnPowerupToStore(GlobalReferences.PowerupType type) {
		if (type == GlobalReferences.PowerupType.PowerupType_FreezeTime) {
			powerupsAvailableFreezeTime++;
		} else if (type == GlobalReferences.PowerupType.PowerupType_Hint) {
			powerupsAvailableHint++;
		} else if (type == GlobalReferences.PowerupType.PowerupType_Star) {
			powerupsAvailableStar++;
		}
		// Buttons are re-enabled for any type that has stock left, including after returning None,
		// which changes no counter.
		if (powerupsAvailableFreezeTime > 0) {
			freezePowerup.enabled = true;
		}
		if (powerupsAvailableHint > 0) {
			hintPowerup.enabled = true;
		}
		if (powerupsAvailableStar > 0) {
			starPowerup.enabled = true;
		}
	}
	
	private void SelectPowerupFromStore(GlobalReferences.PowerupType type) {
		if (type == GlobalReferences.PowerupType.PowerupType_FreezeTime) {
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_FREEZEPOWERUP_DESCRIPTION;
			powerupsAvailableFreezeTime--;
		} else if (type == GlobalReferences.PowerupType.PowerupType_Hint) {
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_HINTPOWERUP_DESCRIPTION;
			powerupsAvailableHint--;
		} else if (type == GlobalReferences.PowerupType.PowerupType_Star) {
			powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_STARPOWERUP_DESCRIPTION;
			powerupsAvailableStar--;
		}

		// Only an exact zero disables a button.
		if (powerupsAvailableFreezeTime == 0) {
			freezePowerup.enabled = false;
		}
		if (powerupsAvailableHint == 0) {
			hintPowerup.enabled = false;
		}
		if (powerupsAvailableStar == 0) {
			starPowerup.enabled = false;
		}
	}
	
	/// <summary>
	/// Cost is recalculated after the new pick is added, so the token check below uses the new
	/// count.
	/// </summary>
	private void AddPowerupButtonClicked(GlobalReferences.PowerupType type) {
		SelectPowerupFromStore(type);
		if (powerupTypes.Count < 3) {
			powerupTypes.Add(type);
			if (powerupTypes.Count == 1) {
				powerupSlot1.SetPowerUpType(type);
			} else if (powerupTypes.Count == 2) {
				powerupSlot2.SetPowerUpType(type);
			} else if (powerupTypes.Count == 3) {
				// The third pick disables all three store buttons, whatever their stock.
				powerupSlot3.SetPowerUpType(type);
				freezePowerup.enabled = false;
				hintPowerup.enabled = false;
				starPowerup.enabled = false;
			}
		}
		UpdatePowerupCosts();
		// An unaffordable pick stays selected; the event only tells listeners that tokens are
		// short.
		if (!Currency_Controller.Instance.CanConsume(roundCost + powerupCost)) {
			cbPlayerRanOutOfTokens();
		}
	}
	
	private void cbHintPowerupClickEvent() {
		AddPowerupButtonClicked(GlobalReferences.PowerupType.PowerupType_Hint);
	}
	
	private void cbStarPowerupClickEvent() {
		AddPowerupButtonClicked(GlobalReferences.PowerupType.PowerupType_Star);
	}
	
	private void cbFreezePowerupClickEvent() {
		AddPowerupButtonClicked(GlobalReferences.PowerupType.PowerupType_FreezeTime);
	}

	private void cbStartGameClickEvent() {
		// Affordability is checked again at start. This method spends no tokens, and when the
		// total is affordable it reports an OK click through the base page handler.
		if (!Currency_Controller.Instance.CanConsume(roundCost + powerupCost)) {
			cbPlayerRanOutOfTokens();
			return;
		}
		lastClickType = eButtonClick.eClick_Ok;
		OnButtonClickedEvent();
	}
	
	// PUBLIC METHODS
	
	public List<GlobalReferences.PowerupType> GetListPowerupsPurchased() {
		// Returns the live list, so callers see later changes and can alter the shop's picks.
		return powerupTypes;
	}
	
	// EVENT HANDLERS
	
	private void cbPlayerRanOutOfTokens() {
		// The event is raised only when it has subscribers, which avoids invoking a null delegate.
		if (eventNotEnoughTokens != null) {
			eventNotEnoughTokens();
		}
	}
}
