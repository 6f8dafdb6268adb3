/*
 * Stores one currency's balance and reward settings, and converts them to and from a flat JSON
 * object whose values are all strings, one key per field.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;

[System.Serializable]
public class DB_Currency : MonoBehaviour {
	public float reward_payout_rate;
	public DateTime last_reward_time;
	public string currency_name;
	public int currency_ammount;
	public int max_free_currency;
	
	public string GetJSON() {
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["reward_payout_rate"] = reward_payout_rate.ToString();
		// ToString here and the Parse calls in LoadJSON both use the current culture, so saved
		// text reads back only under a culture that accepts its format.
		data["last_reward_time"] = last_reward_time.ToString();
		// currency_name must be non-null before GetJSON runs.
		data["currency_name"] = currency_name.ToString();
		data["currency_ammount"] = currency_ammount.ToString();
		data["max_free_currency"] = max_free_currency.ToString();
		return JsonWriter.Serialize(data);
	}
	
	public void LoadJSON(string jsonData) {
		Dictionary<string, string> data;
		
		data = JsonReader.Deserialize<Dictionary<string, string>>(jsonData);
		// Absent keys fall back to defaults (rate 60, time now in UTC, empty name, zero amounts);
		// present but unparsable values throw instead.
		reward_payout_rate = (data.ContainsKey("reward_payout_rate"))?float.Parse(data["reward_payout_rate"]):60;
		last_reward_time = (data.ContainsKey("last_reward_time"))?DateTime.Parse(data["last_reward_time"]):DateTime.UtcNow;
		currency_name = (data.ContainsKey("currency_name"))?data["currency_name"]:string.Empty;
		currency_ammount = (data.ContainsKey("currency_ammount"))?int.Parse(data["currency_ammount"]):0;
		max_free_currency = (data.ContainsKey("max_free_currency"))?int.Parse(data["max_free_currency"]):0;
	}
}
