/*
 * Rate offer that is displayable after more than ten games played, until the user has consumed it.
 * ShowOffer sets the button and text to match availability. Update switches them if availability
 * changes while the offer is shown, hiding them once it is consumed. The constructor fills a
 * ten-entry table of promotional strings.
 */
using UnityEngine;

public class UIPageHelper_RateUsOffer : UIPageHelper_GameOverOffer 
{
	public	UILabel	ratePromoText;
	
	private	bool	offerAvailable;
	
	string[] 	promoTextStrings;

	public UIPageHelper_RateUsOffer()
	{
		promoTextStrings = new string[10];
		promoTextStrings[0] = "Rate Game";
		promoTextStrings[1] = "Thank you for playing Word Ways!";
		promoTextStrings[2] = "We hope you are enjoying the game!";
		promoTextStrings[3] = "We appreciate your support!";
		promoTextStrings[4] = "Does your BFF like word games too?";
		promoTextStrings[5] = "Word games can be enjoyed by all.";
		promoTextStrings[6] = "Word games are a great brain exercise!";
		promoTextStrings[7] = "Puzzle games are great brain teasers!";
		promoTextStrings[8] = "Thanks you for rating us!";
		promoTextStrings[9] = "Have a slice? We love cake.";
	}

	public override bool IsOfferDisplayable()
	{
		// Example: 11 games played and not yet rated makes the offer displayable; 10 games does
		// not.
		return (UserAccount_Controller.Instance.controllerData.user.games_played>10 && IsOfferAvailable());
	}

	public override bool IsOfferAvailable()
	{
		return !UserAccount_Controller.Instance.controllerData.user.rated_us_offer_consumed;
	}

	public override void ShowOffer()
	{
		base.ShowOffer();
		
		offerAvailable		= IsOfferAvailable();
		if (offerAvailable)
		{
			SetupOfferAvailable();
		}
		else
		{
			SetupOfferNotAvailable();
		}
	}

	void Update()
	{
		// showingOffer comes from the base class, so Update reacts only after ShowOffer has run.
		if (showingOffer)
		{
			if (!offerAvailable && IsOfferAvailable())
			{
				SetupOfferAvailable();
			}
			else if (offerAvailable && !IsOfferAvailable())
			{
				// SetupInitialThankYou only calls SetupOfferNotAvailable, which hides the button
				// and text.
				SetupInitialThankYou();
			}
		}
	}
	
	protected override void SetupOfferAvailable()
	{
		offerAvailable = true;
		offerButton.gameObject.SetActiveRecursively(true);
		NGUITools.SetActive(offerText.gameObject, true);
	}	
	
	private void SetupInitialThankYou()
	{
		SetupOfferNotAvailable();
	}
	
	protected override void SetupOfferNotAvailable()
	{
		offerAvailable = false;
		offerButton.gameObject.SetActiveRecursively(false);
		NGUITools.SetActive(offerText.gameObject, false);
	}
	
	protected override void cbOfferButtonClicked()
	{
		base.cbOfferButtonClicked();
		OfferSuccess();
	}
	
	protected override void OfferSuccess()
	{
		base.OfferSuccess();
		
		// IsOfferAvailable turns false once this is set, so the next Update hides the button.
		UserAccount_Controller.Instance.controllerData.user.rated_us_offer_consumed	= true;
	}
}
