/*
 * Like offer that stays available until it is clicked once, then records on the user that it has
 * been consumed.
 */
using UnityEngine;

public class UIPageHelper_LikeUsOnFacebookOffer : UIPageHelper_GameOverOffer 
{
	public override bool IsOfferAvailable()
	{
		return !UserAccount_Controller.Instance.controllerData.user.liked_us_offer_consumed;
	}

	protected override void cbOfferButtonClicked()
	{
		base.cbOfferButtonClicked();
		OfferSuccess();
	}
	
	protected override void OfferSuccess()
	{
		base.OfferSuccess();
		
		UserAccount_Controller.Instance.controllerData.user.liked_us_offer_consumed		= true;
	}
}
