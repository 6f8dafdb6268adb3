/*
 * Follow offer that succeeds as soon as its button is clicked, recording on the user that it has
 * been consumed.
 */
using UnityEngine;

public class UIPageHelper_FollowUsOnTwitterOffer : UIPageHelper_GameOverOffer 
{
	protected override void cbOfferButtonClicked()
	{
		base.cbOfferButtonClicked();
		OfferSuccess();
	}

	protected override void OfferSuccess()
	{
		base.OfferSuccess();

		UserAccount_Controller.Instance.controllerData.user.follow_us_offer_consumed		= true;
	}
}
