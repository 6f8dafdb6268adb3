/*
 * Banner-ad offer that is displayable only when the ad queue can show a banner. A click shows the
 * ad, counts the offer as consumed and pushes the game-over powerup page.
 */
using UnityEngine;

public class UIPageHelper_BannerOffer : UIPageHelper_GameOverOffer 
{
	
	public virtual bool IsOfferDisplayable()
	{
		return IsOfferAvailable();
	}

	public override bool IsOfferAvailable()
	{
		return AdvertisementQueue.Instance.CanShowBannerAd();
	}

	protected override void cbOfferButtonClicked()
	{
		base.cbOfferButtonClicked();
		// In the editor no banner is shown, but OfferSuccess still runs.
		if(!Application.isEditor)
			AdvertisementQueue.Instance.ShowBannerAd(30);
		
		OfferSuccess();
	}
	
	protected override void OfferSuccess()
	{
		base.OfferSuccess();
		
		UserAccount_Controller.Instance.controllerData.user.banner_offers_consumed++;
		
		UIPage_Controller.instance.PushUIPagePopFromBottom(UIPage_Controller.instance.GetUIPage(GlobalReferences.UIPageType.UIPage_GameOverPowerup),GlobalReferences.CameraType.UIMENU_CAMERA);
	}
}
