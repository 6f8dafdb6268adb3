/*
 * Rewarded-video offer that is displayable when the ad queue can show a video. Outside the editor,
 * a click subscribes to the ad controller's complete and fail events and plays the video.
 * Completion counts the offer as consumed and pushes the game-over powerup page; failure only
 * unsubscribes. In the editor, a click succeeds immediately.
 */
using UnityEngine;

public class UIPageHelper_VideoOffer : UIPageHelper_GameOverOffer 
{
	
	public virtual bool IsOfferDisplayable()
	{
		return IsOfferAvailable();
	}

	public override bool IsOfferAvailable()
	{
		return AdvertisementQueue.Instance.CanShowVideoAd();
	}
	
	protected override void cbOfferButtonClicked()
	{
		base.cbOfferButtonClicked();
		if(!Application.isEditor)
		{
			// Removing each handler before adding it leaves a single subscription even after
			// repeated clicks, so one completion grants one reward.
			Advertisements_Controller.Instance.eventVideoDisplayComplete	-= cbVideoDisplayComplete;
			Advertisements_Controller.Instance.eventVideoDisplayComplete	+= cbVideoDisplayComplete;
			Advertisements_Controller.Instance.eventVideoDisplayFail		-= cbVideoDisplayFail;
			Advertisements_Controller.Instance.eventVideoDisplayFail		+= cbVideoDisplayFail;
			AdvertisementQueue.Instance.PlayWatchVideoChannel();
		}
		else
		{
			OfferSuccess();
		}
	}
	
	private void cbVideoDisplayComplete(string advertisementPlatform)
	{
		// Both callbacks drop both handlers, so whichever event fires first ends the listening.
		Advertisements_Controller.Instance.eventVideoDisplayComplete	-= cbVideoDisplayComplete;
		Advertisements_Controller.Instance.eventVideoDisplayFail		-= cbVideoDisplayFail;
		
		OfferSuccess();
	}
	
	protected override void OfferSuccess()
	{
		base.OfferSuccess();
		
		UserAccount_Controller.Instance.controllerData.user.video_offers_consumed++;
		
		UIPage_Controller.instance.PushUIPagePopFromBottom(UIPage_Controller.instance.GetUIPage(GlobalReferences.UIPageType.UIPage_GameOverPowerup),GlobalReferences.CameraType.UIMENU_CAMERA);
	}
	
	private void cbVideoDisplayFail(string adKey)
	{
		Advertisements_Controller.Instance.eventVideoDisplayComplete	-= cbVideoDisplayComplete;
		Advertisements_Controller.Instance.eventVideoDisplayFail		-= cbVideoDisplayFail;
	}
}
