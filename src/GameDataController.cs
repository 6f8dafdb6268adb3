/*
 * Coordinates one word-game session and holds its state. It subscribes to the HUD, board,
 * score-area and bonus controllers, keeps the typed word, timers, scores, level counters and
 * powerup state in a DB_WordWays_GameData object, and re-broadcasts changes through its own C#
 * events. A session runs InitializeCoreGameplayControllers once, then InitializeCoreGameData to
 * load the session's first round and start a per-frame timer coroutine, then StartGame, whose Get
 * Ready HUD transition ends in RunGetReadyHudCompleteLogic. Each word goes from submit or pass to
 * scoring and history, then to the HUD scoring and level-up presentations, then to a board respawn
 * or reshuffle, with HUD end events driving each step. In Tetris mode a countdown adds queued
 * boards, and the game ends when no preview slot is free; the end state writes the round score and
 * personal bests to the user record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameDataController : MonoBehaviour {
	// Control variables
	private const float GLOW_DISPLAY_RATE = 2.0f;
	
	/// <summary>
	/// Guards InitializeCoreGameplayControllers so the subscriptions to the other controllers are
	/// added only on the first call; later calls neither subscribe again nor raise
	/// eventInitializeCoreGameplayControllers.
	/// </summary>
	private bool initialized;
	/// <summary>
	/// Mirrors the last application pause state received through cbApplicationPause;
	/// InitializeCoreGameData clears it.
	/// </summary>
	public bool appPaused;
	/// <summary>
	/// Set true only when the Get Ready HUD transition completes in RunGetReadyHudCompleteLogic.
	/// IsGameplayLogicRunning, IsInWordCreationMode and IsInHintMode all require it, so before that
	/// point the coroutine timers and the guarded setters stay idle.
	/// </summary>
	public bool gameStarted;
	/// <summary>
	/// Cleared by pause, game over and game end, and set after Get Ready only when no tutorial is
	/// active; IsGameplayLogicRunning combines it with gameStarted.
	/// </summary>
	public bool gameplayLogicRunning;
	public bool gameplayBonusesEnabled;
	public bool freezeTimeRunning;
	public bool multiplierTimeRunning;
	/// <summary>
	/// Set by clicking a Hint powerup and cleared, with a powerup-end event, by
	/// ResetWordSubmissionLoopData; it is also recorded in the powerups_running history string.
	/// </summary>
	private bool inHintMode;
	
	private bool _inWordCreateMode;
	/// <summary>
	/// The setter raises eventWordCreateModeChanged on every assignment, even when the value does
	/// not change, so listeners can receive repeated false notifications as submit, pass and game
	/// end each clear it.
	/// </summary>
	public bool inWordCreateMode {
		get { return _inWordCreateMode; }
		set { 
			_inWordCreateMode = value;
			if (eventWordCreateModeChanged != null) eventWordCreateModeChanged(_inWordCreateMode);
		}
	}
	
	// Shared controller variables
	public GlobalReferences.PowerupType powerupButtonType;
	/// <summary>
	/// Uses left for the powerup held in powerupButtonType; ConsumePowerup never takes it below
	/// zero and cbPowerupClickedEvent ignores clicks while it is zero.
	/// </summary>
	public int powerupCount;
		
	/// <summary>
	/// While true, GlowBonusLines, called every Update, adds frame time to bonusLineGlowDeltaTime
	/// and pulses the board bonus lines and the submit button each time the total passes
	/// GLOW_DISPLAY_RATE seconds.
	/// </summary>
	private bool bonusLinesGlowing;
	/// <summary>
	/// Seconds accumulated toward the next glow pulse. Callers that start the glow set it to
	/// GLOW_DISPLAY_RATE, so the first pulse comes on the next Update rather than after a full
	/// interval.
	/// </summary>
	private float bonusLineGlowDeltaTime;
	
	/// <summary>
	/// Strongest active word-point bonus from the score area, or None. cbScoreAreaBonusActivated
	/// only replaces it with a larger enum value, and each word loop resets it to None.
	/// </summary>
	public GlobalReferences.BonusPickupType wordBonusType;
	
	// Last word submission data
	public string lastWord = string.Empty;
	/// <summary>
	/// Base score of the last word: the sum of letter values with letter bonuses applied, times the
	/// strongest word multiplier.
	/// </summary>
	public int lastWordScore;
	/// <summary>
	/// Zero unless the word used every board tile; then it is lastWordScore plus the perfect-word
	/// bonus.
	/// </summary>
	public int lastWordPerfectScore;
	/// <summary>
	/// Zero unless the multiplier powerup was running; then it is twice lastWordScore plus any
	/// perfect-word bonus.
	/// </summary>
	public int lastWordMultiplierScore;
	/// <summary>
	/// Number of score-area tiles that carried any bonus in the last word.
	/// </summary>
	public int lastWordNumBonuses;
	/// <summary>
	/// One comma-separated entry per tile, either the bonus type name or a single space for a tile
	/// without a bonus. With a DoubleLetter on the second of three tiles it reads "
	/// ,BonusPickupType_DoubleLetter, ".
	/// </summary>
	public string lastWordBonusString = string.Empty;
	/// <summary>
	/// Which path produced the last word. cbHudEventEnded reads it to choose a respawn or a shuffle
	/// after the presentation, and it is reset to WORD_NOT_SUBMITTED between words.
	/// </summary>
	public eWORD_SUBMISSION lastWordSubmissionType;
	
    // DB variables for saving and logging controller
	public DB_User dbUser;
	/// <summary>
	/// The session and its round come from GameSession_Controller in InitializeCoreGameData, the
	/// round being the session's first entry in game_rounds; boards are read from and added to that
	/// round.
	/// </summary>
	public DB_GameSession dbCurrentGameSession;
	public DB_GameRound dbCurrentGameRound;
	/// <summary>
	/// Board the player is solving now, assigned by ShowCurrentGameBoard; level checks in
	/// BoardCategory mode read its category.
	/// </summary>
	public DB_GameBoard dbCurrentGameBoard;
	/// <summary>
	/// Per-game working state read by nearly every method here: typed word, timers, scores, level
	/// counters and board indices. InitializeCoreGameData replaces it with a new reset instance, so
	/// that call must come before any method that dereferences it; only the coroutines and
	/// PauseGameSession check it for null.
	/// </summary>
	public DB_WordWays_GameData wwGameData;
	
	public enum BonusRewardMode {None, DuringPlay, PostSubmit}
	public BonusRewardMode bonusRewardMode = BonusRewardMode.DuringPlay;
	
	/// <summary>
	/// Chooses which coroutine InitializeCoreGameData starts. GameTimer counts down the round time;
	/// TetrisGameplay counts down the time until the next board is added.
	/// </summary>
	public enum GameTimeMode {GameTimer, TetrisGameplay}
	public GameTimeMode gameTimeMode = GameTimeMode.TetrisGameplay;
	
	// Events
	public event EventInitializeCoreGameplayControllers_EventHandler eventInitializeCoreGameplayControllers;
	public event EventInitializeGameSessionData_EventHandler eventInitializeGameSessionData;
	public event EventCleanupGameSession_EventHandler eventCleanupGameSession;
	
	public event EventQuitGameSession_EventHandler eventQuitGameSession;
	
	public event EventLetterEntered_EventHandler eventLetterEntered;
	public event EventLetterRemovedFromScoreArea_EventHandler eventLetterRemovedFromScoreArea;
	public event EventLetterDeleted_EventHandler eventLetterDeleted;
	public event EventLettersCleared_EventHandler eventLettersCleared;
	public event EventWordCreateModeChanged_EventHandler eventWordCreateModeChanged;
	
	public event EventSubmitCollapseHelpers_EventHandler eventSubmitCollapseHelpers;
	public virtual event EventBonusGameTime_EventHandler eventBonusGameTime;
	public event EventGameTimeChange_EventHandler eventGameTimeChange;
	public event EventGameSessionEnded_EventHandler eventGameSessionEnded;
	
	public event EventBonusPickupSpawned_EventHandler eventBonusPickupSpawned;
	public event EventWordBonusTypeChanged_EventHandler eventWordBonusTypeChanged;
			
	public event EventBonusTimeEarned_EventHandler eventBonusTimeEarned;
	
	public event EventTotalScoreChange_EventHandler eventTotalScoreChange;
	
	public double gameTime;
	/// <summary>
	/// Countdown to the next board, stored in wwGameData. Writes are ignored unless the game has
	/// started and word creation mode is on. When the value reaches zero or below,
	/// RunSpawnTimerGameBoardSpawnLogic either adds a board or starts game over when no preview
	/// slot is free; a newly created board resets the countdown to the level's interval through
	/// ProgressNextGameBoard.
	/// </summary>
	public float tetrisBoardTime {
		get {
			return wwGameData.next_game_board_time;
		}
		set { 
			if (IsInWordCreationMode()) {
				wwGameData.next_game_board_time = value;
				
				if (eventTetrisTimeChange != null) eventTetrisTimeChange(wwGameData.next_game_board_time);
				
				if (wwGameData.next_game_board_time <= 0) {		
					RunSpawnTimerGameBoardSpawnLogic();
				}
			}
		}
	}
	
	/// <summary>
	/// Remaining round time. The write is stored, and eventGameTimeChange raised, only while
	/// gameplay logic runs and word creation mode is on; otherwise the assignment is dropped. The
	/// setter itself takes no action at zero.
	/// </summary>
	public float currentTimeLeft {
		get {
			return wwGameData.current_round_time;
		}
		set { 
			if (IsGameplayLogicRunning() && IsInWordCreationMode()) {
				wwGameData.current_round_time = value;
				
				if (eventGameTimeChange != null) eventGameTimeChange(wwGameData.current_round_time);
			}
		}
	}
	
	/// <summary>
	/// Remaining freeze time. This setter has no state guard: any write of zero or less clamps it
	/// to 0, clears freezeTimeRunning and raises eventPowerupEnd for FreezeTime, so the end event
	/// fires on the frame the countdown crosses zero.
	/// </summary>
	public float frozenTimeLeft {
		get {
			return wwGameData.current_round_freeze_time;
		}
		set { 
			wwGameData.current_round_freeze_time = value;
			if (wwGameData.current_round_freeze_time <= 0) {
				wwGameData.current_round_freeze_time = 0;
				freezeTimeRunning = false;
				OnPowerupCompletedEvent(GlobalReferences.PowerupType.PowerupType_FreezeTime);
			}
		}
	}
	
	/// <summary>
	/// Follows the same pattern as frozenTimeLeft for the Star multiplier: a write at or below zero
	/// clamps to 0, stops multiplierTimeRunning and raises the Star powerup end event.
	/// </summary>
	public float multiplierTimeLeft {
		get {
			return wwGameData.current_round_multiplier_time;
		}
		set { 
			wwGameData.current_round_multiplier_time = value;
			if (wwGameData.current_round_multiplier_time <= 0) {
				wwGameData.current_round_multiplier_time = 0;
				multiplierTimeRunning = false;
				OnPowerupCompletedEvent(GlobalReferences.PowerupType.PowerupType_Star);
			}
		}
	}
	
	public enum eLevelUpSystem {Scoring, GameBoards, BoardCategory}
	/// <summary>
	/// Selects the rule set used by ConditionDidLevelUp, LevelUpGameplay and
	/// GetLevelPercentageProgress; as an enum field it starts at Scoring, the first member, unless
	/// assigned.
	/// </summary>
	private eLevelUpSystem levelUpSystem;
	private bool useScoringSystemToLevel;
	
	public enum eLevelUpProgression {PlayerGameBoardProgression, LevelGameBoardProgression}
	
	public event EventGameBoardReadyToSpawn_EventHandler eventGameBoardReadyToSpawn;
	public event EventGameBoardCreated_EventHandler eventGameBoardSpawned;
	
	public event EventGameBoardInitialized_EventHandler eventGameBoardInitialized;
	/// <summary>
	/// Outcome of a word turn. Every type except WORD_PASSED advances the current board in
	/// RunWordSubmissionAndScoringLogic. WORD_PASSED skips the scoring presentation and reshuffles
	/// the board.
	/// </summary>
	public enum eWORD_SUBMISSION {WORD_NOT_SUBMITTED, WORD_SUBMITTED, WORD_PASSED, WORD_EXPLODED}
	
	// Events used directly by powerup controller to get upgraded
	public event EventPowerupUpdated_EventHandler eventPowerupCollected;
	public event EventPowerupActivate_EventHandler eventPowerupActivated;
	public event EventPowerupEnd_EventHandler eventPowerupEnd;
	public event EventXPGained_EventHandler eventXPGained;
	public event EventXPPEnalized_EventHandler eventXPPEnalized;
		
	public event EventProgressedGameBoard_EventHandler eventProgressedGameBoard;
	public event EventGameLevelUp_EventHandler eventGameLevelUp;
		
	public event EventTetrisTimeChange_EventHandler eventTetrisTimeChange;
	
	// Event handler signatures
	public delegate void EventBonusGameTime_EventHandler(float time);
	public delegate void EventBonusPickupSpawned_EventHandler(BonusPickupData bonusPickupData);
	public delegate void EventBonusTimeEarned_EventHandler(float bonusTime);
	public delegate void EventCleanupGameSession_EventHandler();
	public delegate void EventGameBoardCreated_EventHandler(DB_GameBoard gameBoard);
	public delegate void EventGameBoardInitialized_EventHandler(int boardIndex, string scrambledWord, GlobalReferences.GameBoardType boardType, GlobalReferences.GameBoardCategory boardCategory);
	public delegate void EventGameBoardReadyToSpawn_EventHandler();
	public delegate void EventGameLevelUp_EventHandler(int newLevel);
	public delegate void EventGameSessionEnded_EventHandler();
	public delegate void EventGameTimeChange_EventHandler(float time);
	public delegate void EventInitializeCoreGameplayControllers_EventHandler();
	public delegate void EventInitializeGameSessionData_EventHandler();
	public delegate void EventLetterDeleted_EventHandler(string newWord);
	public delegate void EventLetterEntered_EventHandler(GameBoardSetupPiece setupPiece, string newWord);
	public delegate void EventLetterRemovedFromScoreArea_EventHandler(string newWord);
	public delegate void EventLettersCleared_EventHandler();
	public delegate void EventPowerupActivate_EventHandler(GlobalReferences.PowerupType type);
	public delegate void EventPowerupEnd_EventHandler(GlobalReferences.PowerupType type);
	public delegate void EventPowerupUpdated_EventHandler(GlobalReferences.PowerupType powerUpCollected);
	public delegate void EventProgressedGameBoard_EventHandler(int progression, int total);
	public delegate void EventQuitGameSession_EventHandler();
	public delegate void EventSubmitCollapseHelpers_EventHandler();
	public delegate void EventTetrisTimeChange_EventHandler(float tetrisBoardTime);
	public delegate void EventTotalScoreChange_EventHandler(int newScore);
	public delegate void EventWordBonusTypeChanged_EventHandler(GlobalReferences.BonusPickupType bonusPickupType);
	public delegate void EventWordCreateModeChanged_EventHandler(bool inWordCreateMode);
	public delegate void EventXPGained_EventHandler(float xp);
	public delegate void EventXPPEnalized_EventHandler(float xp);
				
	// Singleton gameinstance of controller
	private static GameDataController instance = null;
	/// <summary>
	/// Lazily resolves the singleton in three steps: the cached reference, then the first
	/// GameDataController found in the loaded scene, then a copy of the GameDataController prefab
	/// loaded from Resources.
	/// </summary>
	public static GameDataController Instance { 
		get {
			if (instance == null) { 
				instance = FindObjectOfType(typeof(GameDataController)) as GameDataController;
				if (instance == null){
					// The prefab must exist under a Resources folder and carry this component;
					// otherwise the Instantiate call throws or instance stays null.
					GameObject go = Instantiate(Resources.Load("GameDataController")) as GameObject;
					instance = go.GetComponent<GameDataController>();
				}
			}
			return instance; 
		} 
	}
	
	//**********************************Basic Game Flow Methods************************
	public virtual void InitializeCoreGameplayControllers(){
		if (!initialized) {
			initialized = true;
			
			// Subscriptions are made only here. The pause handler below is an anonymous lambda, so
			// it cannot be removed later with -=.
			UnityAppState_Controller.Instance.eventApplicationPause += cbApplicationPause;
			
			// Assign events to allow the data controller to track meaningful state changes in other controller
			GameHudController.Instance.eventDelClicked += cbLetterDeletedEvent;
			GameHudController.Instance.eventClearClicked += cbLettersClearedEvent;
			GameHudController.Instance.eventPassClicked += cbPassClickedEvent;
			GameHudController.Instance.eventPowerupClicked += cbPowerupClickedEvent;
			// The HUD pause button always pauses. Resuming goes through PauseGameSession(false),
			// for example from the application-resume callback.
			GameHudController.Instance.eventPauseGame += () => PauseGameSession(true);
			
			GameHudController.Instance.eventHudEventStarted += cbHudEventStarted;
			GameHudController.Instance.eventHudEventEnded += cbHudEventEnded;
			GameHudController.Instance.eventSubmitClicked += cbSubmitClicked;
			GameHudController.Instance.eventSubmitEnabled += cbSubmitButtonEnabled;
			
			GameBoardController.Instance.eventLetterClicked += cbLetterEnteredEvent;
			
			ScoreAreaController.Instance.eventScoreTileDropped += cbScoreTileDroppedEvent;
			
			ScoreAreaBonusController.Instance.eventBonusPickupSpawned += cbBonusPickupSpawned;
			ScoreAreaBonusController.Instance.eventBonusPickupDeleted += cbBonusPickupDeleted;
			ScoreAreaBonusController.Instance.eventScoreAreaBonusActivated += cbScoreAreaBonusActivated;
			ScoreAreaBonusController.Instance.eventScoreAreaBonusDeactivated += cbScoreAreaBonusDeactivated;
			
			GameBoardController.Instance.eventGameBoardSpawnComplete += cbGameBoardSpawnCompleteEvent;
			PreviewGameBoardController.Instance.eventGameBoardsMaxReachedAnimationComplete += cbGameBoardsMaxReachedAnimationCompleteEvent;
			
			// Raised after all subscriptions, so listeners can count on this controller already
			// tracking HUD and board events.
			if (eventInitializeCoreGameplayControllers != null) eventInitializeCoreGameplayControllers();
		}
	}
	
	/// <summary>
	/// Starts a fresh game state. It takes the user, the current session and that session's first
	/// round from their controllers, replaces wwGameData, clears the per-word data and starts one
	/// timer coroutine. gameStarted stays false until the Get Ready transition completes.
	/// </summary>
	public virtual void InitializeCoreGameData() {
		
		dbUser = UserAccount_Controller.Instance.controllerData.user;
		dbCurrentGameSession = GameSession_Controller.Instance.controllerData.current_session;
		// An empty game_rounds collection makes this index throw.
		dbCurrentGameRound = dbCurrentGameSession.game_rounds[0];
		
		wwGameData = new DB_WordWays_GameData();
		wwGameData.Reset();
		
		// Reset helper booleans
		gameStarted = false;
		appPaused = false;
		ResetWordSubmissionLoopData();

		// Fills the board countdown only when Reset left it at zero or below, using the interval
		// for the current level; the simulation animation speed is keyed to the same level.
		if (wwGameData.next_game_board_time <= 0) {
			wwGameData.next_game_board_time = EVTELIO.GameLevelData.Controller.Instance.GetTetrisBoardInterval(wwGameData.current_game_level);
		}
		EVTELIO.GameLevelData.Controller.Instance.SetGameSimAnimSpeed(wwGameData.current_game_level);

		// Initialize round for game play
		if (gameTimeMode == GameTimeMode.GameTimer) {
			// Coroutines are stopped and started by name because StopCoroutine with a string only
			// stops coroutines started with the same string. Restarting this way keeps a repeat
			// call from leaving two timers running; both loops are endless, so only stopping them
			// or disabling the object ends them.
			StopCoroutine("coGameTimeRoutine");
			StartCoroutine("coGameTimeRoutine");
		} else if (gameTimeMode == GameTimeMode.TetrisGameplay) {
			StopCoroutine("coTetrisBoardTimer");
			StartCoroutine("coTetrisBoardTimer");
		}
		
		if (eventInitializeGameSessionData != null) eventInitializeGameSessionData();
	}
	
	public virtual void CleanupCoreGameController(){
		if (eventCleanupGameSession != null) eventCleanupGameSession();
	}
	
	public virtual void PauseGameSession(bool pause) {
		// Pausing has no effect before data exists or before the game has started. A pause stops
		// play and input; play goes on again through Get Ready, as at the start of the game, which
		// shows the current board anew, so the letters written on it go back first.
		if (wwGameData != null && gameStarted) {
			gameplayLogicRunning = false;
			GameInput_Controller.Instance.EnableInput(GlobalReferences.InputControllerType.Input_All, false, false);
			if (!pause) {
				if (inWordCreateMode) cbLettersClearedEvent();
				StartGame();
			}
		}
	}
	
	private void cbApplicationPause(bool pause) {
		// The assignment stores the flag and passes the same value on: an application pause
		// pauses, and an application resume resumes through Get Ready.
		PauseGameSession(appPaused = pause);
	}
	
	public virtual void QuitGameSession(){
		GameSession_Controller.Instance.SubmitYourGameSession(dbCurrentGameSession);
	
		if (eventQuitGameSession != null) eventQuitGameSession();
	}
		
	/// <summary>
	/// Timer loop for GameTimer mode, one pass per frame. Nothing counts down unless wwGameData
	/// exists, gameplay logic is running and word creation mode is on, so Get Ready, scoring
	/// presentations and pauses hold every timer.
	/// </summary>
	private IEnumerator coGameTimeRoutine(){
		while(true) {
			if (wwGameData != null && IsGameplayLogicRunning() && IsInWordCreationMode()) {
				if (multiplierTimeRunning) multiplierTimeLeft -= Time.deltaTime;
					
				// A running freeze diverts the frame's time from the round timer to the freeze
				// timer, while the multiplier timer above runs regardless. With 3 s of freeze
				// left, the round time holds for those 3 s while frozenTimeLeft falls to 0 and
				// ends the freeze.
				if (!freezeTimeRunning) {
					currentTimeLeft -= Time.deltaTime;
				} else if (freezeTimeRunning) {
					frozenTimeLeft -= Time.deltaTime;
				}
				// Time on the board counts on every active frame, frozen or not, and
				// ResetWordSubmissionLoopData resets it for each word.
				wwGameData.time_spent_on_board += Time.deltaTime;
			}
			// Yielding a value with no special meaning, such as 1, resumes the coroutine on the
			// next frame.
			yield return 1;
		}
	}
	
	/// <summary>
	/// Runs the same loop as coGameTimeRoutine, but unfrozen frames drain tetrisBoardTime, whose
	/// setter adds the next board when the countdown runs out.
	/// </summary>
	private IEnumerator coTetrisBoardTimer() {
		while(true) {
			if (wwGameData != null && IsGameplayLogicRunning() && IsInWordCreationMode()) {
				if (multiplierTimeRunning) multiplierTimeLeft -= Time.deltaTime;
					
				if (!freezeTimeRunning) {
					tetrisBoardTime -= Time.deltaTime;
				} else if (freezeTimeRunning) {
					frozenTimeLeft -= Time.deltaTime;
				}
				wwGameData.time_spent_on_board += Time.deltaTime;
			}
			yield return 1;
		}
	}
	
	/// <summary>
	/// Runs the glow pulse timer every frame regardless of game state; GlowBonusLines does nothing
	/// while bonusLinesGlowing is false.
	/// </summary>
	protected virtual void Update(){
		GlowBonusLines();
	}
	
	/// <summary>
	/// Only starts the HUD Get Ready sequence. Game state changes when that HUD event ends and
	/// cbHudEventEnded calls RunGetReadyHudCompleteLogic.
	/// </summary>
	public virtual void StartGame() {
		GameHudController.Instance.StartGetReady();
	}
	
	protected virtual void OnGameRoundTimeEndEvent() {
		SetStateGameEnd();
	}
	
	/// <summary>
	/// Ends the round. It stops all gameplay flags, writes the round score and completion to the
	/// round record, clears powerups and enables the input collision plane, then notifies listeners
	/// before personal bests are saved.
	/// </summary>
	protected virtual void SetStateGameEnd() {
		gameStarted = false;
		gameplayLogicRunning = false;
		inWordCreateMode = false;
		
		dbCurrentGameRound.player1_round_score = wwGameData.current_round_score;
		dbCurrentGameRound.round_completed = true;
		
		ResetPowerups();
		
		GameInput_Controller.Instance.EnableCollisionPlane(true);
		
		if (eventGameSessionEnded != null) eventGameSessionEnded();
		
		// Saving comes last, so listeners of eventGameSessionEnded run before the user data is
		// written.
		SaveLastGameSessionData();
	}
	
	/// <summary>
	/// Raises each of the three personal bests only when this round beat it strictly, then saves
	/// the user record even when nothing changed. With best_score 120, a round score of 150 stores
	/// 150 and a round score of 120 leaves it.
	/// </summary>
	public virtual void SaveLastGameSessionData() {
		// If there is an improvement over any built in stat records
        if (UserAccount_Controller.Instance.controllerData.user.best_score < wwGameData.current_round_score) {
			UserAccount_Controller.Instance.controllerData.user.best_score = wwGameData.current_round_score;
		}
        if (UserAccount_Controller.Instance.controllerData.user.best_tiles_consumed < wwGameData.current_round_letters_used) {
			UserAccount_Controller.Instance.controllerData.user.best_tiles_consumed = wwGameData.current_round_letters_used;
		}
        if (UserAccount_Controller.Instance.controllerData.user.best_bonuses_consumed < wwGameData.current_round_bonuses) {
			UserAccount_Controller.Instance.controllerData.user.best_bonuses_consumed = wwGameData.current_round_bonuses;
		}
		UserAccount_Controller.Instance.SaveUserData();
	}
	
	protected virtual void OnBonusGameTime(float time) {
		if (eventBonusGameTime != null) eventBonusGameTime(time);
	}
	
	protected virtual void OnGameTimeChange(float time) {
		if (eventGameTimeChange != null) eventGameTimeChange(time);
	}
	
	/// <summary>
	/// Runs when the Get Ready HUD transition ends, both at game start and after a pause resume. It
	/// marks the game started, enables play and input unless a tutorial is active, optionally fills
	/// debug boards, and re-announces any powerup whose time remains. It then spawns the start
	/// boards, or, while gameplay logic is off, only announces that boards are ready to spawn.
	/// </summary>
	public virtual void RunGetReadyHudCompleteLogic(){
		Util.Instance.DebugLog (">>GAME DATA CONTROLLER<< OnGetReadyHudCompletedEvent", 4);
		
		gameStarted = true;
		dbCurrentGameSession.session_started = true;
		
		// Set game play logic to true. If user is in tutorial do not start the game yet, wait until the tutorial has completed
		if (!Tutorial_Controller.Instance.IsTutorialActive()) {
			gameplayLogicRunning = true;
			GameInput_Controller.Instance.EnableInput(GlobalReferences.InputControllerType.Input_All, true, false);
		}
		
		// If the user is not playing the tutorial and debug switches are used to preprogram a preselected number of words
		if (!Tutorial_Controller.Instance.IsTutorialActive()) {
			if (SaveData_Local_Controller.Instance.switch_debug_preloaded_dictionary) {
				// With this debug switch on, the calls fill board slots 0 to 37 with fixed types
				// and words. CreateGameBoard reuses any board already stored at an index, so only
				// indices with no board yet take these words, and each new one also advances the
				// spawn index.
				CreateGameBoard(0, GlobalReferences.GameBoardType.Type_5C, "WORDS", "WSODR");
				CreateGameBoard(1, GlobalReferences.GameBoardType.Type_6Pyramid, "PUZZLE", "EPLZUZ");
				CreateGameBoard(2, GlobalReferences.GameBoardType.Type_7H, "AWESOME", "EWESMAO");
				CreateGameBoard(3, GlobalReferences.GameBoardType.Type_6Vertical, "GROOVY", "GOORVY");
				CreateGameBoard(4, GlobalReferences.GameBoardType.Type_9Pyramid, "FANTASTIC", "FANTASTIC");
				CreateGameBoard(5, GlobalReferences.GameBoardType.Type_8Diamond, "TREASURE", "RSEUTREA");
				CreateGameBoard(6, GlobalReferences.GameBoardType.Type_5C, "WORDS", "WSODR");
				CreateGameBoard(7, GlobalReferences.GameBoardType.Type_6Pyramid, "PUZZLE", "EPLZUZ");
				CreateGameBoard(8, GlobalReferences.GameBoardType.Type_9Pyramid, "FANTASTIC", "FANTASTIC");
				CreateGameBoard(9,GlobalReferences.GameBoardType.Type_7H, "AWESOME", "EWESMAO");
				CreateGameBoard(10, GlobalReferences.GameBoardType.Type_8Diamond, "TREASURE", "RSEUTREA");
				CreateGameBoard(11, GlobalReferences.GameBoardType.Type_7Cross, "STELLAR", "STELLAR");
				CreateGameBoard(12, GlobalReferences.GameBoardType.Type_6Vertical, "GROOVY", "GOORVY");
				CreateGameBoard(13, GlobalReferences.GameBoardType.Type_8Diamond, "TUTORIAL", "URTITALO");
				CreateGameBoard(14, GlobalReferences.GameBoardType.Type_9Pyramid, "FANTASTIC", "FANTASTIC");
				CreateGameBoard(15, GlobalReferences.GameBoardType.Type_7Cross, "STELLAR", "STELLAR");
				CreateGameBoard(16, GlobalReferences.GameBoardType.Type_5C, "WORDS", "WSODR");
				CreateGameBoard(17, GlobalReferences.GameBoardType.Type_8Diamond, "TREASURE", "RSEUTREA");
				CreateGameBoard(18, GlobalReferences.GameBoardType.Type_6Vertical, "GROOVY", "GOORVY");
				CreateGameBoard(19, GlobalReferences.GameBoardType.Type_8Diamond, "TUTORIAL", "URTITALO");
				CreateGameBoard(20, GlobalReferences.GameBoardType.Type_9Pyramid, "FANTASTIC", "FANTASTIC");
				CreateGameBoard(21, GlobalReferences.GameBoardType.Type_5C, "WORDS", "WSODR");
				CreateGameBoard(22, GlobalReferences.GameBoardType.Type_7Cross, "STELLAR", "STELLAR");
				CreateGameBoard(23, GlobalReferences.GameBoardType.Type_7H, "AWESOME", "EWESMAO");
				CreateGameBoard(24, GlobalReferences.GameBoardType.Type_7Cross, "STELLAR", "STELLAR");
				CreateGameBoard(25, GlobalReferences.GameBoardType.Type_8Diamond, "TUTORIAL", "URTITALO");
				CreateGameBoard(26, GlobalReferences.GameBoardType.Type_6Pyramid, "PUZZLE", "EPLZUZ");
				CreateGameBoard(27, GlobalReferences.GameBoardType.Type_5C, "WORDS", "WSODR");
				CreateGameBoard(28, GlobalReferences.GameBoardType.Type_9Pyramid, "FANTASTIC", "FANTASTIC");
				CreateGameBoard(29, GlobalReferences.GameBoardType.Type_7H, "AWESOME", "EWESMAO");
				CreateGameBoard(30, GlobalReferences.GameBoardType.Type_6Vertical, "GROOVY", "GOORVY");
				CreateGameBoard(31, GlobalReferences.GameBoardType.Type_7Cross, "STELLAR", "STELLAR");
				CreateGameBoard(32, GlobalReferences.GameBoardType.Type_8Diamond, "TREASURE", "RSEUTREA");
				CreateGameBoard(33, GlobalReferences.GameBoardType.Type_6Vertical, "GROOVY", "GOORVY");
				CreateGameBoard(34, GlobalReferences.GameBoardType.Type_9Pyramid, "FANTASTIC", "FANTASTIC");
				CreateGameBoard(35, GlobalReferences.GameBoardType.Type_6Pyramid, "PUZZLE", "EPLZUZ");
				CreateGameBoard(36, GlobalReferences.GameBoardType.Type_7H, "AWESOME", "EWESMAO");
				CreateGameBoard(37, GlobalReferences.GameBoardType.Type_6Pyramid, "PUZZLE", "EPLZUZ");
			} else if (SaveData_Local_Controller.Instance.switch_debug_specific_word) {
				// Each iteration makes the board at its own index, so the first 35 boards all hold
				// the specific word.
				for (int x = 0; x < 35; x++) {
					CreateGameBoard(x, GlobalReferences.GameBoardType.Type_5C, "WORDS", "WSODR");
				}
			}
		}
		
		Util.Instance.DebugLog (">>GAME DATA CONTROLLER<< Game Play Logic Running? " + gameplayLogicRunning, 4);
				
		// Trigger any powerups that were running to start again
		if (wwGameData.current_round_freeze_time > 0) {
			if (eventPowerupActivated != null) eventPowerupActivated(powerupButtonType);
		}
		if (wwGameData.current_round_multiplier_time > 0) {
			if (eventPowerupActivated != null) eventPowerupActivated(GlobalReferences.PowerupType.PowerupType_Star);
		}
		
		// During a tutorial gameplayLogicRunning stays false, so no boards are spawned here and
		// only eventGameBoardReadyToSpawn is raised.
		if (IsGameplayLogicRunning()) {
			RunGameStartGameBoardSpawnLogic();
		} else {
			if (eventGameBoardReadyToSpawn != null) eventGameBoardReadyToSpawn();
		}
	}
	
	/// <summary>
	/// Starts game over when a board is due but no preview slot is free. Play, word creation and
	/// input stop, HUD effects end, and the preview controller plays its max-boards sequence, whose
	/// completion reaches SetStateGameEnd through cbGameBoardsMaxReachedAnimationCompleteEvent.
	/// </summary>
	private void StartGameOverLogic() {
		gameplayLogicRunning = false;
		inWordCreateMode = false;
		// Written directly to wwGameData, because the currentTimeLeft setter ignores writes once
		// gameplay logic is off.
		wwGameData.current_round_time = -1f; // Stop the Tetris plane timer
		GameHudController.Instance.StopAllEffects();
		GameInput_Controller.Instance.EnableInput(GlobalReferences.InputControllerType.Input_All, false, false);
		GameInput_Controller.Instance.EnableCollisionPlane(true);
		PreviewGameBoardController.Instance.RunMaxGameBoardsGameOverLogic();
	}
	
	protected virtual void cbGameBoardsMaxReachedAnimationCompleteEvent() {
		SetStateGameEnd();
	}

	/// <summary>
	/// Clears the pause, started and running flags, so every state check in this class then reports
	/// idle.
	/// </summary>
	protected virtual void cbQuitGameSessionEvent() {
		appPaused = false;
		gameStarted = false;
		gameplayLogicRunning = false;
	}
	
	// Events from other components to track the game state
	// *************************************Hud Events********************************
	public virtual void cbHudEventStarted(HudEvent hudEvent) {
		
		// Durations come from the server settings data. The running flag is set after the value,
		// so the coroutine starts draining it on the next active frame.
		if (hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_FreezePowerup) {			
			frozenTimeLeft = SaveData_Local_Controller.Instance.ceServerSettingsData.freeze_time;
			freezeTimeRunning = true;
		} else if (hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_MultiplierPowerup) {
			multiplierTimeLeft = SaveData_Local_Controller.Instance.ceServerSettingsData.multiplier_time;
			multiplierTimeRunning = true;
		}
	}
	
	/// <summary>
	/// Drives the word loop from HUD transitions. Get Ready starts play, and the end of a scoring
	/// transition updates the score bar and, unless the word levelled the player up, respawns or
	/// shuffles the board. A level-up goes on through the LevelUpBar and LevelUpTransition events
	/// before that same respawn, and the bomb powerup ends in a respawn check.
	/// </summary>
	public virtual void cbHudEventEnded(HudEvent hudEvent) {
		if (hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_GetReadyTransition) {
			RunGetReadyHudCompleteLogic();
		} else if (hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_NormalScoringTransition ||
				   hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_PerfectScoringTransition) {
			
			// Shows the strongest of the three last-word scores that applies. Base 8, perfect 13
			// and multiplier 0 show 13; with a multiplier score of 26 it shows 26.
			int displayScore = (lastWordMultiplierScore > 0) ? lastWordMultiplierScore : (lastWordPerfectScore > 0) ? lastWordPerfectScore : lastWordScore;
			// Taken before CheckLevelUp, so on a level-up the bar shows the fill of the level just
			// finished, capped at 1, rather than the progress of the new one.
			float levelProgressionPct = GetLevelPercentageProgress();
			
			CheckLevelUp();
			
			GameHudController.Instance.UpdateHudScoreAndLevelUpBar(displayScore, levelProgressionPct);
			
			// LevelUpGameplay sets leveled_up_dirty. While it is set, the respawn waits until the
			// level-up presentation's LevelUpTransition ends.
			if (!wwGameData.leveled_up_dirty) {
				RunWordSubmissionLoopCompleteSpawnGameBoardLogic(lastWordSubmissionType);
			}
		} else if (hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_LevelUpBar) {
			if (wwGameData.leveled_up_dirty) {
				GameHudController.Instance.StartLevelUpPresentation(wwGameData.current_game_level);
			}
		} else if (hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_LevelUpTransition) {
			RunWordSubmissionLoopCompleteSpawnGameBoardLogic(lastWordSubmissionType);
		} else if (hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_BombPowerup) {
			RunExplodeBombsCompleteLogic();
		}
	}
	
	/// <summary>
	/// Appends the tapped tile's text to the typed word and passes both the tile and the new word
	/// to listeners.
	/// </summary>
	public virtual void cbLetterEnteredEvent(GameBoardSetupPiece setupPiece) {
		wwGameData.current_written_word += setupPiece.letterTile.characterString;
			
		if (eventLetterEntered != null) eventLetterEntered(setupPiece, wwGameData.current_written_word);
	}
	
	public virtual void cbLetterDeletedEvent() {
        // Removes only the last character. On an empty word nothing changes, but
        // eventLetterDeleted is still raised with the empty string.
        if (wwGameData.current_written_word.Length > 0) wwGameData.current_written_word = wwGameData.current_written_word.Remove(wwGameData.current_written_word.Length - 1);
			
		if (eventLetterDeleted != null) eventLetterDeleted(wwGameData.current_written_word);
	}
	
	public virtual void cbLettersClearedEvent() {
		// Clearing an empty word changes nothing, but listeners are still told.
		if (wwGameData.current_written_word.Length > 0) wwGameData.current_written_word = string.Empty;
		
		if (eventLettersCleared != null) eventLettersCleared();
	}
	
	public virtual void cbScoreTileDroppedEvent(int index) {
		// String.Remove(index) drops everything from that position to the end, so dropping a tile
		// also drops every letter typed after it: "WORD" with index 1 becomes "W". An index
		// outside the word leaves it unchanged, though the event still fires.
		if (index >= 0 && index < wwGameData.current_written_word.Length) wwGameData.current_written_word = wwGameData.current_written_word.Remove(index);	
		
		if (eventLetterRemovedFromScoreArea != null) eventLetterRemovedFromScoreArea(wwGameData.current_written_word);
	}
	
	protected virtual void cbSubmitClicked() {
		RunWordSubmissionAndScoringLogic(eWORD_SUBMISSION.WORD_SUBMITTED);
	}
	
	/// <summary>
	/// Clears the typed word before scoring, so RegisterWordSubmissionToGameHistory records an
	/// empty word and no letters used for a pass.
	/// </summary>
	protected virtual void cbPassClickedEvent() {
		inWordCreateMode = false;
		bonusLinesGlowing = false;
		
		wwGameData.current_written_word = string.Empty;
		// Drop all letters previously in the word tray field because they should all be shuffled back into the game board
		int lastWordLength = wwGameData.original_word.Length;
		ScoreAreaController.Instance.DropScoreTilesFromScoreArea(lastWordLength);

		RunWordSubmissionAndScoringLogic(eWORD_SUBMISSION.WORD_PASSED);		
	}
	
	/// <summary>
	/// Shared scoring path for every submission type, and the order of steps matters. Last-word
	/// data is cleared and refilled first, and the score is computed from the score-area tiles
	/// before history is written or bonuses are consumed. The board index then advances before the
	/// presentation starts.
	/// </summary>
	protected virtual void RunWordSubmissionAndScoringLogic(eWORD_SUBMISSION submissionType) {
		inWordCreateMode = false;
		bonusLinesGlowing = false;
		
		ResetLastWordData();
		
		lastWordSubmissionType = submissionType;
		lastWord = wwGameData.current_written_word;
				
		// Collapse the letter tiles
		if (eventSubmitCollapseHelpers != null) eventSubmitCollapseHelpers();
		
		// Calculate the score before new tiles are generated, or points are added to the user's score
		CalculateWordScore();
		
		// Update the Games data with the results
		RegisterWordSubmissionToGameHistory();
		
		// A pass keeps current_game_board_index, so the same board slot is reshuffled; any other
		// type moves on and counts a cleared board toward level progress.
		if (submissionType != eWORD_SUBMISSION.WORD_PASSED) ProgressCurrentGameBoard();
		
		ScoreAreaBonusController.Instance.RunBonusConsumedByWordSubmittedLogic(submissionType);

		GameBoardController.Instance.StartWordSubmissionPresentation(submissionType);
		
		// Non-pass words wait for the HUD scoring transition, whose end in cbHudEventEnded
		// continues the loop; a pass continues at once.
		if (submissionType != eWORD_SUBMISSION.WORD_PASSED) {
			GameHudController.Instance.StartWordScoringPresentation(lastWord, lastWordScore, lastWordPerfectScore, lastWordMultiplierScore);
		} else {
			SkipPresentationUserPassedWord();
		}
	}
	
	// If player selects a pass or letter explode bomb Skip the word scoring GUI phase
	private void SkipPresentationUserPassedWord() {
		// No level check runs for a pass, so the flag is cleared before deciding whether to
		// reshuffle now or only announce readiness.
		wwGameData.leveled_up_dirty = false;
		
		if (IsGameplayLogicRunning()) {
			ShuffleGameBoard();
		} else {
			if (eventGameBoardReadyToSpawn != null) eventGameBoardReadyToSpawn();
		}
	}
	
	/// <summary>
	/// Called once for each newly created board by CreateGameBoard. It counts the board toward the
	/// next batch level, moves the spawn index, and restarts the spawn countdown at the current
	/// level's interval.
	/// </summary>
	protected virtual void ProgressNextGameBoard() {
		wwGameData.game_boards_created_progress++;
		wwGameData.next_game_board_index++;
		wwGameData.next_game_board_time = EVTELIO.GameLevelData.Controller.Instance.GetTetrisBoardInterval(wwGameData.current_game_level);
	}
	
	/// <summary>
	/// Moves play to the next stored board and counts one cleared board toward the player's
	/// GameBoards level.
	/// </summary>
	protected virtual void ProgressCurrentGameBoard() {
		wwGameData.current_game_board_index++;
		wwGameData.current_game_cleared_boards++;
	}
	
	/// <summary>
	/// Checks only the player's progression here; CreateGameBoard checks board-batch progression.
	/// </summary>
	protected virtual void CheckLevelUp(){
		if (ConditionDidLevelUp(eLevelUpProgression.PlayerGameBoardProgression)) {
			LevelUpGameplay(eLevelUpProgression.PlayerGameBoardProgression);
		}
	}
	
	/// <summary>
	/// Returns whether the requested progression has met its threshold while the relevant level is
	/// below the maximum. GameBoards compares a count of cleared or created boards with
	/// GetNumBoardsToLevel, Scoring compares score progress with GetScoreNeededToLevel, and
	/// BoardCategory levels the player on a LevelUp board and levels board batches by count. In
	/// GameBoards mode, level 2 needing 5 boards with 6 cleared and a maximum of 10 gives true.
	/// </summary>
	protected virtual bool ConditionDidLevelUp(eLevelUpProgression levelUpProgression) {
		// Filter Level System to ensure it has the conditional data needed
		if (levelUpSystem == eLevelUpSystem.GameBoards) {
			if (levelUpProgression == eLevelUpProgression.PlayerGameBoardProgression) {
				int numReqBoardsPlayerNeedsToLevelUp = EVTELIO.GameLevelData.Controller.Instance.GetNumBoardsToLevel(wwGameData.current_game_level);
				if (wwGameData.current_game_cleared_boards >= numReqBoardsPlayerNeedsToLevelUp && 
					wwGameData.current_game_level < EVTELIO.GameLevelData.Controller.Instance.GetMaximumLevel()) {
					return true;
				}	
			} else if (levelUpProgression == eLevelUpProgression.LevelGameBoardProgression) {
				int numReqLevelProgressionToCreateBoardBatch = EVTELIO.GameLevelData.Controller.Instance.GetNumBoardsToLevel(wwGameData.next_game_board_level);
				if (wwGameData.game_boards_created_progress >= numReqLevelProgressionToCreateBoardBatch &&
					wwGameData.next_game_board_level < EVTELIO.GameLevelData.Controller.Instance.GetMaximumLevel()) {
					return true;
				}
			}
			// If the conditions to level up are based on points scored by the user
		} else if (levelUpSystem == eLevelUpSystem.Scoring) {
			// Scoring mode reads only the player level and score, so it also answers true for a
			// LevelGameBoardProgression query.
			int numReqPointsPlayerNeedsToLevelUp = EVTELIO.GameLevelData.Controller.Instance.GetScoreNeededToLevel(wwGameData.current_game_level);
			if (wwGameData.current_game_score_progression >= numReqPointsPlayerNeedsToLevelUp &&
				wwGameData.current_game_level < EVTELIO.GameLevelData.Controller.Instance.GetMaximumLevel()) {
				return true;
			}
		// If the conditions to level up are based on the category of gameboards being played
		} else if (levelUpSystem == eLevelUpSystem.BoardCategory) {
			if (levelUpProgression == eLevelUpProgression.PlayerGameBoardProgression) {
				// Reads dbCurrentGameBoard, so the result only has meaning after
				// ShowCurrentGameBoard has assigned a board.
				if (dbCurrentGameBoard.board_category == (int)GlobalReferences.GameBoardCategory.GameBoardCategory_LevelUp &&
					wwGameData.current_game_level < EVTELIO.GameLevelData.Controller.Instance.GetMaximumLevel()) {
					return true;
				}
			} else if (levelUpProgression == eLevelUpProgression.LevelGameBoardProgression) {
				int numReqLevelProgressionToCreateBoardBatch = EVTELIO.GameLevelData.Controller.Instance.GetNumBoardsToLevel(wwGameData.next_game_board_level);
				if (wwGameData.game_boards_created_progress >= numReqLevelProgressionToCreateBoardBatch &&
					wwGameData.next_game_board_level < EVTELIO.GameLevelData.Controller.Instance.GetMaximumLevel()) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Applies one level step for the given progression. GameBoards carries the excess count into
	/// the next level, while BoardCategory raises the player level by one without any count. A
	/// player-level change sets leveled_up_dirty, which holds back the next board until the
	/// level-up presentation ends.
	/// </summary>
	protected virtual void LevelUpGameplay(eLevelUpProgression levelUpComponent) {
		// Rebalance or level up player progression metrics
		if (levelUpSystem == eLevelUpSystem.GameBoards) {
			if (levelUpComponent == eLevelUpProgression.PlayerGameBoardProgression) {
				// Assign leftover game boards to roll over to the next level
				int numReqBoardsPlayerNeedsToLevelUp = EVTELIO.GameLevelData.Controller.Instance.GetNumBoardsToLevel(wwGameData.current_game_level);
				// With 6 boards cleared against 5 required, 1 carries toward the next level. Only
				// one level is taken per call, even when the excess would cover another.
				int remainingClearedBoardsForNextLevel = wwGameData.current_game_cleared_boards - numReqBoardsPlayerNeedsToLevelUp;
				
				wwGameData.current_game_level++;
				wwGameData.current_game_cleared_boards = remainingClearedBoardsForNextLevel;
				wwGameData.leveled_up_dirty = true;
			} else if (levelUpComponent == eLevelUpProgression.LevelGameBoardProgression) {
				int numReqLevelProgressionToCreateBoardBatch = EVTELIO.GameLevelData.Controller.Instance.GetNumBoardsToLevel(wwGameData.next_game_board_level);
				int remainingBoardsCreatedForNextLevel = wwGameData.game_boards_created_progress - numReqLevelProgressionToCreateBoardBatch;
				
				wwGameData.next_game_board_level++;
				wwGameData.game_boards_created_progress = remainingBoardsCreatedForNextLevel;
			}
		// Otherwise, level up the game with the assumption that the user's score has reported as they've scored new words that are presenting the level up					
		} else if (levelUpSystem == eLevelUpSystem.Scoring) {
			int numReqPointsPlayerNeedsToLevelUp = EVTELIO.GameLevelData.Controller.Instance.GetScoreNeededToLevel(wwGameData.current_game_level);

			wwGameData.current_game_level++;
			// Under scoring mode, the score progress resets to 0 and any points beyond the
			// threshold are dropped. The level for new boards also rises together with the player
			// level, and its count of boards made starts again.
			wwGameData.leveled_up_dirty = true;
			wwGameData.next_game_board_level++;
			wwGameData.current_game_score_progression = 0;
			wwGameData.game_boards_created_progress = 0;
		} else if (levelUpSystem == eLevelUpSystem.BoardCategory) {
			if (levelUpComponent == eLevelUpProgression.PlayerGameBoardProgression) {
				wwGameData.current_game_level++;
				wwGameData.leveled_up_dirty = true;
			} else if (levelUpComponent == eLevelUpProgression.LevelGameBoardProgression) {
				int numReqLevelProgressionToCreateBoardBatch = EVTELIO.GameLevelData.Controller.Instance.GetNumBoardsToLevel(wwGameData.next_game_board_level);
				int remainingBoardsCreatedForNextLevel = wwGameData.game_boards_created_progress - numReqLevelProgressionToCreateBoardBatch;
				
				wwGameData.next_game_board_level++;
				wwGameData.game_boards_created_progress = remainingBoardsCreatedForNextLevel;
			}
		}
		
        // Analytics is sent whenever the dirty flag is set after the step, with whole seconds
        // spent on the board and the free preview slots.
        if(wwGameData.leveled_up_dirty) Analytics_Controller.Instance.OnEventGameLevelUp(wwGameData.current_game_level, Mathf.FloorToInt(wwGameData.time_spent_on_board), PreviewGameBoardController.Instance.GetNumAvailableBoardSlots());
	}

	/// <summary>
	/// Fraction of the current level reached, from 0 to 1, for the HUD bar. 3 of 5 boards gives
	/// 0.6, and 7 of 5 is capped at 1. BoardCategory mode is all or nothing: 1 on a LevelUp board,
	/// 0 otherwise.
	/// </summary>
	public float GetLevelPercentageProgress() {
		if (levelUpSystem == eLevelUpSystem.GameBoards) {
			int numReqBoardsPlayerNeedsToLevelUp = EVTELIO.GameLevelData.Controller.Instance.GetNumBoardsToLevel(wwGameData.current_game_level);
			float userGameBoardsClearedPct = ((float)wwGameData.current_game_cleared_boards) / ((float)numReqBoardsPlayerNeedsToLevelUp);
			return Mathf.Min(1.0f, userGameBoardsClearedPct);
		} else if (levelUpSystem == eLevelUpSystem.Scoring) {			
			int numReqPointsPlayerNeedsToLevelUp = EVTELIO.GameLevelData.Controller.Instance.GetScoreNeededToLevel(wwGameData.current_game_level);	
			float pointPlayerProgressPct = ((float)wwGameData.current_game_score_progression) / ((float)numReqPointsPlayerNeedsToLevelUp);
			return Mathf.Min(1.0f, pointPlayerProgressPct);
		} else if (levelUpSystem == eLevelUpSystem.BoardCategory) {
			if (dbCurrentGameBoard.board_category == (int)GlobalReferences.GameBoardCategory.GameBoardCategory_LevelUp) return 1.0f;
			
			return 0.0f;
		}
		return 0.0f;
	}
	
	

	/// <summary>
	/// Writes the finished word into round totals and the board record. The added score follows the
	/// same priority as the HUD display: the multiplier score while the Star timer runs, else the
	/// perfect score, else the base score. It goes into both the round score and the level score
	/// progress.
	/// </summary>
	private void RegisterWordSubmissionToGameHistory() {
		// Log all stats for total game
		bool isPerfectScore = IsCurrentWrittenWordPerfectSubmission();
		bool isStarPowerupActivated = multiplierTimeRunning;
		bool isFreezePowerupActivate = freezeTimeRunning;
		bool isHintPowerupActivated = inHintMode;
		
		if (isStarPowerupActivated) {
			wwGameData.points_scored_on_board = lastWordMultiplierScore;
			wwGameData.current_round_score += lastWordMultiplierScore;
			wwGameData.current_game_score_progression += lastWordMultiplierScore;
		} else if (isPerfectScore) {
			wwGameData.points_scored_on_board = lastWordPerfectScore;
			wwGameData.current_round_score += lastWordPerfectScore;
			wwGameData.current_game_score_progression += lastWordPerfectScore;
		}else {
			wwGameData.points_scored_on_board = lastWordScore;
			wwGameData.current_round_score += lastWordScore;
			wwGameData.current_game_score_progression += lastWordScore;
		}
		wwGameData.current_round_letters_used += wwGameData.current_written_word.Length;
		wwGameData.current_round_bonuses += lastWordNumBonuses;
		wwGameData.num_bonuses_scored = lastWordNumBonuses;
		wwGameData.bonus_types_scored = lastWordBonusString;
		
		string activePowerupStr = string.Empty;
		// Builds a comma list of active modifiers, such as "Perfect_Score,PowerupType_Star" for a
		// perfect word under the multiplier. The trailing comma is then cut, and with no modifier
		// active the string stays empty.
		if (isPerfectScore) {
			activePowerupStr += ("Perfect_Score" + ",");
		}
		if (isStarPowerupActivated) {
			activePowerupStr += (GlobalReferences.PowerupType.PowerupType_Star.ToString() + ",");
		}
		if (isFreezePowerupActivate) {
			activePowerupStr += (GlobalReferences.PowerupType.PowerupType_FreezeTime.ToString() + ",");
		}
		if (isHintPowerupActivated) {
			activePowerupStr += (GlobalReferences.PowerupType.PowerupType_Hint.ToString() + ",");
		}		
		if (activePowerupStr.Length > 0) activePowerupStr = activePowerupStr.Remove(activePowerupStr.Length-1,1);
		
		wwGameData.powerups_running = activePowerupStr;
		
		// Record the best score in the round
		if (IsBestWordScore(lastWordScore)) {
			wwGameData.current_round_best_word = lastWord;
			wwGameData.current_round_best_word_score = lastWordScore;
			
			ScoreAreaController.Instance.takeBestScoredWordPicture = true;
		}
		
		// Goes through the singleton rather than this object; the two are the same when this
		// component is the Instance.
		Instance.wwGameData.current_round_bonus_pickups = ScoreAreaBonusController.Instance.GetBonusPickupString();
		
		// Takes the submitting side from current_player_id; any id other than player 1's counts as
		// player 2.
		bool isPlayer1Board = dbCurrentGameSession.current_player_id == dbCurrentGameSession.player1_user_id;
		bool isPlayer2Board = !isPlayer1Board;
		dbCurrentGameBoard.SubmitBoardScore(wwGameData.points_scored_on_board, wwGameData.time_spent_on_board, wwGameData.current_written_word, wwGameData.bonus_types_scored, wwGameData.powerups_running, isPlayer1Board, isPlayer2Board);
	}
	
	/// <summary>
	/// Computes the three last-word scores from the tiles now in the score area by adding to
	/// lastWordScore, lastWordBonusString and lastWordNumBonuses. ResetLastWordData must therefore
	/// run first, as RunWordSubmissionAndScoringLogic does, and tiles without a board setup piece
	/// add nothing.
	/// </summary>
	private void CalculateWordScore() {
		int tileScore = 0;
		
		int wordMultiplierBoost = 1;
		GameBoardSetupPiece setupPiece = null;
		ScoreAreaTileController scoreAreaTile = null;

		GlobalReferences.BonusPickupType bonusType = GlobalReferences.BonusPickupType.BonusPickupType_None;
		
		for (int t=0; t<ScoreAreaController.Instance.currentWordScoreTiles.Count; t++) {
			scoreAreaTile = ScoreAreaController.Instance.currentWordScoreTiles[t];
			setupPiece = scoreAreaTile.GetBoardSetupPiece();
			
			if (setupPiece != null) {
				tileScore = setupPiece.letterTile.letterValue;
				bonusType = scoreAreaTile.bonusType;
				
				// Check for any bonuses
				if (t > 0) lastWordBonusString += ",";
				if (bonusType != GlobalReferences.BonusPickupType.BonusPickupType_None) {
					lastWordBonusString += bonusType.ToString();
					lastWordNumBonuses += 1;
					
					if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_PlusOne) {
						tileScore += 1;
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_PlusTwo) {
						tileScore += 2;
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_PlusThree) {
						tileScore += 3;
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_PlusFour) {
						tileScore += 4;
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_PlusFive) {
						tileScore += 5;
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_DoubleLetter) {
						// Letter bonuses change only this tile: plus bonuses add to its value and
						// letter multipliers multiply it, so a 2-point letter with TripleLetter
						// counts 6.
						tileScore *= 2;
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_TripleLetter) {
						tileScore *= 3;
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_QuadLetter) {
						tileScore *= 4;
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_DoubleWord) {
						// Word multipliers are not applied per tile; the loop keeps only the
						// largest one seen, for use after the sum.
						wordMultiplierBoost = Math.Max(wordMultiplierBoost, 2);
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_TripleWord) {
						wordMultiplierBoost = Math.Max(wordMultiplierBoost, 3);
					} else if (bonusType == GlobalReferences.BonusPickupType.BonusPickupType_QuadWord) {
						wordMultiplierBoost = Math.Max(wordMultiplierBoost, 4);
					}
				} else {
					lastWordBonusString +=" ";
				}
				
				lastWordScore += tileScore;
			}
		}
		
		// A word multiplier is applied once to the sum of all tiles. The strongest word bonus seen
		// in the loop takes effect; they do not stack. For example, tiles 3 + 2*2 + 1 = 8 with
		// TripleWord gives 24.
		lastWordScore *= wordMultiplierBoost;
		
		// If this is a perfect word
		int perfectWordBonus = 0;
		bool isPerfectScore = IsCurrentWrittenWordPerfectSubmission();
		if (isPerfectScore) {
			// The perfect bonus is 5 points per letter beyond four. A 6-letter perfect word gets
			// (6 - 4) * 5 = 10, and a 4-letter one gets 0.
			perfectWordBonus = (wwGameData.current_written_word.Length - 4) * 5;
		}
		
		// If the multiplier power up is active
		bool isMultiplierActivated = multiplierTimeRunning;
		if (isPerfectScore) {			
			lastWordPerfectScore = lastWordScore + perfectWordBonus;
		} else {
			lastWordPerfectScore = 0;
		}
		if (isMultiplierActivated) {
			// Doubling applies to the base score only, and the perfect bonus is added once. Base
			// 24 and bonus 10 give a perfect score of 34 and a multiplier score of 58.
			lastWordMultiplierScore = lastWordScore * 2 + perfectWordBonus;
		} else {
			lastWordMultiplierScore = 0;
		}
	}
	
	/// <summary>
	/// Update calls this every frame. The leftover time is kept by subtracting the rate rather than
	/// zeroing it, so pulses stay on the 2 s rhythm when frames overshoot. With the counter set to
	/// 2.0, a frame that brings it to 2.016 fires a pulse and leaves 0.016.
	/// </summary>
	private void GlowBonusLines() {
		if (bonusLinesGlowing) bonusLineGlowDeltaTime += Time.deltaTime;
		if (bonusLinesGlowing && bonusLineGlowDeltaTime > GLOW_DISPLAY_RATE) {
			bonusLineGlowDeltaTime -= GLOW_DISPLAY_RATE;
			
			GameBoardController.Instance.GlowBonusLines();
			GameHudController.Instance.submitButton.InitializeSubmitButtonEffects();
		}
	}

	/// <summary>
	/// Creates or reuses every board from the current index up to start_game_board_index, excluding
	/// the latter, then shows the current one. With current 0 and start 3, boards 0, 1 and 2 are
	/// handled, each raising eventGameBoardSpawned. When the start index is not above the current
	/// one no board is made here, so ShowCurrentGameBoard needs a board already stored at the
	/// current index.
	/// </summary>
	protected virtual void RunGameStartGameBoardSpawnLogic() {
		// Control variables
		int startingBoardIndex = wwGameData.current_game_board_index;
		int lastUnspawnedBoardIndex = wwGameData.start_game_board_index;
		
		wwGameData.leveled_up_dirty = false;
		
		if (lastUnspawnedBoardIndex > startingBoardIndex) {
			for (int i = startingBoardIndex; i < lastUnspawnedBoardIndex; i++){
				DB_GameBoard gameBoardData = CreateGameBoard(i, GlobalReferences.GameBoardType.Type_Empty);
				if (eventGameBoardSpawned != null) eventGameBoardSpawned(gameBoardData);
			}
		}
		
		// Initialize the game with the first game board
		ShowCurrentGameBoard();
	}
	
	/// <summary>
	/// Called when the board countdown runs out. A free preview slot receives the board at
	/// next_game_board_index; with no slot free, the game ends.
	/// </summary>
	protected virtual void RunSpawnTimerGameBoardSpawnLogic() {
		if (PreviewGameBoardController.Instance.GetNumAvailableBoardSlots() != 0) {
			DB_GameBoard gameBoardData = CreateGameBoard(wwGameData.next_game_board_index);
			if (eventGameBoardSpawned != null) eventGameBoardSpawned(gameBoardData);
		} else {
			StartGameOverLogic();
		}
	}
	
	/// <summary>
	/// Makes or reuses the board at the current index after a word. It is shown only when word
	/// creation is off, which after a submission it is, since RunWordSubmissionAndScoringLogic
	/// cleared it.
	/// </summary>
	protected virtual void RunCurrentGameBoardSpawnLogic() {
		DB_GameBoard gameBoardData = CreateGameBoard(wwGameData.current_game_board_index, GlobalReferences.GameBoardType.Type_Empty);

		if (eventGameBoardSpawned != null) eventGameBoardSpawned(gameBoardData);
		if (IsInWordCreationMode() == false) ShowCurrentGameBoard();
	}
	
	/// <summary>
	/// CreateGameBoard reuses an existing board, so the given word and type only take effect when
	/// no board is stored at the current index yet; the current board is shown either way.
	/// </summary>
	public virtual void RunCustomGameBoardSpawnLogic(GlobalReferences.GameBoardType boardType, string word, string shuffledWord) {
		DB_GameBoard gameBoardData = CreateGameBoard(wwGameData.current_game_board_index, boardType, word, shuffledWord);

		if (eventGameBoardSpawned != null) eventGameBoardSpawned(gameBoardData);
		ShowCurrentGameBoard();
	}
	
	// An existing board at boardIndex is reused, otherwise a new board is created
	protected virtual DB_GameBoard CreateGameBoard(int boardIndex, GlobalReferences.GameBoardType type = GlobalReferences.GameBoardType.Type_Empty, string preselectedWord = "", string preselectedShuffledWord = "") {
		DB_GameBoard dbGameBoard = null;
		int numRoundGameBoards = dbCurrentGameRound.game_boards.Count; 
		// Treats boardIndex as a position in the round's game_boards list; an index at or past the
		// end, or a null entry there, leads to a new board.
		if (boardIndex < numRoundGameBoards) {
			dbGameBoard = dbCurrentGameRound.game_boards[boardIndex];
		}
		
		if (dbGameBoard == null) {
			ProgressNextGameBoard();
			
			dbGameBoard = new DB_GameBoard();
			
			int randomBoardSeed = (int)(UnityEngine.Random.Range(0,1f) * int.MaxValue);
			
			// Determine board randomization variables
			int boardType = (int)type;
			if (boardType == (int)GlobalReferences.GameBoardType.Type_Empty) {
				// For Type_Empty, the level data picks a type for the current player level. The
				// last argument is true when the board batch level is above 1 and this is the
				// first board counted since the batch counter last rolled over,
				// ProgressNextGameBoard having already counted it.
				boardType = EVTELIO.GameLevelData.Controller.Instance.GetNewGameBoardType(wwGameData.current_game_level, boardType, wwGameData.next_game_board_level > 1 && wwGameData.game_boards_created_progress == 1);
			}
			
			int boardCategory = 0;
			// Runs after ProgressNextGameBoard has counted the new board, so in BoardCategory mode
			// the board that completes a batch is tagged LevelUp; clearing it later lets the
			// player level up.
			if (levelUpSystem == eLevelUpSystem.BoardCategory && ConditionDidLevelUp(eLevelUpProgression.LevelGameBoardProgression)) {
				boardCategory = (int)GlobalReferences.GameBoardCategory.GameBoardCategory_LevelUp;
			} else {
				boardCategory = (int)GlobalReferences.GameBoardCategory.GameBoardCategory_Normal;
			}
			
			// Decide word information when creating the board
			bool restrictToEasyWords = false;
			int boardSize = GlobalReferences.GetGameBoardSize((GlobalReferences.GameBoardType)boardType);
			if (boardSize == 5) {
				// Update the game board controller to account for the small 5 letter words in the beginning of the game and still use the shared 5 letter board size as the regular part of the game.
				if (wwGameData.current_game_level == 1 && dbCurrentGameRound.round_index == 0 && dbCurrentGameRound.game_boards.Count < 2) {
					restrictToEasyWords = true;
				}
			}
			
			string word = string.Empty;
			string shuffledWord = string.Empty;
			// An empty preselected word means a random word of the board's size, shuffled by
			// WordDictionary; with a preselected word, the given shuffle is used as it stands.
			if (preselectedWord == string.Empty) {
				word = EVTELIO.GameLevelData.Controller.Instance.GetNewWord(boardSize, restrictToEasyWords);
				shuffledWord = WordDictionary.Instance.ShuffleWord(word);
			} else {
				word = preselectedWord;
				shuffledWord = preselectedShuffledWord;
			}
			
			// Create the game board
			Util.Instance.DebugLog(">> INITIALIZE GAME BOARD: << WORD IS : " + word, 3);
						
			// Record essential game data to db and persistent memory
			dbGameBoard.SetBoardData(boardIndex, boardType, boardCategory, randomBoardSeed, word, shuffledWord);
			dbCurrentGameRound.AddGameBoard(dbGameBoard);
			
			// Checks board-batch levels after the board is stored. Scoring mode is left out, so
			// its board batches advance only when the player levels up.
			if (levelUpSystem == eLevelUpSystem.BoardCategory || levelUpSystem == eLevelUpSystem.GameBoards) {
				if (ConditionDidLevelUp(eLevelUpProgression.LevelGameBoardProgression)) {
					LevelUpGameplay(eLevelUpProgression.LevelGameBoardProgression);
				}
			}

		}
		return dbGameBoard;
	}
	
	/// <summary>
	/// Continues the loop after the scoring or level-up presentation. ResetWordSubmissionLoopData
	/// as defined here clears leveled_up_dirty first, so for a submitted word the choice turns on
	/// IsGameplayLogicRunning: running play respawns the current board, and otherwise only
	/// readiness is announced. A passed word reshuffles, and other types do nothing here.
	/// </summary>
	protected virtual void RunWordSubmissionLoopCompleteSpawnGameBoardLogic(eWORD_SUBMISSION submissionType) {
		ResetWordSubmissionLoopData();
		
		if (submissionType == eWORD_SUBMISSION.WORD_SUBMITTED) {
			// If the players leveled up then we need to refresh the game boards list and create new boards
			// For the remainder of the level/round matches previous levels the improvements are in word difficulty
			if (IsGameplayLogicRunning() && !wwGameData.leveled_up_dirty) {
				RunCurrentGameBoardSpawnLogic();
			} else {
				if (eventGameBoardReadyToSpawn != null) eventGameBoardReadyToSpawn();
			}
		} else if (submissionType == eWORD_SUBMISSION.WORD_PASSED) {			
			ShuffleGameBoard();
		}
	}
	
	/// <summary>
	/// Replaces the word on the current board in place. Type, category and index stay; a new word,
	/// shuffle and seed are drawn, and the board is shown again. A board must already exist at
	/// current_game_board_index.
	/// </summary>
	protected virtual void ShuffleGameBoard() {
		int boardIndex = wwGameData.current_game_board_index;
		ResetWordSubmissionLoopData();
		
		// Get the existing game board data
		DB_GameBoard existingBoard = dbCurrentGameRound.game_boards[boardIndex];

		int boardType = existingBoard.board_type;
		int boardCategory = existingBoard.board_category;
		
		// Decide word information when creating the board
		bool restrictToEasyWords = false;
		// Applies the same early-game rule as CreateGameBoard, without its 5-letter size check.
		if (wwGameData.current_game_level == 1 && dbCurrentGameRound.round_index == 0 && dbCurrentGameRound.game_boards.Count < 2) {
			restrictToEasyWords = true;
		}
		string word = EVTELIO.GameLevelData.Controller.Instance.GetNewWord(GlobalReferences.GetGameBoardSize((GlobalReferences.GameBoardType)boardType), restrictToEasyWords);
		string shuffledWord = WordDictionary.Instance.ShuffleWord(word);
		int randomBoardSeed = (int)(UnityEngine.Random.Range(0,1f) * int.MaxValue);
		
		// Record essential game data to db and persistent memory
		existingBoard.SetBoardData(boardIndex, boardType, boardCategory, randomBoardSeed, word, shuffledWord);
		
		ShowCurrentGameBoard();
	}
	
	/// <summary>
	/// Loads the board at current_game_board_index into wwGameData and clears this user's earlier
	/// score fields on it, then raises eventGameBoardInitialized. cbGameBoardSpawnCompleteEvent
	/// turns word creation mode on when the board controller reports the spawn complete.
	/// </summary>
	protected virtual void ShowCurrentGameBoard() {
		int currentGameBoardIndex = wwGameData.current_game_board_index;
		int nextGameBoardIndex = wwGameData.next_game_board_index;
		
		Util.Instance.DebugLog(">>GAME DATA CONTROLLER<< Initialize current game board: " + currentGameBoardIndex, 3);
		Util.Instance.DebugLog(">>GAME DATA CONTROLLER<< Top stack game board: " + nextGameBoardIndex, 3);
		
		// Initialize the current game board
		dbCurrentGameBoard = dbCurrentGameRound.game_boards[currentGameBoardIndex];
		
		// Clears only the record slot of the local user; if that user matches neither player id,
		// neither slot changes.
		if (dbCurrentGameSession.player1_user_id == dbUser.user_id) {
			dbCurrentGameBoard.player1_word_score = 0;
			dbCurrentGameBoard.player1_word_submitted = "-";
			dbCurrentGameBoard.player1_time_taken = 0;
		} else if (dbCurrentGameSession.player2_user_id == dbUser.user_id) {
			dbCurrentGameBoard.player2_word_score = 0;
			dbCurrentGameBoard.player2_word_submitted = "-";
			dbCurrentGameBoard.player2_time_taken = 0;
		}
		
		// Resets the typed word, so letters typed before a reshow are discarded.
		wwGameData.current_written_word = string.Empty;
		wwGameData.original_word = dbCurrentGameBoard.word_original;
		wwGameData.current_scrambled_word = dbCurrentGameBoard.word_scrambled;
		wwGameData.current_board_seed = dbCurrentGameBoard.board_random_seed;
		Util.Instance.DebugLog(">>GAME DATA CONTROLLER<< Initialize Current Game Board" + wwGameData.original_word, 4);
		
		if (eventGameBoardInitialized != null) eventGameBoardInitialized(currentGameBoardIndex, wwGameData.current_scrambled_word, (GlobalReferences.GameBoardType)dbCurrentGameBoard.board_type, (GlobalReferences.GameBoardCategory)dbCurrentGameBoard.board_category);
	}
	
	/// <summary>
	/// Word creation, and with it every timer, resumes only when a spawned board finishes while the
	/// game is started.
	/// </summary>
	protected virtual void cbGameBoardSpawnCompleteEvent(GameBoard gameBoard) {
		if (gameStarted) inWordCreateMode = true;
	}
	
	// Bonus pickup spawned in the game board can mean either that there are new spawns into a gameboard or new rows to that board
	// Whether it is the case or not the submit slider should begight up to encourage the user to use it
	protected virtual void cbBonusPickupSpawned(BonusPickupData bonusPickupData) {
		// Starting the counter at the full rate makes the first glow pulse come on the next frame.
		bonusLineGlowDeltaTime = GLOW_DISPLAY_RATE;
		if (!bonusLinesGlowing) bonusLinesGlowing = true;
		if (eventBonusPickupSpawned != null) eventBonusPickupSpawned(bonusPickupData);
	}
	
	protected virtual void cbSubmitButtonEnabled() {
		bonusLineGlowDeltaTime = GLOW_DISPLAY_RATE;
		if (!bonusLinesGlowing) bonusLinesGlowing = true;
	}
	
	protected virtual void cbBonusPickupDeleted(BonusPickupData bonusPickupData) {
		// Glowing continues only while the submit button is enabled or some bonus line is cleared;
		// otherwise removing a pickup stops the pulse.
		bonusLinesGlowing = GameHudController.Instance.submitButton.IsEnabled() || GameBoardController.Instance.GetNumBonusLinesCleared() > 0; // needed to not spin the tile fields when picking up a pickup
	}
	
	/// <summary>
	/// Only word-point bonuses affect wordBonusType, and a new one replaces the current one only
	/// when its enum value is greater, so a weaker pickup never downgrades the shown bonus.
	/// </summary>
	protected virtual void cbScoreAreaBonusActivated(BonusPickupData bonusPickupData) {
		GlobalReferences.BonusPickupCategory bonusCategory = GlobalReferences.GetBonusCategoryType(bonusPickupData.bonusType);
		if (bonusCategory == GlobalReferences.BonusPickupCategory.BonusPickupCategory_WordPointBonus) {
			// Update the word bonus type if needed (only pick up bonuses that are stronger - don't replace bonuses with lower score bonus advantage)
			if (wordBonusType == GlobalReferences.BonusPickupType.BonusPickupType_None || bonusPickupData.bonusType > wordBonusType) {				
				wordBonusType = bonusPickupData.bonusType;
				if (eventWordBonusTypeChanged != null) eventWordBonusTypeChanged(wordBonusType);
			}
		}
	}
	
	protected virtual void cbScoreAreaBonusDeactivated(BonusPickupData bonusPickupData) {
		// After a bonus ends, asks the score area for another running word-point bonus. With none,
		// the type drops to None; with one, its type is adopted. Listeners hear only when the
		// value changes.
		BonusPickupData potentialNewRunningBonusData = ScoreAreaBonusController.Instance.GetBonusDataByBonusCategory(GlobalReferences.BonusPickupCategory.BonusPickupCategory_WordPointBonus, true);
		if (potentialNewRunningBonusData == null && wordBonusType != GlobalReferences.BonusPickupType.BonusPickupType_None) {
			wordBonusType = GlobalReferences.BonusPickupType.BonusPickupType_None;
			if (eventWordBonusTypeChanged != null) eventWordBonusTypeChanged(wordBonusType);
		} else if (potentialNewRunningBonusData != null) {
			if (wordBonusType == GlobalReferences.BonusPickupType.BonusPickupType_None || potentialNewRunningBonusData.bonusType != wordBonusType) {
				wordBonusType = potentialNewRunningBonusData.bonusType;
				if (eventWordBonusTypeChanged != null) eventWordBonusTypeChanged(wordBonusType);
			}
		}
	}
	
	// **************** General Game Word Methods ***********************
	public virtual bool IsWordValid() {	
		// Checks the typed word, not the board's word, against the dictionary.
		return WordDictionary.Instance.DoesWordExist(wwGameData.current_written_word);
	}
	
	public virtual bool IsCurrentWrittenWordPerfectSubmission() {
		// Counts a word as perfect when it uses as many letters as the board has tiles, whatever
		// those letters are.
		return GameBoardController.Instance.GetGameBoardSize() == wwGameData.current_written_word.Length;
	}
	
	public virtual bool IsGameplayLogicRunning() {
		return gameStarted && gameplayLogicRunning;
	}
	
	public virtual bool IsInWordCreationMode() {
		return (gameStarted && inWordCreateMode);
	}
	
	public virtual bool IsInHintMode() {
		return (gameStarted && inHintMode);	
	}
	
	public virtual int GetWordLength() {
		return wwGameData.original_word.Length;
	}
	
	public virtual int GetWrittenWordLength() {
		return wwGameData.current_written_word.Length;
	}
	
	public virtual string GetLetterFromOriginalWord(int letterIndex) {
		// letterIndex must lie within the board's word; otherwise the string indexer throws
		// IndexOutOfRangeException.
		return wwGameData.original_word[letterIndex].ToString();
	}
	
	public void ShuffleCurrentWord(string newShuffledWord) {
		wwGameData.current_scrambled_word = newShuffledWord;

	}
	
	public bool IsBestWordScore(int score) {
		// Uses strictly greater, so an equal score keeps the earlier best word.
		return (score > wwGameData.current_round_best_word_score);
	}
	
	// **************** PowerUp Handlers and Methods********************************
	
	protected virtual void cbPowerupClickedEvent(PowerupButton powerupButton) {
		// Clicks do nothing while no uses remain, and only the three known types count. Hint mode
		// is set at once, while the freeze and multiplier times are set in cbHudEventStarted. A
		// valid click takes one use and then raises eventPowerupActivated.
		if (powerupCount > 0) {
			GlobalReferences.PowerupType powerupType = powerupButton.powerupType;
			bool validUsage = false;
			if (powerupType == GlobalReferences.PowerupType.PowerupType_FreezeTime) {
				validUsage = true;
			} else if (powerupType == GlobalReferences.PowerupType.PowerupType_Star) {
				validUsage = true;
			} else if (powerupType == GlobalReferences.PowerupType.PowerupType_Hint) {
				inHintMode = true;
				validUsage = true;
			}
			
			if (validUsage) {
				ConsumePowerup();
				
				if (eventPowerupActivated != null) eventPowerupActivated(powerupButton.powerupType);
			}
		}
	}
	
	/// <summary>
	/// Raises eventPowerupEnd for the timer setters when freeze or multiplier runs out, and for the
	/// per-word reset when hint mode ends.
	/// </summary>
	public virtual void OnPowerupCompletedEvent(GlobalReferences.PowerupType type) {
		if (eventPowerupEnd != null) {
			eventPowerupEnd(type);
		}
	}

	/// <summary>
	/// Clears everything that belongs to one word turn: last-word scores, level-up flag, board time
	/// and points, hint usage, word bonus, glow state and hint mode. It runs at game setup, after
	/// each presentation and on a reshuffle, and always raises eventWordBonusTypeChanged with None,
	/// even when the bonus was already None.
	/// </summary>
	protected virtual void ResetWordSubmissionLoopData() {
		ResetLastWordData();
	
		wwGameData.leveled_up_dirty = false;
		wwGameData.time_spent_on_board = 0;
		wwGameData.points_scored_on_board = 0;
		wwGameData.powerup_hint_activated = 0;
		
		wordBonusType = GlobalReferences.BonusPickupType.BonusPickupType_None;
		if (eventWordBonusTypeChanged != null) eventWordBonusTypeChanged(wordBonusType);
		
		bonusLinesGlowing = false;
		bonusLineGlowDeltaTime = 0;
		
		// Hint lasts one word: leaving the turn ends it and raises the Hint powerup end event
		// once.
		if (inHintMode == true) {
			inHintMode = false;
			
			OnPowerupCompletedEvent(GlobalReferences.PowerupType.PowerupType_Hint);			
		}
	}
	
	/// <summary>
	/// The accumulating fields must be zeroed before CalculateWordScore adds to them.
	/// </summary>
	protected virtual void ResetLastWordData() {
		lastWord = string.Empty;
		lastWordScore = 0;
		lastWordPerfectScore = 0;
		lastWordMultiplierScore = 0;
		lastWordNumBonuses = 0;
		lastWordBonusString = string.Empty;
		lastWordSubmissionType = eWORD_SUBMISSION.WORD_NOT_SUBMITTED;
	}
	
	/// <summary>
	/// Runs when the bomb powerup HUD event ends. It makes or reuses the current board while play
	/// runs and no level-up is pending, and otherwise only announces readiness.
	/// </summary>
	protected virtual void RunExplodeBombsCompleteLogic() {
		if (IsGameplayLogicRunning() && !wwGameData.leveled_up_dirty) {
			RunCurrentGameBoardSpawnLogic();
		} else {
			if (eventGameBoardReadyToSpawn != null) eventGameBoardReadyToSpawn();
		}
	}
	
	// Power ups
	public void ResetPowerups() {
		// Empties the powerup slot; the HUD button is not updated here.
		powerupButtonType = GlobalReferences.PowerupType.PowerupType_None;
		powerupCount = 0;
	}
	
	public void InitializePowerups(GlobalReferences.PowerupType newPowerup) {
		// Ignores None, leaving the current powerup in place. Otherwise the slot is replaced and
		// refilled with the award count from server settings, without the HUD update or the event
		// that CollectPowerup performs.
		if (newPowerup != GlobalReferences.PowerupType.PowerupType_None) {
			ResetPowerups();
				
			powerupButtonType = newPowerup;
			if (powerupButtonType == GlobalReferences.PowerupType.PowerupType_Hint) {
				powerupCount = SaveData_Local_Controller.Instance.ceServerSettingsData.hint_awarded;
			} else if (powerupButtonType == GlobalReferences.PowerupType.PowerupType_FreezeTime) {
				powerupCount = SaveData_Local_Controller.Instance.ceServerSettingsData.freeze_awarded;
			} else if (powerupButtonType == GlobalReferences.PowerupType.PowerupType_Star) {
				powerupCount = SaveData_Local_Controller.Instance.ceServerSettingsData.multiplier_awarded;
			}
		}
	}
	
	public bool CollectPowerup(GlobalReferences.PowerupType powerUpCollected) {
		// A pickup fills only an empty slot. While a powerup is held the new one is refused and
		// false is returned, so the caller can tell whether it was taken.
		if (powerupButtonType == GlobalReferences.PowerupType.PowerupType_None) {
			powerupButtonType = powerUpCollected;
			if (powerupButtonType == GlobalReferences.PowerupType.PowerupType_Hint) {
				powerupCount = SaveData_Local_Controller.Instance.ceServerSettingsData.hint_awarded;
			} else if (powerupButtonType == GlobalReferences.PowerupType.PowerupType_FreezeTime) {
				powerupCount = SaveData_Local_Controller.Instance.ceServerSettingsData.freeze_awarded;
			} else if (powerupButtonType == GlobalReferences.PowerupType.PowerupType_Star) {
				powerupCount = SaveData_Local_Controller.Instance.ceServerSettingsData.multiplier_awarded;
			}
			
			GameHudController.Instance.SetupPowerupButton(powerupButtonType, powerupCount);
			
			if (eventPowerupCollected != null) eventPowerupCollected(powerUpCollected);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Never goes below zero, and does not clear powerupButtonType when the last use is spent.
	/// </summary>
	public void ConsumePowerup() {
		if (powerupCount > 0) {
			powerupCount--;
		}
	}
}
