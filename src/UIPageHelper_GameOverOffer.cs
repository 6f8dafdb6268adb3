/*
 * Base behaviour for one offer slot. ShowOffer activates the child objects, then lets a subclass
 * fill them through SetupOfferAvailable or SetupOfferNotAvailable, chosen by IsOfferAvailable. It
 * also starts the highlight blink. HideOffer deactivates the children and clears showingOffer,
 * which the blink loop checks. Clicks on offerButton raise eventGameOfferClicked, and OfferSuccess
 * raises eventGameOfferSuccess.
 */
using UnityEngine;
using System.Collections;

public class UIPageHelper_GameOverOffer : MonoBehaviour {
	
	public GameOffer_Controller.GameOfferType offerType;
	
	public UILabel offerText;
	public UISprite offerSprite;
	public UISprite offerSpriteHighlight;
	
	public bool  isWebsiteLink;
	public string websiteLinkAddress = string.Empty;
	
	public bool showingOffer = false;
	
	public Button_NGUI offerButton;
	
	public delegate void EventGameOfferClicked_EventHandler(GameOffer_Controller.GameOfferType offerType);
	public  event EventGameOfferClicked_EventHandler eventGameOfferClicked;
	
	public delegate void EventGameOfferSuccess_EventHandler(GameOffer_Controller.GameOfferType offerType);
	public  event EventGameOfferSuccess_EventHandler eventGameOfferSuccess;
	
	
	
	protected virtual void Start() {
		offerButton.onButtonClick += cbOfferButtonClicked;
	}
	
	/// <summary>
	/// Reset is the Unity callback run when the component is first added or reset in the editor.
	/// </summary>
	protected virtual void Reset() {
		StopTweens();
	}
	
	protected virtual void StopTweens() {
		if(showingOffer) {
			StopCoroutine("coFreePowerupVideoOfferEffect");
		}
	}
		
	protected virtual void cbOfferButtonClicked() {
		if(eventGameOfferClicked != null) {
			eventGameOfferClicked(offerType);
		}
	}
	
	protected virtual void OfferSuccess() {
		if(eventGameOfferSuccess != null) {
			eventGameOfferSuccess(offerType);
		}
		
		if(!Application.isEditor &&
			isWebsiteLink) {
			// Outside the editor, a website-linked offer also opens websiteLinkAddress in a web
			// view after listeners hear of the success.
			EtceteraAndroid.showWebView(websiteLinkAddress);
		}
	}
	
	
	/// <summary>
	/// Both checks return false here, so a slot without overrides always gets the not-available
	/// setup.
	/// </summary>
	public virtual bool IsOfferDisplayable() {
		return false;
	}
	
	
	public virtual bool IsOfferAvailable() {
		return false;
	}
	
	
	public bool IsOfferVisible() {
		return showingOffer;
	}
	
	
	public virtual void ShowOffer() {
		showingOffer = true;
		
		NGUITools.SetActiveChildren(gameObject, true);
		
		if(IsOfferAvailable()) {
			SetupOfferAvailable();
		}
		else {
			SetupOfferNotAvailable();
		}
		
		StartCoroutine(coOfferEffects());
	}
	
	
	public virtual void HideOffer() {
		showingOffer = false;
		
		NGUITools.SetActiveChildren(gameObject, false);
		
		StopCoroutine("coOfferEffects");
	}
	
	
	protected virtual void SetupOfferAvailable() {
		
	}
	
	
	protected virtual void SetupOfferNotAvailable() {
		
	}
	
	
	/// <summary>
	/// After each 1.25 s pause the highlight blinks three times, 0.3 s on and 0.1 s off between
	/// blinks: 1.25 + 3 x 0.3 + 2 x 0.1 = 2.35 s per cycle. showingOffer is checked only at the top
	/// of each cycle. Without a highlight sprite the routine ends at once.
	/// </summary>
	protected virtual IEnumerator coOfferEffects() {
		if(offerSpriteHighlight) {
			offerSpriteHighlight.alpha = 0.0f;
			while(showingOffer) {
				yield return new WaitForSeconds(1.25f);
				offerSpriteHighlight.alpha = 1.0f;
				yield return new WaitForSeconds(0.3f);
				offerSpriteHighlight.alpha = 0.0f;
				yield return new WaitForSeconds(0.1f);
				offerSpriteHighlight.alpha = 1.0f;
				yield return new WaitForSeconds(0.3f);
				offerSpriteHighlight.alpha = 0.0f;
				yield return new WaitForSeconds(0.1f);
				offerSpriteHighlight.alpha = 1.0f;
				yield return new WaitForSeconds(0.3f);
				offerSpriteHighlight.alpha = 0.0f;
			}
		}
	}
}
