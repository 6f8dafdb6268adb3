/*
 * A summary page listing the words scored in the current session's first round, with a word count
 * and the round score. Initialize builds the rows from the session data, enables the page's camera
 * and hooks the cancel button to pop the page. EnableBackgroundButton lets the game-over page
 * decide whether this page can be dismissed.
 */
using UnityEngine;

public class UIPage_GameOverSummary : UIPage
{
    public Button_NGUI cancelButton;
    public UITable gameBoardTable;
    public UILabel totalWords;
    public UILabel totalScore;

    private static UIPage_GameOverSummary instance = null;
    /// <summary>
    /// Same lookup-or-instantiate pattern as the powerup page, using the UIPage_GameOverSummary
    /// prefab.
    /// </summary>
    public static UIPage_GameOverSummary Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType(typeof(UIPage_GameOverSummary)) as UIPage_GameOverSummary;

                // create a copy if there is no instance of anything
                if (instance == null)
                {
                    GameObject overviewPage = Instantiate(Resources.Load("UIPage_GameOverSummary")) as GameObject;
                    instance = overviewPage.GetComponent<UIPage_GameOverSummary>();
                }
            }
            return instance;
        }
    }

    private bool _initialized = false;

    public override void Initialize()
    {
        if (!initialized)
        {
            InitializeGameResults();
            CameraController.instance.EnableCamera(uiPageData.cameraType, true, true);

            if (cancelButton != null)
            {
                cancelButton.onButtonClick += cbBackButtonEvent;
            }

            base.Initialize();
        }
    }

    /// <summary>
    /// The background collider and cancel button are toggled together; the game-over page passes
    /// false when it pushes this page by itself and true when the summary button opens it.
    /// </summary>
    public void EnableBackgroundButton(bool enable)
    {
        backgroundCollider.active = enable;
        NGUITools.SetActive(cancelButton.gameObject, enable);
    }

    private void cbBackButtonEvent()
    {
        UIPage_Controller.instance.PopUIPage(uiPageData.cameraType);
    }

    /// <summary>
    /// Reads only game_rounds[0] and stops at the first board whose player1 score is not positive,
    /// so board scores 12, 8, 0, 5 give two rows and "2 Words". Each row is parented under the
    /// table at unit scale and the origin and added to its children before one reposition.
    /// </summary>
    public void InitializeGameResults()
    {
        DB_GameSession game_session = GameSession_Controller.Instance.controllerData.current_session;
        DB_GameRound current_game_round = game_session.game_rounds[0];

        Util.Instance.DebugLog(">>GAME OVER SUMMARY<< INITIALIZING THE GAME SUMMARY DATA AND UI", Color.yellow);

        int num_words = 0;

        foreach (DB_GameBoard board in current_game_round.game_boards)
        {
            if (board.player1_word_score > 0)
            {
                num_words++;

                // BUILD A BOARD ROW TO DISPLAY
                GameObject gameboard_entry_prefab = Instantiate(Resources.Load(GlobalReferences.PF_UIPAGE_SINGLEPLAYERSUMMARY_BOARDENTRY)) as GameObject;
                UIPage_GameBoard_Entry gameboard_slot = gameboard_entry_prefab.GetComponent<UIPage_GameBoard_Entry>();
                gameboard_slot.Initialize(board);
                gameboard_slot.transform.parent = gameBoardTable.transform;
                gameboard_slot.transform.localScale = Vector3.one;
                gameboard_slot.transform.localPosition = Vector3.zero;
                gameBoardTable.children.Add(gameboard_slot.transform);
            }
            else
            {
                break;
            }
        }

        gameBoardTable.repositionNow = true;
        gameBoardTable.Reposition();

        // INITIALIZE THE SUMMARY DATA
        totalWords.text = num_words.ToString()+" Words";
        // A round score of zero or below shows as 0.
        totalScore.text = (current_game_round.player1_round_score > 0) ? current_game_round.player1_round_score.ToString() : "0";
    }
}
