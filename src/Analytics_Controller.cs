/*
 * Keeps one controller that sends analytics to a list of providers. The controller is found in the
 * scene or made on first use, and it lives across scene loads. Initialize fills that list once,
 * with the log provider only, and initializes it. Until then, screens, events and pause or quit
 * notices reach no provider. Each public OnEvent method flattens its arguments into alternating
 * name and value arguments for LogEvent, which builds the string dictionary every provider
 * receives.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Hands every screen and event, with its values, to each analytics provider.
/// </summary>
public class Analytics_Controller : MonoBehaviour {

	/// <summary>
	/// Stays empty until Initialize runs, so calls made before it are dropped without error.
	/// </summary>
	private List<IAnalyticsProvider_Controller> providers = new List<IAnalyticsProvider_Controller>();

	protected static Analytics_Controller instance;

	public static Analytics_Controller Instance {
		get {
			if (instance == null) {
				// A controller already in the scene wins. Only when none is found is a new object
				// made and marked DontDestroyOnLoad, so later lookups after a scene change still
				// find the same one.
				instance = FindObjectOfType(typeof(Analytics_Controller)) as Analytics_Controller;
				if (instance == null) {
					GameObject controlObj = new GameObject("Analytics_Controller");
					DontDestroyOnLoad(controlObj);
					instance = controlObj.AddComponent<Analytics_Controller>();
				}
			}
			return instance;
		}
	}

	public void Initialize() {
		// The count check makes a second Initialize add and initialize nothing.
		if (providers.Count == 0) {
			providers.Add(new Analytics_LogProvider());
			foreach (IAnalyticsProvider_Controller provider in providers) {
				provider.Initialize();
			}
		}
	}

	void OnApplicationPause(bool pause) {
		foreach (IAnalyticsProvider_Controller provider in providers) {
			provider.OnApplicationPauseEvent(pause);
		}
	}

	void OnApplicationQuit() {
		foreach (IAnalyticsProvider_Controller provider in providers) {
			provider.OnApplicationQuitEvent();
		}
	}

	public void LogScreen(string screenName) {
		foreach (IAnalyticsProvider_Controller provider in providers) {
			provider.LogScreen(screenName);
		}
	}

	/// <summary>
	/// values are name, value pairs.
	/// </summary>
	private void LogEvent(string eventName, params object[] values) {
		Dictionary<string, string> eventDictionary = new Dictionary<string, string>();
		// Reads name and value two at a time. An odd count drops the last name, so ("level", 3,
		// "x") stores only level = "3". A repeated name keeps its last value, and a bool such as
		// newUser becomes "True" or "False".
		for (int i = 0; i + 1 < values.Length; i += 2) {
			eventDictionary[values[i].ToString()] = System.Convert.ToString(values[i + 1]);
		}
		// The same dictionary instance is handed to every provider.
		foreach (IAnalyticsProvider_Controller provider in providers) {
			provider.LogEvent(eventName, eventDictionary);
		}
	}

	#region events

	public void OnEventLoginUser(DB_User user, bool newUser) {
		LogEvent("LoginUser", "user_id", user.user_id, "new_user", newUser, "days_played", user.days_played, "days_off", user.days_off, "games_played", user.games_played);
	}

	public void OnEventPlayGame(DB_User user, string source, bool withPowerup) {
		LogEvent("PlayGame", "user_id", user.user_id, "source", source, "powerup", withPowerup, "games_played", user.games_played);
	}

	public void OnEventEndGame(DB_User user, DB_WordWays_GameData gameData) {
		LogEvent("EndGame", "user_id", user.user_id, "score", gameData.current_round_score, "level", gameData.current_game_level, "letters_used", gameData.current_round_letters_used, "bonuses", gameData.current_round_bonuses, "best_score", user.best_score);
	}

	public void OnEventGameLevelUp(int gameLevel, int secondsOnBoard, int boardSlotsAvailable) {
		LogEvent("GameLevelUp", "level", gameLevel, "seconds_on_board", secondsOnBoard, "board_slots_available", boardSlotsAvailable);
	}

	public void OnTutorialEvent(DB_User user, string tutorialName, string tutorialAction) {
		LogEvent("Tutorial", "user_id", user.user_id, "tutorial", tutorialName, "action", tutorialAction);
	}

	public void OnEventMenuAction(string menuName, string menuAction) {
		LogEvent("MenuAction", "menu", menuName, "action", menuAction);
	}

	public void OnEventOfferDisplayed(string offerName, string offerType) {
		LogEvent("OfferDisplayed", "offer", offerName, "type", offerType);
	}

	public void OnEventOfferCollected(string offerName, string offerType) {
		LogEvent("OfferCollected", "offer", offerName, "type", offerType);
	}

	#endregion
}
