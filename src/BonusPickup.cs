/*
 * Shows or hides a score-area tile's bonus pickup icon and tints it, driven by events from the
 * tile's ScoreAreaTileController that Start subscribes to. When the content flags change, it
 * builds a sprite name from the tile's bonus type, using the nubbin variant when the tile also
 * holds a hint or letter, and shows the object. When neither bonus flag is set, it hides the
 * object. Active-state changes tint the sprite and then repeat the content check, so the icon
 * stays in step with both kinds of change.
 */
using UnityEngine;

public class BonusPickup : MonoBehaviour 
{
    private const float CONST_SPARKLE_EFFECT_POSITION = 0.075f;
    private const float CONST_SPARKLE_EFFECT_DURATION = 0.5f;
    private const float CONST_SPARKLE_EFFECT_SHORT_DURATION = 0.3f;
    private const float CONST_ANIMATION_TIME = 0.5f;
	private const float CONST_DOWN_ANIMATION_TIME = 0.5f;

    private Vector3 CONST_SPARKLE_MAX_SIZE = new Vector3(2.5f, 2.5f, 1.0f);
    
    // "PUBLIC" vars
    /*
      * @desc		the bonus pickup sprite
      * @type		tk2dSprite
      */
	public tk2dSprite bonusPickupSprite = null;

	public Vector3 originalScale = Vector3.zero;
    /// <summary>
    /// Must be assigned before Start, because Start subscribes to its three events.
    /// </summary>
    public ScoreAreaTileController scoreAreaTileController = null;

    /// <summary>
    /// Holds the name of the last sprite chosen by the content-flag handler.
    /// </summary>
    public string pickupTextureName = string.Empty;

    #region MONOBEHAVIOUR_METHODS
    /*
  * @desc		Initialization
  * @return		void
  */
    void Start()
    {
	    originalScale = transform.localScale;

        // scoreAreaTileController must be assigned in the scene, or Start fails here before
        // subscribing.
        scoreAreaTileController.onScoreAreaTileContentFlagChanged += OnScoreAreaTileContentFlagChanged;
        scoreAreaTileController.onScoreAreaTileActiveStateChanged += OnScoreAreaTileActiveStateChanged;
        scoreAreaTileController.onScoreAreaTileScoreExplosion += OnScoreAreaTileScoreExplosionEvent;

        // Initialize ITween objects
        iTween.Init(gameObject);
    }
    /*
  * @desc		Update ever frame
  * @return		void
  */
    void Update()
    {
      
    }
    #endregion

    #region EVENT_LISTENERS
    void OnScoreAreaTileContentFlagChanged()
    {
        GlobalReferences.BonusPickupType bonusPickType = scoreAreaTileController.bonusType;
        
        bool tileHasBonus = scoreAreaTileController.ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_BONUS);
        bool tileHasBonusSpawn = scoreAreaTileController.ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_BONUS_SPAWN);
        // If a bonus flag is set but the bonus type is None, neither branch below changes anything
        // and the object keeps its current visibility.
        if (tileHasBonus || tileHasBonusSpawn)
        {
            if (bonusPickType != GlobalReferences.BonusPickupType.BonusPickupType_None)
            {
                string bonusPickupString = string.Empty;

                bool tileHasHint = scoreAreaTileController.ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_HINT);
                bool tileHasLetter = scoreAreaTileController.ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER);
                if (tileHasHint == false && tileHasLetter == false)
                {
                    bonusPickupString = GlobalReferences.GetBonusPickupSpriteName(bonusPickType, GlobalReferences.BonusPickupSpriteType.BonusPickupSpriteType_ScoreArea);
                }
                else if (tileHasLetter == true || tileHasHint == true) // sprite for hint and letter bonus pickup are the same
                {
                    // This branch is reached whenever a hint or letter flag is set, and both use
                    // the nubbin sprite.
                    bonusPickupString = GlobalReferences.GetBonusPickupSpriteName(bonusPickType, GlobalReferences.BonusPickupSpriteType.BonusPickupSpriteType_ScoreAreaNubbin);
                }

                pickupTextureName = bonusPickupString;
                bonusPickupSprite.spriteId = bonusPickupSprite.GetSpriteIdByName(pickupTextureName);
			    // The second argument is passed as true to both ShowGameObjectAndChildren here and
			    // HideGameObjectAndChildren below.
			    Util.Instance.ShowGameObjectAndChildren(this.gameObject, true);
		    }
	    }

        if (tileHasBonus == false && tileHasBonusSpawn == false)
        {
            Util.Instance.HideGameObjectAndChildren(this.gameObject, true);
        }
    }

    void OnScoreAreaTileActiveStateChanged(ScoreAreaTileController.eScoreAreaTileActiveState oldState, ScoreAreaTileController.eScoreAreaTileActiveState newState)
    {
        // The tint is set first, and then the content check re-picks the sprite and visibility for
        // the new state.
        this.SetActiveState(oldState, newState);

        // this is to refresh the nubbin image based on the tile content flag
        OnScoreAreaTileContentFlagChanged();
    }
    #endregion

    #region PUBLIC_METHODS
    void SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState oldState, ScoreAreaTileController.eScoreAreaTileActiveState newState)
    {
        // These four states give the normal white tint and CANCELLING gives grey. Any other state
        // leaves the current colour as it was.
        if (newState == ScoreAreaTileController.eScoreAreaTileActiveState.STATE_FALLING ||
            newState == ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN ||
            newState == ScoreAreaTileController.eScoreAreaTileActiveState.STATE_SCORING ||
            newState == ScoreAreaTileController.eScoreAreaTileActiveState.STATE_SPAWNING)
        {
            bonusPickupSprite.color = Color.white;
        }
        else if (newState == ScoreAreaTileController.eScoreAreaTileActiveState.STATE_CANCELLING)
        {
            bonusPickupSprite.color = Color.grey;
        }
    }
    #endregion

    #region EVENT_SOCRE_EXPLOSION
    public void OnScoreAreaTileScoreExplosionEvent(ScoreAreaTileController tileController)
    {

    }
    #endregion

    #region PRIVATE_METHODS
    public void Reset()
    {
        // Hides this object and its children through the same helper as the no-bonus case.
        Util.Instance.HideGameObjectAndChildren(this.gameObject, true);
    }
    #endregion
}
