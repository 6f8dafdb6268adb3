/*
 * Wraps one DB_Currency in a nested JSON envelope: the currency's own JSON text is stored as a
 * string under "currency", so loading parses twice.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;

[System.Serializable]
public class CurrencyControllerData : MonoBehaviour {
	public DB_Currency currency;

	public string GetJSON() {
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["currency"] = currency.GetJSON();
		return JsonWriter.Serialize(data);
	}

	public void LoadJSON(string jsonData) {
		Dictionary<string, string> data;

		data = JsonReader.Deserialize<Dictionary<string, string>>(jsonData);

		// Throws if the payload lacks a "currency" key.
		currency.LoadJSON(data["currency"]);
	}
}
