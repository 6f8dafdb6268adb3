/*
 * Keeps build settings, debug switches and the saved JSON of several controllers in PlayerPrefs.
 * Initialize runs once: it applies the publish-setting overrides, may wipe prefs, then loads the
 * saved strings through ReadData when both the marker key and the client version key exist, or
 * clears all prefs otherwise. WriteData asks the user account, currency, unlock and tutorial
 * controllers for fresh JSON and stores it with the marker and the versions from
 * ceServerSettingsData. Instance finds an existing component or creates a GameObject carrying a
 * new one.
 */
using UnityEngine;

[System.Serializable]
public class SaveData_Local_Controller : MonoBehaviour {

	protected const string LOCAL_DATA_PATH = "local_data";

	//==================================================================
	// General data strings used indicate data setup and general state
	//==================================================================
	protected const string GAME_DATA_INITIALIZED = "game_data_initialized";

	/// <summary>
	/// Presence of the client version key is the second requirement for loading saved data.
	/// </summary>
	protected const string LOCAL_DEVICE_CLIENT_VERSION_INFO = "device_client_version";
	/// <summary>
	/// The stored data version decides in ReadData whether the saved strings are loaded at all.
	/// </summary>
	protected const string LOCAL_DEVICE_DATA_VERSION_INFO = "device_data_version";

	public enum PublishSettings{
		PUBLISH_DEV,
		PUBLISH_STAGING,
		PUBLISH_PRODUCTION
	}
	/// <summary>
	/// RemoteConnection also reads this to pick the server address and scheme.
	/// </summary>
	public PublishSettings publishSettings;

	public enum GameSKUSettings{
		SKU_NORMAL,
		SKU_TANGO
	}
	public GameSKUSettings skuSettings;

	public enum DifficultyLevel{
		DebugTestGameBoard,
		Level0,
		Level1,
		Level2,
		Level3
	}
	public DifficultyLevel devDifficultyLevel;
	public DifficultyLevel prodDifficultyLevel;

	/// <summary>
	/// Gates both Initialize and WriteData: before Initialize, WriteData writes nothing.
	/// </summary>
	protected bool _initialized = false;

	public bool initialized{
		get{return _initialized;}
	}

	//===============================================
	// Root data strings and data instances
	//===============================================
	protected const string CE_FRAMEWORK_DATA_LOCAL_USER_ACCOUNT_DATA = "user_account";
	public UserAccountControllerData ceUserAccountData;
	/// <summary>
	/// The JSON strings hold saved text: ReadData fills them from PlayerPrefs, and WriteData
	/// refreshes them from the controllers before storing.
	/// </summary>
	public string _ceUserAccountJSON = string.Empty;

	protected const string CE_FRAMEWORK_DATA_LOCAL_GAME_SESSION_DATA = "game_session";
	public GameSessionControllerData ceGameSessionData;
	
	protected const string CE_FRAMEWORK_DATA_LOCAL_CURRENCY_DATA = "local_currency";
	public CurrencyControllerData ceCurrencyData;
	public string _ceCurrencyJSON = string.Empty;
	
	protected const string CE_FRAMEWORK_DATA_LOCAL_UNLOCK_DATA = "unlock_data";
	public UnlockControllerData ceUnlockData;
	public string _ceUnlockJSON = string.Empty;
	
	protected const string CE_FRAMEWORK_DATA_LOCAL_TUTORIAL_DATA = "tutorial_data";
	public TutorialControllerData ceTutorialData;
	public string _ceTutorialJSON = string.Empty;
	
	protected const string CE_FRAMEWORK_DATA_LOCAL_LEVEL_DIFFICULTY_DATA = "level_difficulty";
	public LevelDifficultyControllerData ceLevelDifficultyData;

	protected const string CE_FRAMEWORK_DATA_LOCAL_SERVER_SETTINGS_DATA = "server_settings";
	public DB_ServerSettings ceServerSettingsData;

	protected const string CE_FRAMEWORK_DATA_LOCAL_GAME_OFFER_DATA = "game_offer_data";

	protected const string CE_FRAMEWORK_HIGH_SCORES_DATA = "gameplay_high_scores";
	protected const string CE_FRAMEWORK_HIGH_SCORE_NAMES_DATA = "gameplay_high_score_names";

	/// <summary>
	/// The high score and name strings are loaded by ReadData; a stored literal "null" is swapped
	/// for a built-in list of ten entries.
	/// </summary>
	public string _ceGameplayHighScores = string.Empty;
	public string _ceGameplayHighScoreNames = string.Empty;

	/// <summary>
	/// Set true only when Initialize found both keys and ran ReadData.
	/// </summary>
	public bool dataLoaded;
	public string clientPlatform;

	public string deviceVersion;
	public string deviceDataVersion;

	
	public bool switch_disable_tutorials = false;
	public bool switch_debug_preloaded_dictionary = false;

	public bool switch_debug_specific_word = false;

	public bool switch_debug_hide_ghost = false;

	public GameHudController.GameHudStackDisplay gameStackDisplay;

	public bool switch_debug_starting_powerups = false;
	public GlobalReferences.PowerupType debug_starting_powerup = GlobalReferences.PowerupType.PowerupType_FreezeTime;
	
	public bool switch_debug_game_over_startup = false;

	public bool switch_debug_video_ads = false;

	/// <summary>
	/// When set, Initialize wipes every PlayerPrefs key before checking for saved data.
	/// </summary>
	public bool switch_debug_delete_player_prefs = false;

	public bool switch_debug_log_production = false;

	public bool switch_global_display_fps = false;

	public bool switch_global_fast_game_rounds = false;

	public bool switch_global_banner_ads = false;

	public bool switch_startgame_interstitials = false;
	
	public bool switch_endgame_interstitials = false;
	
	public bool switch_endgame_video_ads = false;

	public delegate void EventUserDataUpdateSuccess_EventHandler();
	public delegate void EventUserDataUpdateFailed_EventHandler(string response);
	public delegate void EventQuitGameSession_EventHandler();
	public delegate void EventLogoutUserEvent_EventHandler();
	public delegate void EventProcessIncompleteGameSessionsComplete_EventHandler();
	public delegate void EventIAPConversionSuccess_EventHandler();
	public delegate void EventSavedIAPConversionsProcessed_EventHandler();
	
	public event EventQuitGameSession_EventHandler eventQuitGameSession;
	public event EventLogoutUserEvent_EventHandler eventLogoutUserEvent;
	public event EventUserDataUpdateSuccess_EventHandler eventUserDataUpdateSuccess;
	public event EventUserDataUpdateFailed_EventHandler eventUserDataUpdateFailed;
	public event EventProcessIncompleteGameSessionsComplete_EventHandler eventProcessIncompleteGameSessionsComplete;
	public event EventIAPConversionSuccess_EventHandler eventIAPConversionSuccess;
	public event EventSavedIAPConversionsProcessed_EventHandler eventSavedIAPConversionsProcessed;
	
	//====================================================================
	// General Methods
	//====================================================================
	protected virtual void Awake(){
		this.clientPlatform = GlobalReferences.CLIENT_PLATFORM_GOOGLE_PLAY;
	}

	protected static SaveData_Local_Controller ins = null;
	
	/// <summary>
	/// A component created here starts with default fields, so publishSettings is PUBLISH_DEV, the
	/// first enum value.
	/// </summary>
	public static SaveData_Local_Controller Instance{
		get{
			if (ins == null) {
				ins = FindObjectOfType<SaveData_Local_Controller>();
				if(ins == null){
					GameObject controlObj = new GameObject("SaveData_Local_Controller");
					ins = controlObj.AddComponent<SaveData_Local_Controller>();
				}
			}
			return ins;
		}
	}
	
	public virtual void Initialize(){
		if (!this._initialized) {

			// This runs before the wipe check, so staging and production builds clear the delete
			// switch before it is read.
			InitializePublishSettings();

			if(this.switch_debug_delete_player_prefs){
				PlayerPrefs.DeleteAll();
			}

			// Data is loaded only when both keys exist; otherwise all prefs are cleared so partial
			// leftovers do not mix with a fresh start.
			if (PlayerPrefsEx.HasKey(GAME_DATA_INITIALIZED) == true &&
			    PlayerPrefsEx.HasKey(LOCAL_DEVICE_CLIENT_VERSION_INFO) == true
			) {
				this.ReadData ();
				this.dataLoaded = true;
			} else {
				PlayerPrefs.DeleteAll ();
			}

			this._initialized = true;
		}
	}

	void InitializePublishSettings(){
		if (this.publishSettings == PublishSettings.PUBLISH_DEV) {
			this.InitializeDevBuild();
		}
		if(this.publishSettings == PublishSettings.PUBLISH_STAGING){
			InitializeStagingBuild();
		}
		if(this.publishSettings == PublishSettings.PUBLISH_PRODUCTION){
			InitializeProdBuild();
		}
	}

	//DEVELOPMENT
	void InitializeDevBuild(){
	}

	//STAGING
	void InitializeStagingBuild(){
		this.switch_debug_delete_player_prefs = false;
	}

	//PRODUCTION
	void InitializeProdBuild(){
		this.switch_debug_delete_player_prefs = false;
		this.switch_debug_log_production = false;
	}

	/// <summary>
	/// Example: ("1", "android") gives "local_data_version_1_android".
	/// </summary>
	protected string BuildVersionString(string version, string system_data){
		return "local_data_version_" + version + "_" + system_data;
	}

	/// <summary>
	/// Reads both stored version strings first, then hands the data version to the loader.
	/// </summary>
	protected virtual void ReadData(){
		this.deviceVersion = PlayerPrefsEx.GetString (LOCAL_DEVICE_CLIENT_VERSION_INFO);
		this.deviceDataVersion = PlayerPrefsEx.GetString (LOCAL_DEVICE_DATA_VERSION_INFO);
		ReadData (this.deviceDataVersion);
	}

	protected void ReadData(string deviceDataVersion){
		// When the data version is exactly "1_31", nothing is loaded and every string keeps its
		// current field value.
		if(deviceDataVersion != "1_31"){
			
			if(PlayerPrefsEx.HasKey(CE_FRAMEWORK_DATA_LOCAL_USER_ACCOUNT_DATA) == true){
				this._ceUserAccountJSON = PlayerPrefsEx.GetString(CE_FRAMEWORK_DATA_LOCAL_USER_ACCOUNT_DATA);
			}
			
			// A stored literal "null" text is treated as no saved data.
			if(this._ceUserAccountJSON == "null"){
				this._ceUserAccountJSON = string.Empty;
			}
			
			if(PlayerPrefsEx.HasKey(CE_FRAMEWORK_DATA_LOCAL_CURRENCY_DATA) == true){
				this._ceCurrencyJSON = PlayerPrefsEx.GetString(CE_FRAMEWORK_DATA_LOCAL_CURRENCY_DATA);
			}
			
			if(this._ceCurrencyJSON == "null"){
				this._ceCurrencyJSON = string.Empty;
			}
			
			if(PlayerPrefsEx.HasKey(CE_FRAMEWORK_DATA_LOCAL_UNLOCK_DATA) == true){
				this._ceUnlockJSON = PlayerPrefsEx.GetString(CE_FRAMEWORK_DATA_LOCAL_UNLOCK_DATA);
			}
			
			if(this._ceUnlockJSON == "null"){
				this._ceUnlockJSON = string.Empty;
			}
			
			if(PlayerPrefsEx.HasKey(CE_FRAMEWORK_DATA_LOCAL_TUTORIAL_DATA) == true){
				this._ceTutorialJSON = PlayerPrefsEx.GetString(CE_FRAMEWORK_DATA_LOCAL_TUTORIAL_DATA);
			}
			
			if(this._ceTutorialJSON == "null"){
				this._ceTutorialJSON = string.Empty;
			}

			if(PlayerPrefsEx.HasKey(CE_FRAMEWORK_HIGH_SCORES_DATA) == true){
				this._ceGameplayHighScores = PlayerPrefsEx.GetString(CE_FRAMEWORK_HIGH_SCORES_DATA);
			}
			
			// Defaults replace only a stored "null"; a missing key leaves the field at its current
			// value, which is empty unless set elsewhere.
			if(this._ceGameplayHighScores == "null"){
				this._ceGameplayHighScores = "50, 75, 100, 150, 200, 250, 300, 450, 550, 750";
			}

			if(PlayerPrefsEx.HasKey(CE_FRAMEWORK_HIGH_SCORE_NAMES_DATA) == true){
				this._ceGameplayHighScoreNames = PlayerPrefsEx.GetString(CE_FRAMEWORK_HIGH_SCORE_NAMES_DATA);
			}
			
			if(this._ceGameplayHighScoreNames == "null"){
				this._ceGameplayHighScoreNames = "Ace, Blaze, Comet, Dash, Echo, Flash, Glide, Hero, Iris, Jet";
			}

			Util.Instance.DebugLog("User account data read: " + this._ceUserAccountJSON.Length + " characters",LogType.SAVE_DATA_LOCAL_CONTROLLER);

		}
	}
	
	/// <summary>
	/// Requires ceServerSettingsData and the four controller instances to be available; the marker
	/// and versions are written before the controller JSON.
	/// </summary>
	public virtual void WriteData(bool blockingCall){
		if (this._initialized) {
			PlayerPrefsEx.SetString (GAME_DATA_INITIALIZED, "true");			
			PlayerPrefsEx.SetString (LOCAL_DEVICE_CLIENT_VERSION_INFO, this.ceServerSettingsData.client_version);
			PlayerPrefsEx.SetString (LOCAL_DEVICE_DATA_VERSION_INFO, this.ceServerSettingsData.data_version);
			
			this._ceUserAccountJSON = UserAccount_Controller.Instance.GetJsonString();
			PlayerPrefsEx.SetString(CE_FRAMEWORK_DATA_LOCAL_USER_ACCOUNT_DATA, this._ceUserAccountJSON);
			
			this._ceCurrencyJSON = Currency_Controller.Instance.GetJsonString();
			PlayerPrefsEx.SetString(CE_FRAMEWORK_DATA_LOCAL_CURRENCY_DATA, this._ceCurrencyJSON);
			
			this._ceUnlockJSON = Unlock_Controller.Instance.GetJsonString();
			PlayerPrefsEx.SetString(CE_FRAMEWORK_DATA_LOCAL_UNLOCK_DATA, this._ceUnlockJSON);
			
			this._ceTutorialJSON = Tutorial_Controller.Instance.GetJsonString();
			PlayerPrefsEx.SetString(CE_FRAMEWORK_DATA_LOCAL_TUTORIAL_DATA, this._ceTutorialJSON);
			
		}
	}
	
}
