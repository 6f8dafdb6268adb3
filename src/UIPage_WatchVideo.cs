using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPage_WatchVideo : UIPage {
	public PF_Currency currencyCounter;
	public Button_NGUI watchVideoButton;
	public Button_NGUI closeDialogButton;

	private bool playingVideo = false;
	
	protected override void Start () {
		playingVideo = false;
		
		watchVideoButton.onButtonClick += this.cbWatchVideoClicked;
		closeDialogButton.onButtonClick += this.cbCloseDialogClicked;

		Advertisements_Controller.Instance.eventVideoAvailable += this.cbVideoAvailable;
		Advertisements_Controller.Instance.eventVideoDisplayComplete += this.cbVideoDisplayComplete;
		
		base.Start();
	}

	/// <summary>
	/// In the editor or with the debug switch on, currency is awarded at once with no ad shown.
	/// </summary>
	private void cbWatchVideoClicked() {
		if( Application.isEditor || SaveData_Local_Controller.Instance.switch_debug_video_ads ) {
			cbVideoDisplayComplete( string.Empty );
		} else {
			// playingVideo blocks a second start while the coroutine is running.
			if( !playingVideo ) {
				playingVideo = true;
				watchVideoButton.gameObject.SetActive (false);
				// Added again in case an earlier try found no video and removed it.
				Advertisements_Controller.Instance.eventVideoDisplayComplete -= this.cbVideoDisplayComplete;
				Advertisements_Controller.Instance.eventVideoDisplayComplete += this.cbVideoDisplayComplete;
				StartCoroutine("coWatchVideoChannel");
			}
		}
	}

	private void cbVideoDisplayFail() {

	}

	private void cbVideoDisplayComplete(string advertisementPlatform) {
		Currency_Controller.Instance.AwardCurrency( SaveData_Local_Controller.Instance.ceServerSettingsData.adcolony_video_reward );
	}

	private void cbVideoAvailable(bool available) {
		watchVideoButton.gameObject.SetActive (available);
	}

	public override void OnHideCompleteEvent() {
		Advertisements_Controller.Instance.eventVideoAvailable -= this.cbVideoAvailable;
		Advertisements_Controller.Instance.eventVideoDisplayComplete -= this.cbVideoDisplayComplete;
		base.OnHideCompleteEvent();
	}

	private void cbCloseDialogClicked() {
		Util.Instance.DebugLog(">>>>> UIPage_WatchVideo <<<<<  CLOSE DIALOG!!!", 21);
		
		UIPage uiPage = UIPage_Controller.instance.GetUIPage( GlobalReferences.UIPageType.UIPage_PlayGame );
		UIPage_Controller.instance.PushUIPagePopFromBottom( uiPage );
	}

	// Coroutines: 
	private IEnumerator coWatchVideoChannel() {
		
		int timesAttempted = 0;
		bool canWatchVideo = false;
		
		// Up to five checks 0.2 s apart for a video to show; the first ready one is played.
		while( !( canWatchVideo = AdvertisementQueue.Instance.CanShowVideoAd() ) ) {
			if( timesAttempted < 5 ) {
				timesAttempted++;
				yield return new WaitForSeconds( 0.2f );
			} else {
				break;
			}
		}
		
		if( canWatchVideo ) {
			AdvertisementQueue.Instance.PlayWatchVideoChannel();
		}
		// When no check found a video the completion handler is unsubscribed, so later completion
		// events give no award from this page, and the button comes back for another try.
		if( !canWatchVideo ) {
			Advertisements_Controller.Instance.eventVideoDisplayComplete -= this.cbVideoDisplayComplete;
			watchVideoButton.gameObject.SetActive (true);
		}
		
		playingVideo = false;

		yield return 0;
	}
}
