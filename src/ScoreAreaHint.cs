/*
 * Shows a hint on one score tile, driven by that tile's content-flag, active-state and explosion
 * events subscribed in Start. When FLAG_HINT is set it shows the letter of the original word at
 * the tile's index, fading the letter and tile in while a flash sprite scales, spins and fades.
 * Clearing the flag, an explosion, or moving offscreen, disabled or spawning removes it again.
 * hinted keeps the intro from replaying and chooses which path ResetForHint takes.
 */
using UnityEngine;

public class ScoreAreaHint : MonoBehaviour 
{
	
	public ScoreAreaTileController scoreAreaTileController;
	
	public tk2dSprite hintTileSprite;
	public tk2dSprite hintFlashHelper;
	public tk2dTextMesh hintLetter;
	
	public bool hinted;
	
	/// <summary>
	/// Captured in Start before any tween runs, so the flash scale always returns to this base.
	/// </summary>
	public Vector3 hintFlashHelperOriginalScale;

	void Awake() 
	{
	}
	
	void Start() 
	{	
		iTween.Init(gameObject);
		
		hintFlashHelperOriginalScale = hintFlashHelper.gameObject.transform.localScale;
		
		scoreAreaTileController.onScoreAreaTileContentFlagChanged += OnScoreAreaTileStateContentChangedEvent;
		scoreAreaTileController.onScoreAreaTileActiveStateChanged += OnScoreAreaTileActiveStateChangedEvent;
		scoreAreaTileController.onScoreAreaTileScoreExplosion += OnScoreAreaTileScoreExplosionEvent;
	}
	
	public void OnScoreAreaTileScoreExplosionEvent(ScoreAreaTileController tileController)
	{
		ResetForHint();
	}
	
	/// <summary>
	/// Runs on any content-flag change; InitializeForHint does nothing while hinted, so other flag
	/// changes do not restart the flash.
	/// </summary>
	public void OnScoreAreaTileStateContentChangedEvent()
	{
		bool hintFlag = scoreAreaTileController.ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_HINT);
		
		if (hintFlag)
		{
			InitializeForHint();
		}
		else if (!hintFlag)
		{
			Reset();
		}
	}
	
	/// <summary>
	/// Only hides the tile sprite's object; the letter and flash tweens are left alone.
	/// </summary>
	void OnScoreAreaTileActiveStateChangedEvent(ScoreAreaTileController.eScoreAreaTileActiveState currentState, ScoreAreaTileController.eScoreAreaTileActiveState newState)
	{
		if (newState == ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN
			|| newState == ScoreAreaTileController.eScoreAreaTileActiveState.STATE_DISABLED
			|| newState == ScoreAreaTileController.eScoreAreaTileActiveState.STATE_SPAWNING)
		{
			Util.Instance.HideGameObjectAndChildren(hintTileSprite.gameObject, true);
		}
	}
	
	private void InitializeForHint()
	{
		if (!hinted)
		{
			string hintWord = GameDataController.Instance.GetLetterFromOriginalWord(scoreAreaTileController.scoreTileIndex);
			hinted = true;
			
			hintLetter.text = hintWord;
			hintLetter.Commit();

			Color color = Color.white;
			color.a = 0f;
			hintLetter.color = color;
			hintTileSprite.color = color;
			hintFlashHelper.color = color;
			
			hintTileSprite.renderer.enabled = true;
			hintLetter.renderer.enabled = true;
			hintFlashHelper.renderer.enabled = true;
			
			// With T = EFFECT_HINT_FLASH_TIME × WORDWAYS_GAMESIM_ANIMATION_SPEED, the letter and
			// tile fade in over 2T, and the flash fades in over T and out over the next T. With T
			// = 0.5, the flash peaks at 0.5 s and the letter is fully shown at 1.0 s.
			iTween.ValueTo(hintLetter.gameObject,iTween.Hash("name","iTweenFlashHint","from",0.0f,"to",1.0f,"time",GlobalReferences.EFFECT_HINT_FLASH_TIME * 2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,"tween",iTween.EaseType.easeOutExpo,"onupdate","OnUpdateTweenAlpha"));
			iTween.ValueTo(hintTileSprite.gameObject,iTween.Hash("name","iTweenFlashHint","from",0.0f,"to",1.0f,"time",GlobalReferences.EFFECT_HINT_FLASH_TIME * 2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,"tween",iTween.EaseType.easeOutExpo,"onupdate","OnUpdateTweenAlpha"));
			
			iTween.ValueTo(hintFlashHelper.gameObject,iTween.Hash("name","iTweenFlashHint","from",0.0f,"to",1.0f,"time",GlobalReferences.EFFECT_HINT_FLASH_TIME  * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,"delay",0.0,"tween",iTween.EaseType.easeOutExpo,"onupdate","OnUpdateTweenAlpha"));
			iTween.ValueTo(hintFlashHelper.gameObject,iTween.Hash("name","iTweenFlashHint","from",1.0f,"to",0.0f,"time",GlobalReferences.EFFECT_HINT_FLASH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,"delay",GlobalReferences.EFFECT_HINT_FLASH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,"tween",iTween.EaseType.easeOutExpo,"onupdate","OnUpdateTweenAlpha"));
			
			//start scaled down
			hintFlashHelper.transform.localScale = hintFlashHelperOriginalScale * 0.5f;
			iTween.ScaleTo(hintFlashHelper.gameObject,iTween.Hash("name","iTweenFlashHint","scale", hintFlashHelperOriginalScale* 1.5f,"time",GlobalReferences.EFFECT_HINT_FLASH_TIME  * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,"delay",0.0,"tween",iTween.EaseType.easeOutExpo));
			iTween.ScaleTo(hintFlashHelper.gameObject,iTween.Hash("name","iTweenFlashHint","scale", hintFlashHelperOriginalScale * 1.0f,"time",GlobalReferences.EFFECT_HINT_FLASH_TIME  * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,"delay", GlobalReferences.EFFECT_HINT_FLASH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,"tween",iTween.EaseType.easeOutExpo));
			
			// Random.Range with int arguments excludes the max, so this gives 0 or 1 and picks
			// each spin direction equally. The spin is 60 to 180 degrees about z over 2T.
			int intToCheck = Random.Range(0, 2);
			float spinDirection = (intToCheck == 1) ? 1.0f : -1.0f;
			Vector3 rotateAmount = new Vector3(0, 0, Random.Range(60f, 180f) * spinDirection);
			iTween.RotateBy(hintFlashHelper.gameObject,iTween.Hash("name","iTweenFlashHint","amount",rotateAmount,"time",GlobalReferences.EFFECT_HINT_FLASH_TIME * 2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,"delay",0.0,"tween",iTween.EaseType.easeOutExpo));
			
			Util.Instance.ShowGameObjectAndChildren(hintTileSprite.gameObject, true);
		}
	}
	
	/// <summary>
	/// When hinted, it clears the flag and queues a near-instant fade to zero after
	/// EFFECT_HINT_FLASH_TIME, unscaled by animation speed. Otherwise it stops all tweens on the
	/// three objects, restores white and turns their renderers off. A second call therefore
	/// completes the hide that the first only fades.
	/// </summary>
	public void ResetForHint()
	{
		if (hinted)
		{
			hinted = false;
			
			iTween.ValueTo(hintLetter.gameObject,iTween.Hash("name","iTweenFlashHint","from",1.0f,"to",0.0f,"time",0.001f,"delay",GlobalReferences.EFFECT_HINT_FLASH_TIME,"tween",iTween.EaseType.easeOutExpo,"onupdate","OnUpdateTweenAlpha"));
			iTween.ValueTo(hintTileSprite.gameObject,iTween.Hash("name","iTweenFlashHint","from",1.0f,"to",0.0f,"time",0.001f,"delay",GlobalReferences.EFFECT_HINT_FLASH_TIME,"tween",iTween.EaseType.easeOutExpo,"onupdate","OnUpdateTweenAlpha"));
		}
		else
		{
			//disable
			iTween.Stop(hintLetter.gameObject);
			iTween.Stop(hintTileSprite.gameObject);
			
			iTween.Stop(hintFlashHelper.gameObject);
			
			hintLetter.color = Color.white;
			hintTileSprite.color = Color.white;
			hintFlashHelper.color = Color.white;
			
			hintLetter.renderer.enabled = false;
			hintTileSprite.renderer.enabled = false;
			hintFlashHelper.renderer.enabled = false;
		}
	}
	
	public void Reset()
	{
		ResetForHint();
		Util.Instance.HideGameObjectAndChildren(hintTileSprite.gameObject, true);
	}
}
