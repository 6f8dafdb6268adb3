/*
 * Displays one powerup slot in the shop and reports taps on it through eventCancelPowerup; the
 * shop subscribes to each slot to remove that slot's pick.
 */
using UnityEngine;

public class UIPage_PowerupShop_PowerupSlot : MonoBehaviour {

	public Button_NGUI powerupSlotButton;
	public UILabel powerupSlotLabel;
	public UISprite powerupSlotSprite;
	public UISprite powerupSlotBackground;
	public GlobalReferences.PowerupType type;

	public delegate void EventCancelPowerup_EventHandler();
	public event EventCancelPowerup_EventHandler eventCancelPowerup;


	void Start() {
		powerupSlotButton.onButtonClick += cbPowerupCancelledEvent;
	}

	/// <summary>
	/// A filled slot enables its button and collider and shows the powerup name and icon at scale
	/// 90 on a yellow tile. An empty slot disables both so it cannot be tapped, and shows a grey
	/// icon at scale 70 on a grey tile.
	/// </summary>
	public void SetPowerUpType(GlobalReferences.PowerupType type, bool free = false) {
			UIButton button = (UIButton)powerupSlotButton.GetComponent("UIButton");
			// update the display
			if(type!=GlobalReferences.PowerupType.PowerupType_None){
				button.collider.enabled = true;
				button.isEnabled = true;
				powerupSlotLabel.text = GlobalReferences.GetPowerupName(type);
				powerupSlotSprite.enabled = true;
				powerupSlotSprite.color = Color.white;
				powerupSlotSprite.spriteName = GlobalReferences.GetPowerupSpriteName(type);
				powerupSlotSprite.transform.localScale = new Vector3(90, 90, 1);
				powerupSlotBackground.spriteName = GlobalReferences.SPRITE_TILE_YELLOW;
			} else {
				button.isEnabled = false;
				button.collider.enabled = false;
				// The shop's calls omit free, so its empty slots show the freeze_cost setting with
				// a token sprite and not the word Free.
				if (free) {
					powerupSlotLabel.text = "Free";
					powerupSlotSprite.enabled = false;
				} else {
					powerupSlotLabel.text = SaveData_Local_Controller.Instance.ceServerSettingsData.freeze_cost.ToString() + " Token";
					powerupSlotSprite.enabled = true;
					powerupSlotSprite.spriteName = "token_00";
				}
				powerupSlotSprite.color = Color.grey;
				powerupSlotSprite.transform.localScale = new Vector3(70, 70, 1);
				powerupSlotBackground.spriteName = GlobalReferences.SPRITE_TILE_GREY;
			}
	}

	private void cbPowerupCancelledEvent() {
		if (eventCancelPowerup != null) {
			eventCancelPowerup();
		}
	}
}
