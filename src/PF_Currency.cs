/*
 * Shows the player's token count and a countdown to the next payout, and refreshes both every
 * frame from the currency controller. Start caches the payout rate once. Update re-reads the
 * current and maximum amounts each frame and shows the countdown only while the amount is below
 * the maximum. The extra-currency button opens the watch-video page from the bottom on the menu
 * camera.
 */
using UnityEngine;

public class PF_Currency : MonoBehaviour {
	
	// CHILDREN
	public GameObject currencyTimer;
	public UILabel currencyTimerLabel;
	/// <summary>
	/// Tracks whether the countdown is shown, so Update calls SetActiveRecursively only when that
	/// state changes and not on every frame.
	/// </summary>
	public bool currencyTimerEnabled = false;
	private float currencyPayoutRate;
	private System.TimeSpan currencyTimeSpan;

	// CHILDREN

	public GameObject moreCurrency;
	public Button_NGUI moreCurrencyButton;
	public UILabel currencyAmmountLabel;
	private int currencyAmmount;
	private int currencyMaxFree;

	#region event handling
	public delegate void EventMoreCurrency_EventHandler();
	public event EventMoreCurrency_EventHandler eventMoreCurrency;
	#endregion

	void Start() {
		if (moreCurrencyButton != null) {
			moreCurrencyButton.onButtonClick += cbMoreCurrencyButtonClicked;
		}

		currencyAmmount = Currency_Controller.Instance.GetCurrencyAmmount();
		currencyMaxFree = Currency_Controller.Instance.GetCurrencyAmmountMax();
		currencyPayoutRate = Currency_Controller.Instance.GetCurrencyPayoutRate();
	}

	// Update is called once per frame
	void Update () {
		UpdateTimer();
		currencyMaxFree = Currency_Controller.Instance.GetCurrencyAmmountMax();
		currencyAmmount = Currency_Controller.Instance.GetCurrencyAmmount();
		currencyAmmountLabel.text = currencyAmmount.ToString();

		// With a maximum of 5, an amount of 5 hides the countdown and an amount of 4 shows it.
		if (currencyAmmount >= currencyMaxFree && currencyTimerEnabled) {
			currencyTimer.SetActiveRecursively(false);
			currencyTimerEnabled = false;
		} else if (currencyAmmount < currencyMaxFree && !currencyTimerEnabled) {
			currencyTimer.SetActiveRecursively(true);
			currencyTimerEnabled = true;
		}
	}

	public void UpdateTimer() {
		Currency_Controller.Instance.UpdateCurrencyTimer();
		currencyTimeSpan = Currency_Controller.Instance.GetCurrencyTimer();
		// Remaining time is the payout period minus the elapsed time. For example, a period of 300
		// s with 125.4 s elapsed leaves 174.6 s, which gives 2 minutes and floor(54.6) = 54
		// seconds, shown as 2 : 54.
		float remainingSeconds = currencyPayoutRate - (float)currencyTimeSpan.TotalSeconds;
		int remainingMinutes = Mathf.FloorToInt(remainingSeconds / 60);
		int _remainingSeconds = Mathf.FloorToInt(remainingSeconds - (remainingMinutes * 60));
		string timeString = string.Empty;
		if (remainingMinutes > 0 ) {
			timeString = remainingMinutes.ToString() + " : ";
		} else {
			timeString = "0 : ";
		}
		// Seconds under ten get a leading zero, so 65 s remaining shows as 1 : 05.
		if (_remainingSeconds >= 10) {
			timeString += _remainingSeconds.ToString();
		} else if (_remainingSeconds < 10) {
			timeString = timeString + "0" + _remainingSeconds.ToString();
		}
		currencyTimerLabel.text = timeString;
	}

	private void cbMoreCurrencyButtonClicked() {
		UIPage uiPage = UIPage_Controller.instance.GetUIPage(GlobalReferences.UIPageType.UIPage_WatchVideo);
		UIPage_Controller.instance.PushUIPagePopFromBottom(uiPage, GlobalReferences.CameraType.UIMENU_CAMERA, true);
	}
}
