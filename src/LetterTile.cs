using UnityEngine;

/* LetterTile class is meant to represent an instance of a tile on the board, for games played on
 * spif board tiles.
 */
public class LetterTile : MonoBehaviour
{
    public delegate void EventLetterTileClicked_EventHandler(LetterTile letterTile);
    public event EventLetterTileClicked_EventHandler eventLetterTileClicked;

    public delegate void EventLetterTilePressed_EventHandler(LetterTile letterTile);
    public event EventLetterTilePressed_EventHandler eventLetterTilePressed;

    public delegate void EventLetterTileCancelled_EventHandler(LetterTile letterTile);
    public event EventLetterTileCancelled_EventHandler eventLetterTileCancelled;

    public string characterString = "A";
    public int letterValue = 1;

    public tk2dButton buttonInstance;
    public tk2dSprite buttonSprite;
    public tk2dTextMesh letterTextMesh;
    public tk2dTextMesh letterValueTextMesh;

    public GameBoardSetupPiece setupPiece;

    public const string LETTER_TILE_SPRITE = "letter_tile_yellow";
    public const string LETTER_TILE_SPRITE_HIGHLIGHT = "letter_tile_yellow_highlight";

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
        iTween.Init(gameObject);

        // Button callbacks are attached in Start, so buttonInstance must be assigned in the scene
        // before then.
        buttonInstance.onButtonPressed += OnButtonPressed;
        buttonInstance.onButtonClicked += OnButtonClicked;
        buttonInstance.onButtonCancelled += OnButtonCancelled;
    }

    // Use this for initialization
    public void Initialize()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /*
     * ResetLetterTile
     *
     * This will reset the letter tile to the default type and visible state.
     */
    public void ResetLetterTile()
    {
        // Setup default back ground to tile for the letter
        buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(LETTER_TILE_SPRITE);
        buttonSprite.color = Color.white;

        buttonInstance.enabled = true;
        // Enable and disableOverride are set as a pair here and in EnableInput, so both must
        // change together.
        buttonInstance.disableOverride = false;
        ShowLetterTile();
    }

    /*
     * SetupLetterTile
     *
     * This will setup the letter tile with the requested parameters.
     */
    public void SetupLetterTile(string letterToUse, int score)
    {
        characterString = letterToUse;
        letterValue = score;

        // Setup the letter mesh + score value
        letterTextMesh.text = characterString;
        letterValueTextMesh.text = letterValue.ToString();
        // The text meshes do not show new text until Commit is called.
        letterTextMesh.Commit();
        letterValueTextMesh.Commit();

        ShowLetterTile();
    }

    /*
     * EnableInput
     *
     * This will enable/disable the letter based on the input from the setup.
     */
    public void EnableInput(bool enable)
    {
        buttonInstance.enabled = enable;
        // A disabled tile is tinted grey and an enabled tile white, so enabling a tile also
        // removes any other tint.
        buttonInstance.disableOverride = !enable;
        if (!enable)
        {
            buttonSprite.color = Color.grey;
        }
        else
        {
            buttonSprite.color = Color.white;
        }
    }

    /*
     * OnButtonCancelled
     *
     * This will check the game mode and handle it via a callback while reseting the tile back to normal.
     */
    public void OnButtonCancelled()
    {
        // Reset normal sprite
        buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(LETTER_TILE_SPRITE);

        // Inform interested parties
        if (eventLetterTileCancelled != null)
        {
            eventLetterTileCancelled(this);
        }
    }

    /*
     * OnButtonPressed
     *
     * This will show that we are pushing the button through the highlihgted sprite.
     */
    public void OnButtonPressed()
    {
        // The highlight sprite stays until the press is cancelled or completed, and both of those
        // paths restore LETTER_TILE_SPRITE.
        buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(LETTER_TILE_SPRITE_HIGHLIGHT);

        // Inform interested parties
        if (eventLetterTilePressed != null)
        {
            eventLetterTilePressed(this);
        }
    }

    /*
     * OnButtonClicked
     *
     * This will hide the letter tile and reset the sprite on a button click.
     */
    public void OnButtonClicked()
    {
        // Reset normal sprite
        buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(LETTER_TILE_SPRITE);

        // Hide the letter tile on a click
        HideLetterTile();

        // Inform interested parties
        if (eventLetterTileClicked != null)
        {
            eventLetterTileClicked(this);
        }
    }

    // Hides letter tile when it is picked up on gameboard
    public void HideLetterTile()
    {
        // Only the sprite object and its children are hidden; this component's own object stays
        // active, so the tile keeps receiving calls.
        Util.Instance.HideGameObjectAndChildren(buttonSprite.gameObject, true);
    }

    public void ShowLetterTile()
    {
        Util.Instance.ShowGameObjectAndChildren(buttonSprite.gameObject, true);
    }
}
