/*
 * Timed free-gift offer, available once the current UTC time passes the user's nextGiftOfferTime;
 * claiming it moves that time four hours ahead. While the offer is shown, Update swaps between the
 * button and a countdown label whenever availability flips, and refreshes the countdown every
 * frame while waiting.
 */
using UnityEngine;
using System;

public class UIPageHelper_FreeGiftOffer : UIPageHelper_GameOverOffer 
{
	public UILabel	timerText;

	private bool	offerAvailable;
	
	public override bool IsOfferDisplayable()
	{
		DB_User user = UserAccount_Controller.Instance.controllerData.user;
		bool isOfferAvailable = IsOfferAvailable();
		// After more than two skipped rounds, or when the gift is not ready but due within 60
		// minutes, display is a coin flip, since Random.Range(0, 2) returns 0 or 1. Otherwise the
		// offer shows if it is available or fewer than two rounds were skipped. Example: 2 rounds
		// skipped and the gift 90 minutes away gives false.
		if (user.rounds_skipped_showing_free_gift>2 || (!isOfferAvailable && (user.nextGiftOfferTime-DateTime.UtcNow).TotalMinutes<60))
		{
			int display = UnityEngine.Random.Range(0, 2);
			if (display == 0)
				return true;
			else
				return false;
		}		
		else
		{
			return (IsOfferAvailable() || user.rounds_skipped_showing_free_gift<2);
		}
	}

	public override bool IsOfferAvailable()
	{
		return (DateTime.UtcNow>UserAccount_Controller.Instance.controllerData.user.nextGiftOfferTime);
	}
	
	public override void ShowOffer()
	{
			base.ShowOffer();
			
			showingOffer = true;
	}

	void Update()
	{
		// showingOffer is set in ShowOffer; until then Update does nothing.
		if (showingOffer)
		{
			if (!offerAvailable && IsOfferAvailable())
			{
				SetupOfferAvailable();
			}
			else if (offerAvailable && !IsOfferAvailable())
			{
				SetupOfferNotAvailable();
			}
			
			if (!offerAvailable)
			{
				// Hours and Minutes are the TimeSpan's components. Example: 3h 25m 40s left
				// displays as 3H 25M.
				int hours		= (UserAccount_Controller.Instance.controllerData.user.nextGiftOfferTime-DateTime.UtcNow).Hours;
				int min			= (UserAccount_Controller.Instance.controllerData.user.nextGiftOfferTime-DateTime.UtcNow).Minutes;
				int secs		= (UserAccount_Controller.Instance.controllerData.user.nextGiftOfferTime-DateTime.UtcNow).Seconds;
				
				timerText.text	= "FREE GIFT IN +"+hours+"H "+min+"M";
			}
		}
	}

	protected override void SetupOfferAvailable()
	{
		offerAvailable = true;
		NGUITools.SetActive(timerText.gameObject, false);
		offerButton.gameObject.SetActiveRecursively(true);
		NGUITools.SetActive(offerText.gameObject, true);
		NGUITools.SetActive(offerSprite.gameObject, true);
		NGUITools.SetActive(offerSpriteHighlight.gameObject, true);
	}

	protected override void SetupOfferNotAvailable()
	{
		offerAvailable = false;
		NGUITools.SetActive(timerText.gameObject, true);
		offerButton.gameObject.SetActiveRecursively(false);
		NGUITools.SetActive(offerText.gameObject, false);
		NGUITools.SetActive(offerSprite.gameObject, false);
		NGUITools.SetActive(offerSpriteHighlight.gameObject, false);
	}
	
	protected override void cbOfferButtonClicked()
	{
		base.cbOfferButtonClicked();
		OfferSuccess();
	}
	
	protected override void OfferSuccess()
	{
		base.OfferSuccess();
		
		UserAccount_Controller.Instance.controllerData.user.free_gift_offer_consumed++;
		
		// The next gift becomes available four hours after this claim.
		UserAccount_Controller.Instance.controllerData.user.nextGiftOfferTime = DateTime.UtcNow.AddHours(4);
		UIPage_Controller.instance.PushUIPagePopFromBottom(UIPage_Controller.instance.GetUIPage(GlobalReferences.UIPageType.UIPage_GameOverPowerup),GlobalReferences.CameraType.UIMENU_CAMERA);
	}
}
