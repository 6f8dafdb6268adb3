using System;

using UnityEngine;

public class Currency_Controller : MonoBehaviour {

	public CurrencyControllerData controllerData;

	protected static Currency_Controller instance;

	#region initialization

	/// <summary>
	/// The controller in the scene, else a persistent object with the local subclass.
	/// </summary>
	public static Currency_Controller Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(Currency_Controller)) as Currency_Controller;
				if (instance == null) {
					GameObject controlObj = new GameObject("Currency_Controller");
					DontDestroyOnLoad(controlObj);
					instance = controlObj.AddComponent<Currency_Local_Controller>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Binds to the save data's currency data and fills it from the saved JSON. Data the scene does
	/// not hold is made with DB_Currency's own defaults.
	/// </summary>
	public virtual void Initialize() {
		if (controllerData == null) {
			SaveData_Local_Controller saveData = SaveData_Local_Controller.Instance;
			if (saveData.ceCurrencyData == null) {
				saveData.ceCurrencyData = saveData.gameObject.AddComponent<CurrencyControllerData>();
			}
			controllerData = saveData.ceCurrencyData;
			if (controllerData.currency == null) {
				controllerData.currency = saveData.gameObject.AddComponent<DB_Currency>();
				controllerData.currency.LoadJSON("{}");
			}
			if (saveData._ceCurrencyJSON != string.Empty) {
				controllerData.LoadJSON(saveData._ceCurrencyJSON);
			}
		}
	}

	/// <summary>
	/// Before Initialize, hands back the saved JSON unchanged so a save does not drop it.
	/// </summary>
	public virtual string GetJsonString() {
		return (controllerData == null) ? SaveData_Local_Controller.Instance._ceCurrencyJSON : controllerData.GetJSON();
	}

	#endregion

	#region currency

	public virtual int GetCurrencyAmmount() {
		return controllerData.currency.currency_ammount;
	}

	public virtual int GetCurrencyAmmountMax() {
		return controllerData.currency.max_free_currency;
	}

	public virtual float GetCurrencyPayoutRate() {
		return controllerData.currency.reward_payout_rate;
	}

	/// <summary>
	/// Pays one free token for each whole payout period since last_reward_time, up to the free
	/// maximum. At the maximum the timer is held at now, so the next period starts when a token is
	/// spent.
	/// </summary>
	public virtual void UpdateCurrencyTimer() {
		DB_Currency currency = controllerData.currency;
		DateTime now = DateTime.UtcNow;
		int missing = currency.max_free_currency - currency.currency_ammount;
		if (missing <= 0) {
			currency.last_reward_time = now;
			return;
		}
		double periods = (now - currency.last_reward_time).TotalSeconds / currency.reward_payout_rate;
		int payout = (periods >= missing) ? missing : (int)periods;
		if (payout > 0) {
			currency.currency_ammount += payout;
			currency.last_reward_time = (payout == missing) ? now : currency.last_reward_time.AddSeconds(payout * currency.reward_payout_rate);
		}
	}

	/// <summary>
	/// Time passed in the current payout period.
	/// </summary>
	public virtual TimeSpan GetCurrencyTimer() {
		return DateTime.UtcNow - controllerData.currency.last_reward_time;
	}

	public virtual bool CanConsume(int ammount) {
		UpdateCurrencyTimer();
		return controllerData.currency.currency_ammount >= ammount;
	}

	public virtual void Consume(int ammount) {
		UpdateCurrencyTimer();
		controllerData.currency.currency_ammount -= ammount;
	}

	public virtual void AwardCurrency(int ammount) {
		UpdateCurrencyTimer();
		controllerData.currency.currency_ammount += ammount;
	}

	#endregion
}
