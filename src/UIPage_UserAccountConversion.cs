/*
 * Account conversion page with icon and reward widgets; Initialize runs only the base setup.
 */
using UnityEngine;

public class UIPage_UserAccountConversion : UIPage {

	public UISprite conversion_icon;
	public UISprite conversion_reward;
	public UILabel conversion_reward_amount;

	public override void Initialize() {
		base.Initialize();
	}
}
