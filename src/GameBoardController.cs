using UnityEngine;
using System;
using System.Collections;

/* The game board controller is the central class for performing all game board
 * specific actions.
 */
public class GameBoardController : MonoBehaviour
{
    public delegate void EventGameBoardSpawnComplete_EventHandler(GameBoard gameBoard);
    public event EventGameBoardSpawnComplete_EventHandler eventGameBoardSpawnComplete;

    public delegate void EventGameBoardShatterComplete_EventHandler(GameObject gameBoard);
    public event EventGameBoardShatterComplete_EventHandler eventGameBoardShatterComplete;

    public delegate void EventGameBoardExplodeBegin_EventHandler(GameObject gameBoard);
    public event EventGameBoardExplodeBegin_EventHandler eventGameBoardExplodeBegin;

    public delegate void EventGameBoardExplodeComplete_EventHandler(GameObject gameBoard);
    public event EventGameBoardExplodeComplete_EventHandler eventGameBoardExplodeComplete;

    public delegate void EventGameBoardPrepareToShuffleBegin_EventHandler(GameObject gameBoard);
    public event EventGameBoardPrepareToShuffleBegin_EventHandler eventGameBoardPrepareToShuffleBegin;

    public delegate void EventGameBoardPrepareToShuffleComplete_EventHandler(GameObject gameBoard);
    public event EventGameBoardPrepareToShuffleComplete_EventHandler eventGameBoardPrepareToShuffleComplete;

    public delegate void EventGameBoardMovedOffscreen_EventHandler(GameDataController.eWORD_SUBMISSION submissionType, GameBoard gameBoard);
    public event EventGameBoardMovedOffscreen_EventHandler eventGameBoardMovedOffscreen;

    public delegate void EventGameBoardBonusLineCleared_EventHandler(GameBoardSetupPiece gameBoardSetupPiece, GameBoardBonusLines bonusLine);
    public event EventGameBoardBonusLineCleared_EventHandler eventBonusLineCleared;

    public delegate void EventGameBoardBonusLineBlocked_EventHandler(GameBoardBonusLines bonusLine);
    public event EventGameBoardBonusLineBlocked_EventHandler eventBonusLineBlocked;

    public delegate void EventLetterClicked_EventHandler(GameBoardSetupPiece setupPiece);
    public event EventLetterClicked_EventHandler eventLetterClicked;

    //-------------
    // Public Data
    //-------------
    public GameObject gameBoardRoot;
    public GameObject gameBoardLarge;
    public GameObject gameBoardSmall;

    public GameObject gameBoardSpawnObj;

    public GameObject gameBoardExplodeObj;

    public GameBoard[] gameBoardArrangements;

    public bool isUsingWholeScreen;

    public bool isExploding;

    public bool isShattering;

    public bool isSpawning;

    public GameBoard currentGameBoard;

    //--------------
    // Private Data
    //--------------
    private ArrayList _inUseLetterSpawner;

    private ArrayList _leftOverLetterSpawner;

    //-------------------------
    // Singleton Class Pattern
    //-------------------------
    protected static GameBoardController instance;

    public static GameBoardController Instance
    {
        get
        {
            // Every access searches the scene again rather than reusing the cached field, so the
            // returned controller is whichever one is currently loaded.
            instance = UnityEngine.Object.FindObjectOfType(typeof(GameBoardController)) as GameBoardController;
            if (instance == null)
            {
                // With no controller in the scene, a prefab named "GameBoardController" is loaded
                // from Resources and instantiated, so that prefab must carry this component.
                GameObject controllerObj = UnityEngine.Object.Instantiate(Resources.Load("GameBoardController")) as GameObject;
                instance = controllerObj.GetComponent<GameBoardController>();
            }
            return instance;
        }
    }

    // Use this for initialization
    protected virtual void Awake()
    {
        // Create the spawn game object arrays
        _inUseLetterSpawner = new ArrayList();
        // Both lists must exist before ResetGameBoardController runs, because it clears them
        // without a null check.
        _leftOverLetterSpawner = new ArrayList();
        iTween.Init(gameObject);

        // Subscriptions go through GameDataController.Instance, so that controller is found or
        // created as soon as this one wakes.
        GameDataController.Instance.eventInitializeCoreGameplayControllers += new GameDataController.EventInitializeCoreGameplayControllers_EventHandler(cbInitializeCoreGameController);
        GameDataController.Instance.eventInitializeGameSessionData += new GameDataController.EventInitializeGameSessionData_EventHandler(cbInitializeCoreGameControllerData);
    }

    /// <summary>
    /// Runs once the core controllers exist. It hooks the HUD, the data controller and every board
    /// arrangement, so each board's bonus and offscreen events reach this controller whichever
    /// board is current.
    /// </summary>
    protected virtual void cbInitializeCoreGameController()
    {
        GameHudController.Instance.eventClearClicked += new GameHudController.EventClearClicked_EventHandler(cbClearClicked);
        GameHudController.Instance.eventHudEventStarted += new GameHudController.EventHudEventStarted_EventHandler(cbHudEventStarted);

        GameDataController.Instance.eventGameBoardInitialized += new GameDataController.EventGameBoardInitialized_EventHandler(cbGameBoardInitialized);

        // Setup the event callbacks for the individual board event handling
        foreach (GameBoard gameBoard in gameBoardArrangements)
        {
            // Handlers are added with no matching removal here, so running this callback twice
            // would forward each board event twice.
            gameBoard.eventBonusLineCleared += new GameBoard.EventGameBoardBonusLinedCleared_EventHandler(cbBonusLineCleared);
            gameBoard.eventBonusLineBlocked += new GameBoard.EventBonusLineBlocked_EventHandler(cbBonusLineBlocked);
            gameBoard.eventGameBoardMovedOffscreen += new GameBoard.EventGameBoardShatterComplete_EventHandler(cbGameBoardMovedOffscreen);
        }
    }

    /// <summary>
    /// Order matters: the controller state and current board are reset before every arrangement is
    /// parked offscreen and hidden.
    /// </summary>
    protected virtual void cbInitializeCoreGameControllerData()
    {
        ResetGameBoardController();

        PlaceGameBoardsOffscreen();
    }

    protected virtual void Update()
    {
    }

    protected virtual void cbClearClicked()
    {
    }

    protected virtual void cbGameBoardInitialized(int boardIndex, string scrambledWord, GlobalReferences.GameBoardType boardType, GlobalReferences.GameBoardCategory boardCategory)
    {
        // Board setup is ignored while a spawn is still in progress; see InitializeGameBoard.
        InitializeGameBoard(boardIndex, scrambledWord, boardType, boardCategory);
    }

    /*
     * cbGameBoardMovedOffscreen
     *
     * On a board moved offscreen event, we send the new event to notify interested parties
     * that a given board has moved off the screen. This could either be a shatter, explode, or shuffle.
     */
    protected virtual void cbGameBoardMovedOffscreen(GameDataController.eWORD_SUBMISSION submissionType, GameBoard gameBoard)
    {
        // Fire off the board moved offscreen event
        if (eventGameBoardMovedOffscreen != null)
        {
            eventGameBoardMovedOffscreen(submissionType, gameBoard);
        }
    }

    /*
     * StartWordSubmissionPresentation
     *
     * This will start the shatter and reveal animation based on the word submission type.
     */
    public void StartWordSubmissionPresentation(GameDataController.eWORD_SUBMISSION submissionType)
    {
        // With no current board this does nothing and leaves isShattering unchanged.
        if (currentGameBoard != null)
        {
            // Only a submitted word counts as a shatter; other submission types move the board off
            // without setting isShattering.
            if (submissionType == GameDataController.eWORD_SUBMISSION.WORD_SUBMITTED)
            {
                isShattering = true;
            }

            // Completion comes back through the board's moved-offscreen event, which is forwarded
            // by cbGameBoardMovedOffscreen.
            currentGameBoard.MoveGameBoardOffscreen(submissionType);
        }
    }

    /*
     * ResetGameBoardController
     *
     * This will reset the game board controller ready for a new game.
     */
    public virtual void ResetGameBoardController()
    {
        // Both the spawn and explode helper objects are hidden together with their children.
        Util.Instance.HideGameObjectAndChildren(gameBoardSpawnObj, true);
        Util.Instance.HideGameObjectAndChildren(gameBoardExplodeObj, true);

        // Clear the arrays
        _inUseLetterSpawner.Clear();
        _leftOverLetterSpawner.Clear();

        if (currentGameBoard != null)
        {
            // The current board is kept as it is; only its contents are reset, and a null board is
            // skipped.
            currentGameBoard.ResetGameBoard();
        }
    }

    public virtual void OnBonusRewardModeChanged(GameDataController.BonusRewardMode rewardMode)
    {
        // Bonus lines already cleared are re-sent with a null setup piece, so listeners of
        // eventBonusLineCleared must accept a null piece.
        if (rewardMode == GameDataController.BonusRewardMode.DuringPlay)
        {
            // Trigger any bonus lines that were completed but not rewarded
            for (int bonusLineIndex = 0; bonusLineIndex < currentGameBoard.gameBoardBonusLines.Length; bonusLineIndex++)
            {
                if (currentGameBoard.gameBoardBonusLines[bonusLineIndex].IsBonusLineCleared())
                {
                    cbBonusLineCleared(null, currentGameBoard.gameBoardBonusLines[bonusLineIndex]);
                }
            }
        }
        else
            if (rewardMode != GameDataController.BonusRewardMode.DuringPlay)
        {
            // Block any bonus lines that are left
            for (int bonusLineIndex = 0; bonusLineIndex < currentGameBoard.gameBoardBonusLines.Length; bonusLineIndex++)
            {
                cbBonusLineBlocked(currentGameBoard.gameBoardBonusLines[bonusLineIndex]);
            }
        }
    }

    /*
     * EnableInput
     *
     * This will enable input for the given object name on if currentGameBoard is not null.
     */
    public virtual void EnableInput(bool enable, string tileNames = "")
    {
        if (currentGameBoard != null)
        {
            // An empty tileNames is passed on unchanged, and its meaning is decided by
            // GameBoard.EnableInput.
            currentGameBoard.EnableInput(enable, tileNames);
        }
    }

    /*
     * GetBonusLineGameObject
     *
     * This will get the bonus line game object for the given bonus line using the name of it, and return it if found,
     * otherwise will return null.
     */
    public GameObject GetBonusLineGameObject(string bonusLineName)
    {
        // There is no null check here, unlike most other getters, so a board must be selected
        // before calling this.
        return(currentGameBoard.GetBonusLineGameObject(bonusLineName));
    }
        
    public tk2dButton GetLetterTileTk2dButton(string tileName)
    {
        return(currentGameBoard.GetLetterTileTk2dButton(tileName));
    }
        
    /*
     * GetLetterTileTk2dButtonFromCharacter
     *
     * This will retrieve the tk2d button based on the selected character and return it.
     */
    public tk2dButton GetLetterTileTk2dButtonFromCharacter(string characterString)
    {
        return(currentGameBoard.GetLetterTileTk2dButtonFromCharacter(characterString));
    }

    /// <summary>
    /// Clears isShattering before notifying, so listeners see the shatter as finished.
    /// </summary>
    protected virtual void GameBoardShatterComplete(GameObject gameBoard)
    {
        // Set the game state
        isShattering = false;

        if (eventGameBoardShatterComplete != null)
        {
            eventGameBoardShatterComplete(gameBoard);
        }
    }

    protected virtual void GameBoardExplodeComplete(GameObject gameBoardObj)
    {
        // The board is parked offscreen before isExploding is cleared and listeners are told. A
        // GameObject without a GameBoard component skips the park but still fires the event.
        GameBoard newBoardRef = gameBoardObj.GetComponent<GameBoard>();
        if (newBoardRef != null)
        {
            newBoardRef.ResetGameBoardToOffscreen();
        }
            
        isExploding = false;
        if (eventGameBoardExplodeComplete != null)
        {
            eventGameBoardExplodeComplete(gameBoardObj);
        }
    }

    protected virtual void cbGameBoardPrepareToShuffleComplete(GameObject gameBoard)
    {
        if (eventGameBoardPrepareToShuffleComplete != null)
        {
            eventGameBoardPrepareToShuffleComplete(gameBoard);
        }
    }

    protected virtual void PlaceGameBoardsOffscreen()
    {
        // Parse through all boards
        foreach (GameBoard gameBoard in gameBoardArrangements)
        {
            // Logs at level 3 for each arrangement.
            Util.Instance.DebugLog("Current board being reset: " + gameBoard.boardType.ToString("g"), 3);

            // Reset the game board to off screen
            gameBoard.ResetGameBoardToOffscreen();

            // Hide the game board
            Util.Instance.HideGameObjectAndChildren(gameBoard.gameObject, true);
        }
    }

    /// <summary>
    /// Selects the first arrangement whose boardType matches. If none match, currentGameBoard keeps
    /// its previous value.
    /// </summary>
    public void SetCurrentBoardToType(GlobalReferences.GameBoardType boardType)
    {
        if (boardType == GlobalReferences.GameBoardType.eNONE)
        {
            // eNONE pauses the editor, but the search below still runs.
            Debug.Break();
        }

        for (int gameBoardIndex = 0; gameBoardIndex < gameBoardArrangements.Length; gameBoardIndex++)
        {
            if (gameBoardArrangements[gameBoardIndex].boardType == boardType)
            {
                currentGameBoard = gameBoardArrangements[gameBoardIndex];
                break;
            }
        }
    }

    public bool AreAllBonusLinesCleared()
    {
        // A missing board counts as not all cleared, which keeps callers from treating no board as
        // a finished board.
        if (currentGameBoard == null)
        {
            return false;
        }

        return currentGameBoard.AreAllBonusLinesCleared();
    }

    public int GetNumBonusLinesCleared()
    {
        if (currentGameBoard == null)
        {
            return 0;
        }

        return currentGameBoard.GetNumBonusLinesCleared();
    }

    public void OnLetterClickedEvent(GameBoardSetupPiece setupPiece)
    {
        if (eventLetterClicked != null)
        {
            eventLetterClicked(setupPiece);
        }
    }

    /*
     * cbBonusLineCleared
     *
     * This event handler catches the bonus line cleared, and forwards the event onto the interested listener.
     */
    private void cbBonusLineCleared(GameBoardSetupPiece gameBoardSetupPiece, GameBoardBonusLines bonusLine)
    {
        // Fire off the bonus line cleared event
        if (eventBonusLineCleared != null)
        {
            eventBonusLineCleared(gameBoardSetupPiece, bonusLine);
        }
    }
        
    /*
     * cbBonusLineBlocked
     *
     * This event handler catches the bonus line blocked event, and forwards the event onto the interested listener.
     */
    private void cbBonusLineBlocked(GameBoardBonusLines bonusLine)
    {
        // Fire off the bonus line blocked event
        if (eventBonusLineBlocked != null)
        {
            eventBonusLineBlocked(bonusLine);
        }
    }

    public void GlowBonusLines()
    {
        if (currentGameBoard != null)
        {
            currentGameBoard.GlowBonusLines();
        }
    }

    public string GetLettersOnBoard()
    {
        // Uses Unity's object truth test, so a destroyed board also returns null here.
        if (currentGameBoard)
        {
            return (currentGameBoard.GetLettersOnBoard());
        }

        return (null);
    }

    public int GetGameBoardSize()
    {
        // Throws if no board is selected; GetBoardArrangementNumTiles works without a selection.
        return(currentGameBoard.setupBoardPieces.Length);
    }

    public int GetBoardArrangementNumTiles(GlobalReferences.GameBoardType boardType)
    {
        // eNONE and any type with no matching arrangement both return 0 tiles.
        if (boardType == GlobalReferences.GameBoardType.eNONE)
        {
            return (0);
        }

        // Parse through all boards
        for (int gameBoardIndex = 0; gameBoardIndex < gameBoardArrangements.Length; gameBoardIndex++)
        {
            if (gameBoardArrangements[gameBoardIndex].boardType == boardType)
            {
                return (gameBoardArrangements[gameBoardIndex].setupBoardPieces.Length);
            }
        }

        return 0;
    }

    // This step populates the letter tile data that will appear on this board.
    protected virtual void InitializeGameBoard(int boardIndex, string word, GlobalReferences.GameBoardType boardType, GlobalReferences.GameBoardCategory boardCategory)
    {
        // A second initialize request during a spawn is dropped rather than queued.
        if (!isSpawning)
        {
            // Based on board type hide the right one
            SetCurrentBoardToType(boardType);
            
            // Set the category of the tiles based on theme
            currentGameBoard.SetCategory(boardCategory);
            // SetCategory is called before InitializeGameBoard so the tiles are built with the
            // theme already set.
            currentGameBoard.InitializeGameBoard(word, true);
            // isSpawning is set before the handler is attached; cbGameBoardSpawnCompleteEvent only
            // acts while this flag is true.
            isSpawning = true;

            // Add the event handler for increment upon completion
            currentGameBoard.eventGameBoardSpawnComplete += new GameBoard.EventGameBoardSpawnComplete_EventHandler(cbGameBoardSpawnCompleteEvent);
        }
    }

    protected virtual void cbGameBoardSpawnCompleteEvent(GameBoard gameBoard)
    {
        // Completions that arrive while no spawn is pending are ignored.
        if (isSpawning)
        {
            // Remove the event handler for increment upon completion
            currentGameBoard.eventGameBoardSpawnComplete -= new GameBoard.EventGameBoardSpawnComplete_EventHandler(cbGameBoardSpawnCompleteEvent);
            isSpawning = false;

            // Fire off the spawn complete event
            if (eventGameBoardSpawnComplete != null)
            {
                eventGameBoardSpawnComplete(gameBoard);
            }
        }
    }

    protected virtual void ShatterGameBoard()
    {
        // Update the state
        isShattering = true;
        // Uses the same offscreen path as a submitted word in StartWordSubmissionPresentation.
        currentGameBoard.MoveGameBoardOffscreen(GameDataController.eWORD_SUBMISSION.WORD_SUBMITTED);
    }

    protected virtual void cbHudEventStarted(HudEvent hudEvent)
    {
        // Fire off the explode event if it's a bomb type
        if (hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_BombPowerup)
        {
            // Only fire if we aren't exploding
            if (!isExploding)
            {
                // Update data
                isExploding = true;

                // Fire off the event
                if (eventGameBoardExplodeBegin != null)
                {
                    // The begin event fires before the board starts moving, so listeners can react
                    // before the animation.
                    eventGameBoardExplodeBegin(currentGameBoard.gameObject);
                }

                // Move the board offscreen
                currentGameBoard.MoveGameBoardOffscreen(GameDataController.eWORD_SUBMISSION.WORD_EXPLODED);
            }
        }
    }

    public GameObject GetSpawnFromGameObject()
    {
        return(gameBoardSpawnObj);
    }

    public GameObject GetSpawnToGameObject()
    {
        return(gameBoardRoot);
    }

    /*
     * SetGameBoardDisplay
     *
     * This will set the game board display area to the display selected.
     */
    public void SetGameBoardDisplay(GameHudController.GameHudStackDisplay hudDisplay)
    {
        // Snaps at once with no tween. The large and small objects are layout markers whose local
        // scale and position are copied onto the root; other display values leave the root
        // unchanged.
        if (hudDisplay == GameHudController.GameHudStackDisplay.eHUD_DISPLAY_GAME_BOARD_ONLY)
        {
            // Set the root board to the large size only
            gameBoardRoot.transform.localScale = gameBoardLarge.transform.localScale;
            gameBoardRoot.transform.localPosition = gameBoardLarge.transform.localPosition;
        }
        else
            if (hudDisplay == GameHudController.GameHudStackDisplay.eHUD_DISPLAY_BOARD_STACK)
        {
            // Set the root board to the small size only
            gameBoardRoot.transform.localScale = gameBoardSmall.transform.localScale;
            gameBoardRoot.transform.localPosition = gameBoardSmall.transform.localPosition;
        }
    }

    /*
     * UpdateGameBoardDisplay
     *
     * This will set the scale and location of the game board to the hud display state, and update it using iTween.
     */
    public void UpdateGameBoardDisplay(GameHudController.GameHudStackDisplay hudDisplay)
    {
        if (hudDisplay == GameHudController.GameHudStackDisplay.eHUD_DISPLAY_GAME_BOARD_ONLY)
        {
            // Scale it largely
            iTween.ScaleTo(gameBoardRoot, iTween.Hash("name", "hudDisplayChanged",
                                                      "scale", gameBoardLarge.transform.localScale,
                                                      "time", 0.5f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                      "tween", iTween.EaseType.easeOutQuad));
            iTween.MoveTo(gameBoardRoot, iTween.Hash("name", "hudDisplayChanged",
                                                     "position", gameBoardLarge.transform.localPosition,
                                                     "time", 0.5f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                     "tween", iTween.EaseType.easeOutQuad));
        }
        else
        if (hudDisplay == GameHudController.GameHudStackDisplay.eHUD_DISPLAY_BOARD_STACK)
        {
            // Scale it normally
            iTween.ScaleTo(gameBoardRoot, iTween.Hash("name", "hudDisplayChanged",
                                                      "scale", gameBoardSmall.transform.localScale,
                                                      "time", 0.5f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                      "tween", iTween.EaseType.easeOutQuad));
            iTween.MoveTo(gameBoardRoot, iTween.Hash("name", "hudDisplayChanged",
                                                     "position", gameBoardSmall.transform.localPosition,
                                                     "time", 0.5f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                     "tween", iTween.EaseType.easeOutQuad));
        }
    }

    public bool IsExploding()
    {
        return(isExploding);
    }

    public bool IsShattering()
    {
        return(isShattering);
    }

    public bool IsSpawning()
    {
        return(isSpawning);
    }
}
