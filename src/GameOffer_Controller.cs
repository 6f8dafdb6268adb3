/*
 * Keeps per-offer counters for game offers and serializes them, beside a lazily created singleton
 * controller that holds a GameOfferControllerData reference. The data class nests JSON: each
 * dictionary is serialized to a string and stored as a string value in an outer map, so LoadJSON
 * first deserializes the outer map and then each inner one.
 */
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;

public class GameOfferControllerData : MonoBehaviour {
	public int totalOfferRuns;
	public Dictionary<string, int> gameOfferShown;
	public Dictionary<string, int> gameOfferReward;
	public Dictionary<string, float> gameOfferTotalAverage;
	
	void Awake() {
		totalOfferRuns = 0;
		gameOfferShown = new Dictionary<string, int>();
		gameOfferReward = new Dictionary<string, int>();
		gameOfferTotalAverage = new Dictionary<string,float>();
	}
	
	public string GetJSON() {
		Dictionary<string, string> data = new Dictionary<string, string>();
	
		data["totalOfferRuns"] = totalOfferRuns.ToString();
		data["gameOfferShown"] = JsonWriter.Serialize(gameOfferShown);
		data["gameOfferReward"] = JsonWriter.Serialize(gameOfferReward);
		data["gameOfferTotalAverage"] = JsonWriter.Serialize(gameOfferTotalAverage);
		
		return JsonWriter.Serialize(data);
	}

	public void LoadJSON(string jsonData) {
		Dictionary<string, string> data;

		data = JsonReader.Deserialize<Dictionary<string, string>>(jsonData);
		totalOfferRuns = (data.ContainsKey("totalOfferRuns"))?int.Parse(data["totalOfferRuns"]):0;
		// A missing key keeps the dictionary made in Awake or by an earlier load, while a missing
		// totalOfferRuns resets the count to 0.
		gameOfferShown = (data.ContainsKey("gameOfferShown"))?JsonReader.Deserialize<Dictionary<string, int>>(data["gameOfferShown"]):gameOfferShown;
		gameOfferReward = (data.ContainsKey("gameOfferReward"))?JsonReader.Deserialize<Dictionary<string, int>>(data["gameOfferReward"]):gameOfferReward;
		gameOfferTotalAverage = (data.ContainsKey("gameOfferTotalAverage"))?JsonReader.Deserialize<Dictionary<string, float>>(data["gameOfferTotalAverage"]):gameOfferTotalAverage;
	}
}


public class GameOffer_Controller : MonoBehaviour {
	public enum GameOfferType { Offer_None=-1, Offer_FreeGift, Offer_Video, Offer_Banner, Offer_RateUs, Offer_FacebookLike, Offer_TwitterFollow, Offer_All };
	public GameOfferControllerData controllerData;
	
	protected static bool initialized = false;
	
	/*
	 * SINGLETON
	 */
	protected static GameOffer_Controller instance;
	/// <summary>
	/// Returns the cached instance, else searches the scene, and only if none is found creates a
	/// new GameObject that survives scene loads.
	/// </summary>
	public static GameOffer_Controller Instance {
		get {	
			if (instance == null) {
				// find instance
				instance = FindObjectOfType(typeof(GameOffer_Controller)) as GameOffer_Controller;
				// if still null, create gameObject with component and sets as DontDestroyOnLoad
				if(instance == null) {
					GameObject singleton = new GameObject("GameOffer_Controller");
					DontDestroyOnLoad(singleton);
					instance = singleton.AddComponent<GameOffer_Controller>();
				}
			}
			return instance; 
		}
	}
	//ensure singleton
	protected virtual void Awake() {
		// The first instance to wake claims the static slot; later instances keep running but
		// never replace it.
		if (instance == null) {
			instance = this;
		}
	}	
}
