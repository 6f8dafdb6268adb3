using UnityEngine;

/* setupPiece is the core unit that makes up the board. It allows us to represent the data required
 * to show letters, bonus type and scores on the letter pieces..
 *
 * setupPiece also allows us to set the state of the letter to determine if it's been picked up, or if
 * it's dynamically spawned based on bonus tiles, etc.
 */

public class GameBoardSetupPiece : MonoBehaviour
{
    /// <summary>
    /// Raised on clean, used, returned, shatter and passed changes. SetStateLetter does not raise
    /// it.
    /// </summary>
    public delegate void EventSetupPieceStateChanged_EventHandler(GameBoardSetupPiece gameBoardSetupPiece);
    public event EventSetupPieceStateChanged_EventHandler eventSetupPieceStateChanged;

    public GameBoardBonusLines[] bonusLineSetup;
    public LetterTile letterTile;

    public Vector3 originalPos;

    public enum eSetupPiece_State
    {
        eSTATE_CLEAN,
        eSTATE_LETTER,
        eSTATE_LETTER_USED,
        eSTATE_UPGRADED,
        eSTATE_PASSED,
        eSTATE_SHATTER
    };

    public eSetupPiece_State eState;

    // Use this for initialization
    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
        // Tile events are hooked in Start, so clicks before the first frame are not forwarded.
        letterTile.eventLetterTileClicked += new LetterTile.EventLetterTileClicked_EventHandler(cbLetterTileClickedEvent);
        letterTile.eventLetterTilePressed += new LetterTile.EventLetterTilePressed_EventHandler(cbLetterTilePressed);
        letterTile.eventLetterTileCancelled += new LetterTile.EventLetterTileCancelled_EventHandler(cbLetterTileCancelled);
    }

    // Handle event reaction when letter tile is clicked
    private void cbLetterTileClickedEvent(LetterTile letterTile)
    {
        GameBoardController.Instance.OnLetterClickedEvent(this);
    }

    // Handle events reaction when letter tile is first pressed
    private void cbLetterTilePressed(LetterTile letterTile)
    {
        foreach (GameBoardBonusLines bonusLine in bonusLineSetup)
        {
            // Each bonus line this piece belongs to is told about the press, so bonusLineSetup
            // must hold no null entries.
            bonusLine.bonusLine.OnLetterTilePressed();
        }
    }

    // Handle events reaction when letter tile has been cancelled from being clicked.
    private void cbLetterTileCancelled(LetterTile letterTile)
    {
        foreach (GameBoardBonusLines bonusLine in bonusLineSetup)
        {
            bonusLine.bonusLine.OnLetterTileCancelled();
        }
    }

    /*
     * SetStateClean
     *
     * This will set the setupPiece to clean state, no letter used.
     */
    public void SetStateClean()
    {
        eState = eSetupPiece_State.eSTATE_CLEAN;
        letterTile.HideLetterTile();

        // Fire of the event
        if (eventSetupPieceStateChanged != null)
        {
            eventSetupPieceStateChanged(this);
        }
    }

    /*
     * SetStateLetter
     *
     * This will set the setup piece to new letter state
     */
    public void SetStateLetter(string letterPicked, int letterValue)
    {
        // Set correct state
        eState = eSetupPiece_State.eSTATE_LETTER;

        // Reset letter tile and setup
        letterTile.ResetLetterTile();
        // The tile is reset first so the sprite, color and input return to defaults before the new
        // letter is shown.
        letterTile.SetupLetterTile(letterPicked, letterValue);
    }

    /*
     * SetStateLetterUsed
     *
     * This will set the setupPiece to the letter used state.
     */
    public void SetStateLetterUsed(ScoreAreaTileController scoreAreaTileController)
    {
        eState = eSetupPiece_State.eSTATE_LETTER_USED;
        // The scoreAreaTileController argument is not used in this method.
        letterTile.HideLetterTile();

        // Fire of the event
        if (eventSetupPieceStateChanged != null)
        {
            eventSetupPieceStateChanged(this);
        }
    }

    /*
     * ReturnStateLetter
     *
     * This will return it back to a clean tile state, the way it originally were.
     */
    public void ReturnStateLetter()
    {
        // Set correct state
        eState = eSetupPiece_State.eSTATE_LETTER;
        letterTile.ShowLetterTile();
        if (eventSetupPieceStateChanged != null)
        {
            eventSetupPieceStateChanged(this);
        }
    }

    /*
     * SetStateShattering
     *
     * This will set the setupPiece to the shattering state.
     */
    public void SetStateShattering()
    {
        // Only a piece showing a live letter spawns a shatter helper. Every other state falls back
        // to clean, which also hides the tile and raises the event.
        if (eState == eSetupPiece_State.eSTATE_LETTER)
        {
            SpawnHelperController.Instance.SpawnLetterTileHelper(this, false, true, false);
            
            // Hide the letter tile
            letterTile.HideLetterTile();
            
            eState = eSetupPiece_State.eSTATE_SHATTER;
            if (eventSetupPieceStateChanged != null)
            {
                eventSetupPieceStateChanged(this);
            }
        }
        else
        {
            SetStateClean();
        }
    }

    /*
     * SetStatePassed
     *
     * This will set the tile to passed state if it's the right one.
     */
    public void SetStatePassed()
    {
        // Only a live letter can become passed. Any other state is cleaned instead, so calling
        // this on a used tile clears it.
        if (eState == eSetupPiece_State.eSTATE_LETTER)
        {
            eState = eSetupPiece_State.eSTATE_PASSED;
            if (eventSetupPieceStateChanged != null)
            {
                eventSetupPieceStateChanged(this);
            }
        }
        else
        {
            SetStateClean();
        }
    }
}
