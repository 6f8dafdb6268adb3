/*
 * Drives one score-area bonus pickup through its entry animation, from an offscreen point or a
 * bonus-line position to a target. The root object slides to the target while the child sprite
 * hops, grows and shrinks, the glow fades, and a ghost trail is spawned on a timer from Update.
 * When the slide ends, the completion event is raised. A bonus-line spawn also listens to that
 * line: if the line is blocked the failure event is raised, and the collapse-submit event can end
 * the entry early. Reset undoes all of this and runs again on each game-session init.
 */
using UnityEngine;

public class BonusPickupSpawnHelper : MonoBehaviour 
{
	private const float GHOST_DISPLAY_RATE = 0.075f;
	private const float GHOST_INIT_ALPHA = 0.7f;
	private const float GHOST_FADE_RATE = 0.20f;
	private const float GHOST_DELAY_TIME = 0.05f;
	
	public tk2dSprite bonusPickupSprite;
	public tk2dSprite bonusGlowSprite;
	/// <summary>
	/// Root local scale captured in Start; the entry animation and Reset scale relative to it.
	/// </summary>
	public Vector3 originalScale;
	
	public GlobalReferences.BonusPickupType bonusPickupType = GlobalReferences.BonusPickupType.BonusPickupType_None;
	public GameBoardBonusLines bonusLineReference = null;
	
	private bool ghostEnabled = false;
	/// <summary>
	/// Seconds gathered toward the next ghost; a negative value stops Update from spawning ghosts.
	/// </summary>
	private float ghostDeltaTime = -1f;
	
	public delegate void OnBonusSpawnHelperCompleteSpawning_EventHandler(BonusPickupSpawnHelper bonusHelper);
	public event OnBonusSpawnHelperCompleteSpawning_EventHandler onBonusSpawnHelperCompleteSpawning = null;
	
	public delegate void OnBonusSpawnHelperFailSpawning_EventHandler(BonusPickupSpawnHelper bonusHelper);
	public event OnBonusSpawnHelperFailSpawning_EventHandler onBonusSpawnHelperFailSpawning = null;
	
	void Start () 
	{
		// Read before any entry runs, so it must hold the prefab's resting scale.
		originalScale = transform.localScale;
		GameDataController.Instance.eventInitializeGameSessionData += new GameDataController.EventInitializeGameSessionData_EventHandler(cbInitializeGameSessionData);
		iTween.Init(this.gameObject);
		
		this.bonusLineReference = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Leftover time is carried rather than zeroed, so ghosts keep an average 0.075 s spacing.
		// At about 0.016 s per frame, five frames reach 0.08: one ghost is spawned and 0.005 is
		// kept. Spawning goes on after the slide ends, until Reset sets the timer back to -1.
		if (ghostDeltaTime >= 0f)
		{
			ghostDeltaTime += Time.deltaTime;
			if (ghostDeltaTime >= GHOST_DISPLAY_RATE)
			{
				ghostDeltaTime -= GHOST_DISPLAY_RATE;
				SpawnHelperController.Instance.SpawnGhostTrailHelper(this.bonusPickupSprite, GHOST_INIT_ALPHA, GHOST_FADE_RATE, GHOST_DELAY_TIME);
			}
		}
	}
	
	public void cbInitializeGameSessionData()
	{
		Reset();
	}
	
	public void InitializeBonusPickupFromOffscreen(GlobalReferences.BonusPickupType type, Vector3 targetPosition)
	{
		// A None type is ignored, leaving the helper untouched and its events never raised.
		if (type != GlobalReferences.BonusPickupType.BonusPickupType_None)
		{
			bonusPickupType = type;
			
			Vector3 sourcePosition = ScoreAreaBonusController.Instance.GetOffscreenSpawnPosition();
			coInitializeBonusPickupEntryOntoScoreArea(sourcePosition, targetPosition);
		}
	}
	
	public void InitializeBonusPickupFromSetupPiece(GameBoardSetupPiece setupPiece, GameBoardBonusLines bonusLine, GlobalReferences.BonusPickupType type, Vector3 targetPosition)
	{
	}
	
	public void InitializeBonusPickupFromBonusLine(GameBoardBonusLines bonusLine, GlobalReferences.BonusPickupType type, Vector3 sourcePosition, Vector3 targetPosition)
	{
		if (type != GlobalReferences.BonusPickupType.BonusPickupType_None)
		{
			bonusPickupType = type;
			bonusLineReference = bonusLine;
			// Removing a freshly built delegate later still works, because delegate equality
			// compares target and method. This subscription stays in place after a successful
			// entry; only the blocked path and Reset remove it.
			bonusLineReference.eventBonusLineBlocked += new GameBoardBonusLines.EventBonusLineBlocked_EventHandler(cbBonusLineBlocked);
			GameDataController.Instance.eventSubmitCollapseHelpers += new GameDataController.EventSubmitCollapseHelpers_EventHandler(cbSubmitCollapseHelpers);
			
			// The entry method replaces the spawn z with the target z, so the target's shift is
			// what sets the depth.
			sourcePosition.z -= 50f;
			targetPosition.z -= 50f;
			coInitializeBonusPickupEntryOntoScoreArea(sourcePosition, targetPosition);
		}
	}
	
	/// <summary>
	/// Called when the watched line is blocked mid-entry. It drops both subscriptions, then reports
	/// failure.
	/// </summary>
	private void cbBonusLineBlocked(GameBoardBonusLines bonusLine)
	{
		GameDataController.Instance.eventSubmitCollapseHelpers -= new GameDataController.EventSubmitCollapseHelpers_EventHandler(cbSubmitCollapseHelpers);
		if (bonusLineReference != null)
		{
			bonusLineReference.eventBonusLineBlocked -= new GameBoardBonusLines.EventBonusLineBlocked_EventHandler(cbBonusLineBlocked);
		}
		
		if (this.onBonusSpawnHelperFailSpawning != null)
		{
			this.onBonusSpawnHelperFailSpawning(this);
		}
	}
	
	/// <summary>
	/// Raising the start point by half POWERUP_SPAWN_Y_RANGE and copying the target's z leaves diff
	/// with no z part, so the root slide stays flat. Every tween shares one name and one duration
	/// base. The child sprite rises for half the jump time, then falls and moves 2 units in z in
	/// the second half. It scales to 2.5 times originalScale and back over the same halves, while
	/// the root moves linearly for the full time. Only the root slide has an oncomplete handler.
	/// </summary>
	public void coInitializeBonusPickupEntryOntoScoreArea(Vector3 spawnPosition, Vector3 targetPosition)
	{
		spawnPosition.y += GlobalReferences.POWERUP_SPAWN_Y_RANGE / 2f;
		spawnPosition.z = targetPosition.z;
		
		gameObject.transform.position = spawnPosition;
		
		// The root starts at 1.5 times its stored scale. Reset puts it back to originalScale.
		gameObject.transform.localScale = originalScale * 1.5f;
		
		Vector3 diff = targetPosition - spawnPosition;
		
		iTween.MoveBy(bonusPickupSprite.gameObject, iTween.Hash("name", "initBonusPickupDummy", "y", GlobalReferences.CONST_TILE_PREVIEW_MOVE, "time", GlobalReferences.CONST_TILE_JUMP_TIME / 2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeOutQuad ) );
		iTween.MoveBy(bonusPickupSprite.gameObject, iTween.Hash("name", "initBonusPickupDummy", "y", -GlobalReferences.CONST_TILE_PREVIEW_MOVE, "time", GlobalReferences.CONST_TILE_JUMP_TIME / 2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", GlobalReferences.CONST_TILE_JUMP_TIME / 2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeInQuad ) );
		iTween.MoveBy(bonusPickupSprite.gameObject, iTween.Hash("name", "initBonusPickupDummy", "z", -2f, "time", GlobalReferences.CONST_TILE_JUMP_TIME / 2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", GlobalReferences.CONST_TILE_JUMP_TIME / 2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeInQuad ) );
		
		iTween.ScaleTo(bonusPickupSprite.gameObject, iTween.Hash("name", "initBonusPickupDummy", "scale", originalScale * 2.5f, "time", GlobalReferences.CONST_TILE_JUMP_TIME * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeOutQuad ) );
		iTween.ScaleTo(bonusPickupSprite.gameObject, iTween.Hash("name", "initBonusPickupDummy", "scale", originalScale, "time", GlobalReferences.CONST_TILE_JUMP_TIME * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", GlobalReferences.CONST_TILE_JUMP_TIME * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeInQuad ) );
		
		// Sprite names come from the pickup type, so bonusPickupType must be set before this runs.
		bonusPickupSprite.spriteId = bonusPickupSprite.GetSpriteIdByName( GlobalReferences.GetBonusPickupSpriteName(bonusPickupType,GlobalReferences.BonusPickupSpriteType.BonusPickupSpriteType_ScoreArea) );
		bonusPickupSprite.renderer.enabled = true;
		
		// iTween sends the glow's 0.8 to 0 alpha value to OnUpdateTweenAlpha on the glow object.
		iTween.ValueTo(bonusGlowSprite.gameObject, iTween.Hash("name", "initBonusPickupDummy", "from", 0.8f, "to", 0f, "time", GlobalReferences.CONST_TILE_JUMP_TIME / 2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeInExpo, "onupdate","OnUpdateTweenAlpha" ) );
		
		this.bonusGlowSprite.spriteId = this.bonusPickupSprite.GetSpriteIdByName( GlobalReferences.GetBonusPickupSpriteName(this.bonusPickupType,GlobalReferences.BonusPickupSpriteType.BonusPickupSpriteType_ScoreAreaGlow) );
		this.bonusGlowSprite.renderer.enabled = true;
		
		EnableGhosting(true);
		
		iTween.MoveBy(this.gameObject, iTween.Hash("name", "initBonusPickupDummy", "amount", diff, "time", GlobalReferences.CONST_TILE_JUMP_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.linear, "oncomplete", "OnBonusPickupSpawnHelperInitializeComplete" ) );
	}
	
	/// <summary>
	/// Only a false-to-true switch resets the timer. Turning it off does not touch ghostDeltaTime,
	/// so Reset clears that timer itself.
	/// </summary>
	private void EnableGhosting(bool enabled)
	{
		if (!this.ghostEnabled && enabled)
		{
			// Setting the timer to the full interval makes the very next Update spawn a ghost.
			this.ghostDeltaTime = GHOST_DISPLAY_RATE; // start spawning the ghosts right away
		}
		
		this.ghostEnabled = enabled;
	}
	
	/// <summary>
	/// A collapse submit ends a bonus-line entry before its tween finishes.
	/// </summary>
	private void cbSubmitCollapseHelpers()
	{
		this.OnBonusPickupSpawnHelperInitializeComplete();
	}
	
	/// <summary>
	/// Reached from the root slide's oncomplete handler or from a collapse submit. Each path
	/// removes the collapse subscription before reporting.
	/// </summary>
	private void OnBonusPickupSpawnHelperInitializeComplete()
	{
		GameDataController.Instance.eventSubmitCollapseHelpers -= new GameDataController.EventSubmitCollapseHelpers_EventHandler(cbSubmitCollapseHelpers);
		
		if (onBonusSpawnHelperCompleteSpawning != null)
		{
			onBonusSpawnHelperCompleteSpawning(this);
		}
	}
	
	/// <summary>
	/// Clears subscriptions, timers, tweens, visibility and listeners so the pooled helper can be
	/// reused. It runs on session init and whenever callers reset the helper.
	/// </summary>
	public void Reset()
	{
		if (bonusLineReference != null)
		{
			bonusLineReference.eventBonusLineBlocked -= cbBonusLineBlocked;
		}
		GameDataController.Instance.eventSubmitCollapseHelpers -= new GameDataController.EventSubmitCollapseHelpers_EventHandler(cbSubmitCollapseHelpers);
		
		this.ghostDeltaTime = -1f;
		EnableGhosting(false);
		
		this.bonusLineReference = null;
		this.bonusPickupType = GlobalReferences.BonusPickupType.BonusPickupType_None;
		
		// Stops the entry tweens on the root and on the child sprites.
		iTween.Stop( this.gameObject);
		iTween.Stop( this.bonusPickupSprite.gameObject);
		iTween.Stop( this.bonusGlowSprite.gameObject);
		
		// Parks the root at the same offscreen point that off-screen entries start from.
		this.gameObject.transform.position = ScoreAreaBonusController.Instance.GetOffscreenSpawnPosition();
		
		this.gameObject.transform.localScale = this.originalScale;
		
		this.gameObject.transform.rotation = Quaternion.identity;
		
		this.bonusPickupSprite.renderer.enabled = false;
		this.bonusPickupSprite.transform.localPosition = Vector3.zero;
		
		this.bonusGlowSprite.renderer.enabled = false;

		// Dropping the listeners stops any caller from a previous use hearing this helper's next
		// entry.
		this.onBonusSpawnHelperCompleteSpawning = null;
		this.onBonusSpawnHelperFailSpawning = null;
	}
}
