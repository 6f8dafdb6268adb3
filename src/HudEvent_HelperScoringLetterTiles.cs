/*
 * Mirrors one scored letter tile at that tile's position so its scoring can be animated over it.
 * Initialize copies the tile's sprite, letter and value text, picks which bonus to present, and
 * takes ownership of a scoring and a shatter particle system from GameHudController. The scoring
 * sequence then calls the particle, glow and hide methods. Reset stops tweens, hides every piece
 * and destroys the particle systems. It has to run before Initialize reuses the helper, because
 * Initialize only ever sets the glow flags and never clears them.
 */
using UnityEngine;

// Class to assist in dealing with the letter tile score presentation
public class HudEvent_HelperScoringLetterTiles : MonoBehaviour {
    public ParticleSystem scoringParticles = null;
    public ParticleSystem shatterParticles = null;
    public tk2dSprite bonusSprite = null;
    public tk2dSprite bonusGlowSprite = null;
    public tk2dSprite letterTileSprite = null;
    public tk2dSprite letterGlowSprite = null;
    public tk2dTextMesh letterLabel = null;
    public tk2dTextMesh valueLabel = null;
    /// <summary>
    /// Tell GlowLetterTile which glow to fade in; each Initialize sets exactly one of them to true,
    /// and Reset clears both.
    /// </summary>
    private bool letterGlow = false;
    private bool bonusGlow = false;
    /// <summary>
    /// Bonus resolved by Initialize; it drives the sprite name lookups and the particle system
    /// lookup.
    /// </summary>
    private GlobalReferences.BonusPickupType bonusType = GlobalReferences.BonusPickupType.BonusPickupType_None;

    // Use this for initialization
    private void Start () {
        iTween.Init(bonusSprite.gameObject);
        iTween.Init(bonusGlowSprite.gameObject);
        iTween.Init(letterTileSprite.gameObject);
        iTween.Init(letterGlowSprite.gameObject);
        Reset();
    }
    
    // Reset all the settings
    public void Reset() {
        iTween.Stop(bonusSprite.gameObject);
        iTween.Stop(bonusGlowSprite.gameObject);
        iTween.Stop(letterTileSprite.gameObject);
        iTween.Stop(letterGlowSprite.gameObject);
        
        letterGlow = false;
        bonusGlow = false;
        // The glows start fully transparent so GlowLetterTile's 0 to 0.3 alpha tween fades them in
        // from nothing.
        Color invisible = Color.white;
        invisible.a = 0.0f; 
        letterGlowSprite.color = invisible;
        bonusGlowSprite.color = invisible;
        
        bonusSprite.renderer.enabled = false;
        bonusGlowSprite.renderer.enabled = false;
        letterTileSprite.renderer.enabled = false;
        letterGlowSprite.renderer.enabled = false;
        letterLabel.renderer.enabled = false;
        valueLabel.renderer.enabled = false;

        // Delete any live particle systems in this system
        if (scoringParticles != null) {
            Destroy(scoringParticles.gameObject);
            scoringParticles = null;
        }
        if (shatterParticles != null) {
            Destroy(shatterParticles.gameObject);
            shatterParticles = null;
        }
    }
        
    // Initialize from the score area tile
    public void Initialize(ScoreAreaTileController scoreAreaTile) {
        // Moves onto the tile in x and y but keeps this helper's own z, so its depth against the
        // rest of the HUD is unchanged.
        Vector3 p = scoreAreaTile.transform.position;
        p.z = this.gameObject.transform.position.z;
        this.gameObject.transform.position = p;
        
        // Setup the bonus's sprite
        bonusSprite.spriteId = scoreAreaTile.bonusPickup.bonusPickupSprite.spriteId;
        
        // Setup letter tile, letter label, letter value label
        letterTileSprite.spriteId = scoreAreaTile.scoreAreaTile.letterTileSprite.spriteId;
        letterLabel.text = scoreAreaTile.scoreAreaTile.letterLabel.text;
        valueLabel.text = scoreAreaTile.scoreAreaTile.letterValueLabel.text;
        letterLabel.Commit();
        valueLabel.Commit();
        
        // Show glow!        
        GlobalReferences.BonusPickupType currentWordBonus = scoreAreaTile.wordBonusType;
        GlobalReferences.BonusPickupType currentBonus = scoreAreaTile.bonusType;
        GlobalReferences.BonusPickupCategory bonusTileType = GlobalReferences.GetBonusCategoryType(currentBonus);
            
        // Determine which glow to show!
        if (currentBonus != GlobalReferences.BonusPickupType.BonusPickupType_None) {
            bonusGlow = true;
        }
        else {
            letterGlow = true;
        }
                        
        // Seemingly messy way to determine which bonus type to show!
        // Remember, bonus scores that have a 2nd category of score bonus
        // need to have that shown!
        if (bonusTileType == GlobalReferences.BonusPickupCategory.BonusPickupCategory_WordPointBonus) {
            if (currentWordBonus > currentBonus) {
                currentBonus = currentWordBonus;
            }
        }
        else {
            if (currentWordBonus != GlobalReferences.BonusPickupType.BonusPickupType_None && currentBonus == GlobalReferences.BonusPickupType.BonusPickupType_None) {
                currentBonus = currentWordBonus;
            }
        }

        if (currentBonus == GlobalReferences.BonusPickupType.BonusPickupType_None && currentWordBonus == GlobalReferences.BonusPickupType.BonusPickupType_None) {
            bonusType = GlobalReferences.BonusPickupType.BonusPickupType_None;
        }
        else {
            bonusType = currentBonus;
        }
        
        // Overwrites the sprite id copied from the tile earlier with one looked up by the resolved
        // bonus's letter tile name; the glow sprites are looked up the same way.
        letterTileSprite.spriteId = letterTileSprite.GetSpriteIdByName(GlobalReferences.GetBonusLetterTileSpriteName(bonusType));
        letterGlowSprite.spriteId = letterGlowSprite.GetSpriteIdByName(GlobalReferences.GetBonusPickupSpriteName(bonusType, GlobalReferences.BonusPickupSpriteType.BonusPickupSpriteType_ScoreAreaGlow));
        bonusGlowSprite.spriteId = letterGlowSprite.GetSpriteIdByName(GlobalReferences.GetBonusPickupSpriteName(bonusType, GlobalReferences.BonusPickupSpriteType.BonusPickupSpriteType_ScoreAreaNubbin_Glow));
        
        // Get particle systems
        scoringParticles = GameHudController.Instance.GetParticleSystemFromBonusType(bonusType, GameHudController.GameHudParticleType.ePARTICLE_LETTER_TILE_SCORING);
        shatterParticles = GameHudController.Instance.GetParticleSystemFromBonusType(bonusType, GameHudController.GameHudParticleType.ePARTICLE_SHATTER_SCORING);
        
        scoringParticles.transform.parent = this.gameObject.transform;
        shatterParticles.transform.parent = this.gameObject.transform;
        
        Vector3 pos = this.gameObject.transform.position;
        // The particles are offset 4 units along negative z from the helper.
        pos.z += -4f;
        
        scoringParticles.transform.position = pos;
        shatterParticles.transform.position = pos;

        #region Word Mult bonus hack!
        // Super hack because bonus score pos screens (red)
        // are to show up on top of the scoregems in the score
        // area...
        if (scoreAreaTile.bonusType != GlobalReferences.BonusPickupType.BonusPickupType_None) {
            bonusSprite.renderer.enabled = true; 
        }
        letterTileSprite.renderer.enabled = true;
        letterLabel.renderer.enabled = true;
        valueLabel.renderer.enabled = true;
        #endregion 

    }

    // Show & play the scoring particle system
    public void EnableScoringPresentationParticles() {
        // Null before Initialize or after Reset, in which case nothing plays.
        if (scoringParticles != null) {
            scoringParticles.enableEmission = true;
            scoringParticles.Play();
        }
    }
    
    // Show & play the breaking pieces particle system
    public void EnableShatteringPresentationParticles() {
        // Clears the scoring particles already alive so they don't linger while the shatter plays.
        if (scoringParticles != null) {
            scoringParticles.Clear();
        }
        
        if (shatterParticles != null) {
            shatterParticles.enableEmission = true;
            shatterParticles.Play();
        }
    }
    
    // Tween letter tile glow
    public void GlowLetterTile(float time, float delay) {
        // Fades the chosen glow from alpha 0 to 0.3 after the delay. The onupdate message is sent
        // to the glow sprite's own object, which needs an OnUpdateTweenAlpha receiver such as
        // ScalableHudEventSprite.
        if (letterGlow) {
            letterGlowSprite.renderer.enabled = true;
            iTween.ValueTo(letterGlowSprite.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 0.0f, "to", 0.3f, "time", time, "delay", delay, "easetype", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
        }
        
        if (bonusGlow) {
            bonusGlowSprite.renderer.enabled = true;
            iTween.ValueTo(bonusGlowSprite.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 0.0f, "to", 0.3f, "time", time, "delay", delay, "easetype", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));           
        }
    }
    
    // Hide letter tile
    public void HideLetterTile() {
        Util.Instance.HideGameObjectAndChildren(letterTileSprite.gameObject, true);
        Util.Instance.HideGameObjectAndChildren(bonusSprite.gameObject, true);
    }
}
