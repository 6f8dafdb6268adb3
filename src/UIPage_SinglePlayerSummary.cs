/*
 * End-of-game summary for single player. Initialize builds one board row per scored word from the
 * current session's first round, shows the word count and round score, moves the app to the
 * game-over step, and may play a video ad. The play-again button reports an OK click and then
 * starts a new session through the gameplay app state.
 */
using UnityEngine;

public class UIPage_SinglePlayerSummary : UIPage {
	
	public UIPanel gameRoundPanel;
	public Button_NGUI playAgainButton;
	public UITable gameBoardTable;
	public UILabel totalWords;
	public UILabel totalScore;

	private bool _initialized = false;

	#region singleton
	private static UIPage_SinglePlayerSummary instance = null;
	public static UIPage_SinglePlayerSummary Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(UIPage_SinglePlayerSummary)) as UIPage_SinglePlayerSummary;
				if (instance == null) {
					GameObject obj = Instantiate(Resources.Load("UIPage_SinglePlayerSummary")) as GameObject;
					instance = obj.GetComponent<UIPage_SinglePlayerSummary>();
				}
			}
			return instance;
		}
	}
	#endregion

	protected override void Awake() {
		base.Awake();
	}

	public override void Initialize() {
		// The check uses this object's own flag, so calling Initialize a second time on the same
		// object destroys it.
		if (instance != null && _initialized == true) {
			DestroyImmediate(this.gameObject);
			return;
		}
		_initialized = true;
		instance = this;

		playAgainButton.onButtonClick += OnOkButtonClickEvent;

		InitializeGameResults();
		base.Initialize();
		if (SaveData_Local_Controller.Instance.switch_endgame_video_ads) {
			AdvertisementQueue.Instance.PlayWatchVideoChannel();
		}
	}

	public void InitializeGameResults() {
		DB_GameSession _session = GameSession_Controller.Instance.controllerData.current_session;
		DB_GameRound _round = _session.game_rounds[0];
		int validWordCount = 0;
		// Boards are read in order, and the loop stops at the first score of zero or less, so
		// later boards are neither shown nor counted. Scores of 12, 8, 0 and 5 give two rows and 2
		// Words.
		foreach (DB_GameBoard gameBoard in _round.game_boards) {
			if (gameBoard.player1_word_score > 0) {
				validWordCount++;
				GameObject go = (GameObject)MonoBehaviour.Instantiate(Resources.Load(GlobalReferences.PF_UIPAGE_SINGLEPLAYERSUMMARY_BOARDENTRY));
				UIPage_GameBoard_Entry gameBoardUIPage = go.GetComponent<UIPage_GameBoard_Entry>();
				gameBoardUIPage.Initialize(gameBoard);
				gameBoardUIPage.transform.parent = gameBoardTable.transform;
				gameBoardUIPage.transform.localScale = Vector3.one;
				gameBoardUIPage.transform.localPosition = Vector3.zero;
				gameBoardTable.children.Add(gameBoardUIPage.transform);
			} else {
				break;
			}
		}
		
		gameBoardTable.repositionNow = true;
		gameBoardTable.Reposition();
		totalWords.text = validWordCount.ToString() + " Words";
		totalScore.text = _round.player1_round_score.ToString();
		UnityAppState_Controller.Instance.SetCurrentAppStep(GlobalReferences.AppStepType.AppStep_GameOver);
	}
	
	private void OnOkButtonClickEvent() {
		lastClickType = eButtonClick.eClick_Ok;
		// The base click handler runs before the new session is requested.
		base.OnButtonClickedEvent();
		GameObject gameplayAppState = GameObject.Find("AS_Gameplay");
		if (gameplayAppState != null) {
			gameplayAppState.SendMessage("StartGameSession", SendMessageOptions.DontRequireReceiver);
		}
	}
}
