/*
 * Animates one bonus line on the game board by swapping sprites on three tk2d sliced sprites and
 * tweening their alpha with iTween. Awake hooks the GameDataController initialization events. Core
 * initialization then subscribes to the linked GameBoardBonusLines, whose cleared, flashed and
 * blocked events each stop all three path coroutines and start ActivatePath, coFlashPath or
 * DeactivatePath. _bonusLine shows the settled state, _transitionBonusLine carries the short
 * pulses and _glowLine the glow. Depth lives in _pathControl's local z, and every duration is
 * multiplied by GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED.
 */
using System;
using System.Collections;
using UnityEngine;

public class BonusLine : MonoBehaviour
{
	// "PUBLIC" vars
	public enum BONUS_LINE_SORTING
	{
		/// <summary>
		/// Values run front to back. SetArrowDepthPosition turns a lower value into a more negative
		/// local z, so the order of members matters.
		/// </summary>
		SORT_LAYER_FRONT = 0,
		SORT_LAYER_2 = 1,
		SORT_LAYER_3 = 2,
		SORT_LAYER_4 = 3,
		SORT_LAYER_5 = 4,
		SORT_LAYER_BACK = 5
	};

	/// <summary>
	/// Used twice: for the alpha fade-in in coInitializeBonusLine and for the fly-off move and wait
	/// in coExplodePath.
	/// </summary>
	public const float MOVE_INTO_SCREEN_TIME = 1.5f;
	public const float INITIALIZATION_FLASH_TIME = 0.2f;
	public const float INITIALIZATION_FLASH_RESUME_TIME = 0.2f;
	public const float FLASH_TIME = 0.2f;
	public const float FLASH_RESUME_TIME = 0.3f;
	public const float ACTIVATION_TIME = 1f;
	public const float ACTIVATION_RESUME_TIME = 1f;
	public const float GLOW_TIME = 0.5f;
	public const float GLOW_DELAY_TIME = 0.2f;
	public const float GLOW_RESUME_TIME = 0.5f;
	public const float CANCEL_TIME = 0.5f;
	public const float PATH_DEFAULT_ALPHA = 0.5f;
	/// <summary>
	/// With these values, layers FRONT, 2, 3, 4 and 5 map to z -10, -8, -6, -4 and -2. BACK is
	/// fixed at -1 rather than the formula's 0.
	/// </summary>
	public const float BONUS_LINE_Z_DELTA = 2.0f;
	public const float BONUS_LINE_Z_FRONT = -10.0f;
	public const float BONUS_LINE_Z_BACK = -1.0f;
	
	/// <summary>
	/// These are fly-off targets for coExplodePath, which picks one at random. The array needs at
	/// least one entry, because Random.Range(0, 0) returns 0 and indexing an empty array throws.
	/// </summary>
	public GameObject[] _spawnPositions;
	/// <summary>
	/// Its local z holds the depth layer, and coExplodePath moves it away. ResetToDefaultState puts
	/// it back at the local origin with unit scale.
	/// </summary>
	public GameObject _pathControl = null;
	
	// bonus lines
	public bool flatBonusLine = false;
	/// <summary>
	/// Set true when coInitializeBonusLine starts. Set false when the fly-off wait ends or on
	/// reset.
	/// </summary>
	public bool onScreen = false;
	/// <summary>
	/// True after a cleared event, false after a flashed or blocked one. ExplodeBonusLine checks
	/// the board's own bonusLineCleared, not this field.
	/// </summary>
	bool bonusLineCleared = false;
	
	/// <summary>
	/// Written only by SetArrowDepthPosition. MoveForward and MoveBack step from this value.
	/// </summary>
	public BONUS_LINE_SORTING zBonusLineDepth = BONUS_LINE_SORTING.SORT_LAYER_BACK;
	public Vector3 originalScale;
	
	/// <summary>
	/// Must be assigned before the core-initialization event fires, because that handler subscribes
	/// to this object's events.
	/// </summary>
	public GameBoardBonusLines gameBoardBonusLine = null;
	
	public tk2dSlicedSprite _transitionBonusLine;
	public tk2dSlicedSprite _bonusLine;
	public tk2dSlicedSprite _glowLine;
		
	#region MONOBEHAVIOUR_METHODS
	void Awake()
	{
		// GameDataController.Instance must already exist at Awake. The two handlers later run in
		// whatever order GameDataController raises its events.
		GameDataController.Instance.eventInitializeCoreGameplayControllers += new GameDataController.EventInitializeCoreGameplayControllers_EventHandler(cbInitializeCoreGameplayControllers);
		GameDataController.Instance.eventInitializeGameSessionData += new GameDataController.EventInitializeGameSessionData_EventHandler(cbInitializeGameSessionData);
	}
	
	private void cbInitializeCoreGameplayControllers()
	{
		iTween.Init(gameObject);
		
		// Each board event restarts one path coroutine on this line, so the three event handlers
		// share the same stop-then-start pattern.
		gameBoardBonusLine.eventBonusLineCleared += new GameBoardBonusLines.EventBonusLineCleared_EventHandler(OnBonusLineCleared);
		gameBoardBonusLine.eventBonusLineFlashed += new GameBoardBonusLines.EventBonusLineFlashed_EventHandler(OnBonusLineFlashed);
		gameBoardBonusLine.eventBonusLineBlocked += new GameBoardBonusLines.EventBonusLineBlocked_EventHandler(OnBonusLineBlocked);
	}
	
	private void cbInitializeGameSessionData()
	{
		ResetToDefaultState();
	}
	
	void Update()
	{
	}
	#endregion
	
	#region PUBLIC_METHODS
	
	/// <summary>
	/// StopCoroutine with a string halts only coroutines that were started by name, which is how
	/// every coroutine in this class is started. The tweens are stopped separately because they
	/// keep running after their coroutine has ended.
	/// </summary>
	public void OnCleanupEvent()
	{
		// make sure itween animations are killed, otherwise they will continue to run next time down the track
		iTween.Stop(gameObject);
		iTween.Stop(_bonusLine.gameObject);
		iTween.Stop(_transitionBonusLine.gameObject);
		iTween.Stop(_pathControl.gameObject);
		iTween.Stop(_glowLine.gameObject);
		
		StopCoroutine("coInitializeBonusLine");
		StopCoroutine("coFlashPath");
		StopCoroutine("ActivatePath");
		StopCoroutine("coExplodePath");
		StopCoroutine("DeactivatePath");
		
		ResetToDefaultState();
	}

	/// <summary>
	/// Leaves the line hidden, fully transparent, with _pathControl back at its local origin and
	/// unit scale, undoing the fly-off move, and then at the back layer's depth.
	/// </summary>
	public void ResetToDefaultState()
	{
		// bonus lines
		onScreen = false;
		
		// make sure itween animations are killed, otherwise they will continue to run next time down the track
		iTween.Stop(gameObject);
		iTween.Stop(_bonusLine.gameObject);
		iTween.Stop(_transitionBonusLine.gameObject);
		iTween.Stop(_pathControl.gameObject);
		iTween.Stop(_glowLine.gameObject);
		
		// The position is zeroed before SendToBack, so x and y return to the origin and only z is
		// then set to the back depth (-1).
		_pathControl.transform.localPosition = Vector3.zero;
		_pathControl.transform.localScale = Vector3.one;
		SendToBack();
		
		_bonusLine.renderer.enabled = false;
		_glowLine.renderer.enabled = false;
		_transitionBonusLine.renderer.enabled = false;
		
		// Alpha starts at zero so the next fade-in begins invisible. The renderers are disabled as
		// well, so nothing shows until a sprite setter enables them again.
		Color alphaWhite = Color.white;
		alphaWhite.a = 0.0f;
		_bonusLine.color = alphaWhite;
		_glowLine.color = alphaWhite;
	}
	
	public void InitializeBonusLine()
	{
		// Resetting first clears leftover tweens and position from an earlier run before the
		// fade-in starts.
		ResetToDefaultState();
		
		StartCoroutine("coInitializeBonusLine");
	}
	
	private IEnumerator coInitializeBonusLine()
	{
		onScreen = true;
		
		_bonusLine.color = Color.white;
		
		// The main line starts in the unpressed deactivated look and fades from 0 to 1 alpha over
		// 1.5 × speed seconds.
		SetBonusLineSprite_Deactivated(_bonusLine);
		
		iTween.ValueTo(_bonusLine.gameObject, iTween.Hash("name", "initBonusAlpha", 
		                                       "from", 0.0f,
		                                       "to", 1.0f,
		                                       "time", MOVE_INTO_SCREEN_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
		                                       "tween", iTween.EaseType.easeInQuad,
		                                       "onupdate", "OnUpdateTweenAlpha"));
			
		// flicker the transitioning bonus line
		Color alphaWhite = Color.white;
		alphaWhite.a = 0.0f;
		_transitionBonusLine.color = alphaWhite;
		SetBonusLineSprite_Flash(_transitionBonusLine);
		// Both tweens are created at once, and iTween measures the delay from creation. With a
		// speed factor of 1, the pulse rises 0 to 0.75 over 0–0.2 s and falls back to 0 over
		// 0.2–0.4 s.
		iTween.ValueTo(_transitionBonusLine.gameObject, iTween.Hash("name", "initBonusLine", 
		                                       "from", 0.0f,
		                                       "to", 0.75f, 
		                                       "time", INITIALIZATION_FLASH_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "tween", iTween.EaseType.easeInExpo,
		                                       "onupdate", "OnUpdateTweenAlpha"));
		iTween.ValueTo(_transitionBonusLine.gameObject, iTween.Hash("name", "initBonusLine",
		                                       "from", 0.75f, 
		                                       "to", 0.0f, 
		                                       "time", INITIALIZATION_FLASH_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "delay", INITIALIZATION_FLASH_RESUME_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "tween", iTween.EaseType.easeOutExpo,
		                                       "onupdate", "OnUpdateTweenAlpha"));	
		// The coroutine ends after one frame and the tweens run on their own. That is why stopping
		// this coroutine alone would not halt the animation.
		yield return 0;
	}
	
	public void OnLetterTilePressed()
	{
		// Pressing a letter tile only swaps in the pressed deactivated sprite. Alpha and depth are
		// left as they are.
		SetBonusLineSprite_Deactivated(_bonusLine, true);
	}
	
	public void OnLetterTileCancelled()
	{
		SetBonusLineSprite_Deactivated(_bonusLine, false);
	}
	
	void OnBonusLineCleared(GameBoardSetupPiece gameBoardSetupPiece, GameBoardBonusLines gameBoardBonusLine)
	{
		// A cleared line is brought to the front layer (z -10) before its activation pulse plays.
		SendToFront();
		
		bonusLineCleared = true;
		
		// All three path coroutines are stopped first, so only one path animation runs at a time
		// and a half-finished ActivatePath cannot swap in the activated sprite later.
		StopCoroutine("ActivatePath");
		StopCoroutine("coFlashPath");
		StopCoroutine("DeactivatePath");
		
		StartCoroutine("ActivatePath");
	}
	
	void OnBonusLineFlashed(GameBoardBonusLines gameBoardBonusLine)
	{
		bonusLineCleared = false;
		
		StopCoroutine("ActivatePath");
		StopCoroutine("coFlashPath");
		StopCoroutine("DeactivatePath");
		
		// A flash leaves the depth layer unchanged. Only cleared and blocked events move the line.
		StartCoroutine("coFlashPath");
	}
	
	void OnBonusLineBlocked(GameBoardBonusLines gameBoardBonusLine)
	{
		SendToBack();
		
		bonusLineCleared = false;
		
		StopCoroutine("ActivatePath");
		StopCoroutine("coFlashPath");
		StopCoroutine("DeactivatePath");
		
		StartCoroutine("DeactivatePath");
	}
	
	private IEnumerator coFlashPath()
	{
		// Pending pulses on the transition sprite from an earlier init or flash are dropped before
		// the new pair is queued.
		iTween.Stop(_transitionBonusLine.gameObject);
		
		SetBonusLineSprite_Deactivated(_bonusLine);
		
		Color alphaWhite = Color.white;
		alphaWhite.a = 0.0f;
		_transitionBonusLine.color = alphaWhite;
		
		SetBonusLineSprite_Flash(_transitionBonusLine);
		
		// With a speed factor of 1, the flash rises to full alpha over 0–0.5 s and falls back to 0
		// over 0.5–1.0 s.
		iTween.ValueTo(_transitionBonusLine.gameObject, iTween.Hash("name", "initBonusLine", 
		                                       "from", 0.0f,
		                                       "to", 1.0f, 
		                                       "time", 0.5f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "tween", iTween.EaseType.easeInExpo,
		                                       "onupdate", "OnUpdateTweenAlpha"));
		
		iTween.ValueTo(_transitionBonusLine.gameObject, iTween.Hash("name", "initBonusLine",
		                                       "from", 1.0f, 
		                                       "to", 0.0f, 
		                                       "time", 0.5f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "delay", 0.5f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
		                                       "tween", iTween.EaseType.easeOutExpo,
		                                       "onupdate", "OnUpdateTweenAlpha"));	
		yield return 0;
	}
	
	private IEnumerator ActivatePath()
	{		
		SetBonusLineSprite_Deactivated(_bonusLine);
		
		Color alphaWhite = Color.white;
		alphaWhite.a = 0.0f;
		_transitionBonusLine.color = alphaWhite;
		
		SetBonusLineSprite_Glow(_transitionBonusLine);
		
		// With a speed factor of 1, the glow pulse fades in over 0–0.5 s, holds until 1.0 s and
		// fades out over 1.0–2.0 s.
		iTween.Stop(_transitionBonusLine.gameObject);
		
		iTween.ValueTo(_transitionBonusLine.gameObject, iTween.Hash("name", "initBonusLine", 
		                                       "from", 0.0f,
		                                       "to", 1.0f, 
		                                       "time", 0.5f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "tween", iTween.EaseType.easeInExpo,
		                                       "onupdate", "OnUpdateTweenAlpha"));
		
		iTween.ValueTo(_transitionBonusLine.gameObject, iTween.Hash("name", "initBonusLine",
		                                       "from", 1.0f, 
		                                       "to", 0.0f, 
		                                       "time", ACTIVATION_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "delay", ACTIVATION_RESUME_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
		                                       "tween", iTween.EaseType.easeOutExpo,
		                                       "onupdate", "OnUpdateTweenAlpha"));	
		// The wait equals the fade-out delay, so the main line switches to the activated sprite at
		// the moment the pulse starts fading (1.0 s at speed 1).
		yield return new WaitForSeconds(ACTIVATION_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		SetBonusLineSprite_Activated(_bonusLine);
	}
	
	/// <summary>
	/// With a speed factor of 1, the glow sprite rises to 0.6 alpha over 0–0.5 s, holds until 0.7 s
	/// and fades over 0.7–1.2 s. Earlier glow tweens are stopped so repeated calls restart the
	/// pulse.
	/// </summary>
	public void GlowPath()
	{
		SetBonusLineSprite_Glow(_glowLine);
		
		iTween.Stop(_glowLine.gameObject);
		iTween.ValueTo(_glowLine.gameObject, iTween.Hash("name", "bonusLineGlow", 
		                                       "from", 0.0f,
		                                       "to", 0.6f, 
		                                       "time", GLOW_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "tween", iTween.EaseType.easeInExpo,
		                                       "onupdate", "OnUpdateTweenAlpha"));
		
		iTween.ValueTo(_glowLine.gameObject, iTween.Hash("name", "bonusLineGlow",
		                                       "from", 0.6f, 
		                                       "to", 0.0f, 
		                                       "time", GLOW_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "delay", 0.7f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
		                                       "tween", iTween.EaseType.easeOutExpo,
		                                       "onupdate", "OnUpdateTweenAlpha")); 

	}
	
	public void ExplodeBonusLine()
	{
		// Nothing happens unless the board reports the line as cleared, so blocked or unfinished
		// lines never fly off.
		if (gameBoardBonusLine.bonusLineCleared)
		{
			StartCoroutine("coExplodePath");
		}
	}
	
	private IEnumerator coExplodePath()
	{
		// Every alpha tween on the three sprites is stopped so the fades below start without
		// competing tweens.
		iTween.Stop(_bonusLine.gameObject);
		iTween.Stop(_transitionBonusLine.gameObject);			
		iTween.Stop(_glowLine.gameObject);
			
		int spawnObjIndex = UnityEngine.Random.Range(0, _spawnPositions.Length);
		GameObject spawnObj = _spawnPositions[spawnObjIndex];
		Vector3 targetPosition = spawnObj.transform.position;
		
		// The target keeps _pathControl's current world z, so only x and y change during the move
		// and the depth layer is preserved.
		targetPosition.z = _pathControl.transform.position.z;
			
		// The glow fades from whatever alpha it has now, waiting 0.7 × speed seconds first. The
		// other two sprites fade over 0.75 × speed seconds while the line moves.
		iTween.ValueTo(_glowLine.gameObject, iTween.Hash("name", "bonusLineGlow", 
		                                       "from", _glowLine.color.a,
		                                       "to", 0.0f, 
		                                       "time", 0.75f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "delay", 0.7f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
		                                       "tween", iTween.EaseType.easeOutExpo,
		                                       "onupdate", "OnUpdateTweenAlpha")); 

		iTween.ValueTo(_bonusLine.gameObject, iTween.Hash("name", "initBonusLine", 
		                                       "from", 1.0f,
		                                       "to", 0.0f,
		                                       "time", 0.75f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
		                                       "tween", iTween.EaseType.easeOutQuad,
		                                       "onupdate", "OnUpdateTweenAlpha"));

		
		iTween.ValueTo(_transitionBonusLine.gameObject, iTween.Hash("from", 1.0f,
		                                       "to", 0.0f,
		                                       "time", 0.75f*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
		                                       "tween", iTween.EaseType.easeOutQuad,
		                                       "onupdate", "OnUpdateTweenAlpha"));
		
		
		iTween.MoveTo(_pathControl, iTween.Hash("name", "initBonusLine", 
		                                        "position", targetPosition,
		                                        "time", MOVE_INTO_SCREEN_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
		                                        "tween", iTween.EaseType.easeOutQuad));
		
		// This wait matches the move duration, so onScreen turns false only once the line has
		// reached its target.
		yield return new WaitForSeconds(MOVE_INTO_SCREEN_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		onScreen = false;
	}
	
	private IEnumerator DeactivatePath()
	{
		// The pulse starts at full alpha and fades over 0.3 × speed seconds, giving a single
		// dim-out rather than the rise and fall used by the flash.
		Color alphaWhite = Color.white;
		alphaWhite.a = 1.0f;
		_transitionBonusLine.color = alphaWhite;
		
		SetBonusLineSprite_Glow(_transitionBonusLine);
		
		iTween.Stop(_transitionBonusLine.gameObject);
		
		iTween.ValueTo(_transitionBonusLine.gameObject, iTween.Hash("name", "initBonusLine", 
		                                       "from", 1.0f, 
		                                       "to", 0.0f, 
		                                       "time", FLASH_RESUME_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                       "tween", iTween.EaseType.easeOutExpo,
		                                       "onupdate", "OnUpdateTweenAlpha"));
		
		// The main line drops back to the unpressed deactivated sprite straight away, while the
		// pulse is still fading.
		SetBonusLineSprite_Deactivated(_bonusLine);
		
		yield return 0;
	}
	
	public void SendToFront()
	{
		SetArrowDepthPosition(BONUS_LINE_SORTING.SORT_LAYER_FRONT);
	}
	
	public void SendToBack()
	{
		SetArrowDepthPosition(BONUS_LINE_SORTING.SORT_LAYER_BACK);
	}
	
	public void MoveForward()
	{
		// Moving forward lowers the value and is clamped at FRONT. For example, from SORT_LAYER_3
		// (2) it goes to SORT_LAYER_2 with z -8, and from FRONT it stays at FRONT.
		int start = (int)zBonusLineDepth;
		start--;
		if (start < (int)(BONUS_LINE_SORTING.SORT_LAYER_FRONT))
		{
			SetArrowDepthPosition(BONUS_LINE_SORTING.SORT_LAYER_FRONT);
		}
		else
		{
			SetArrowDepthPosition((BONUS_LINE_SORTING)start);
		}
	}
	
	public void MoveBack()
	{
		// Moving back raises the value and is clamped at BACK. For example, from SORT_LAYER_5 (4)
		// it goes to BACK with z -1, and from BACK it stays at BACK.
		int start = (int)zBonusLineDepth;
		start++;
		if (start > (int)(BONUS_LINE_SORTING.SORT_LAYER_BACK))
		{
			SetArrowDepthPosition(BONUS_LINE_SORTING.SORT_LAYER_BACK);
		}
		else
		{
			SetArrowDepthPosition((BONUS_LINE_SORTING)start);
		}
	}
	#endregion
	
	#region PRIVATE_METHODS
	
	void SetArrowDepthPosition(BONUS_LINE_SORTING bonusLineOrder)
	{
		zBonusLineDepth = bonusLineOrder;
		Vector3 depthPos = _pathControl.transform.localPosition;
		
		// BACK takes its own constant. For the other layers z = -10 + layer × 2, so SORT_LAYER_4
		// (3) gives -4.
		if (bonusLineOrder == BONUS_LINE_SORTING.SORT_LAYER_BACK)
		{
			depthPos.z = BONUS_LINE_Z_BACK;
		}
		else
		{
			depthPos.z = BONUS_LINE_Z_FRONT + ((int)bonusLineOrder * BONUS_LINE_Z_DELTA);
		}
		
		_pathControl.transform.localPosition = depthPos;
	}
	
	/// <summary>
	/// Each sprite setter picks the flat or regular sprite name by flatBonusLine and then sets the
	/// renderer's visibility from enableSprite.
	/// </summary>
	void SetBonusLineSprite_Activated(tk2dSlicedSprite sprite, bool enableSprite = true)
	{
		if (flatBonusLine)
		{
			sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINEFLAT_ACTIVATED);
		}
		else
		{
			sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINE_ACTIVATED);
		}
		
		sprite.renderer.enabled = enableSprite;
	}
	
	/// <summary>
	/// When highlight is true, the pressed variant of the deactivated sprite is chosen. The
	/// letter-tile press and cancel handlers toggle this.
	/// </summary>
	void SetBonusLineSprite_Deactivated(tk2dSlicedSprite sprite, bool highlight = false, bool enableSprite = true)
	{

		if (flatBonusLine)
		{
			if (highlight == false)
			{
				sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINEFLAT_DEACTIVATED);
			}
			else
			{
				sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINEFLAT_DEACTIVATED_PRESSED);
			}
		}
		else
		{
			if (highlight == false)
			{
				sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINE_DEACTIVATED);
			}
			else
			{
				sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINE_DEACTIVATED_PRESSED);
			}
		}
		sprite.renderer.enabled = enableSprite;
	}
	
	void SetBonusLineSprite_Flash(tk2dSlicedSprite sprite, bool enableSprite = true)
	{
		if (flatBonusLine)
		{
			sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINEFLAT_FLASH);
		}
		else
		{
			sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINE_FLASH);
		}
		sprite.renderer.enabled = enableSprite;
	}
	
	void SetBonusLineSprite_Glow(tk2dSlicedSprite sprite, bool enableSprite = true)
	{
		if (flatBonusLine)
		{
			sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINEFLAT_GLOW);
		}
		else
		{
			sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINE_GLOW);
		}
		sprite.renderer.enabled = enableSprite;
	}
	
	void SetBonusLineSprite_DarkFlash(tk2dSlicedSprite sprite, bool enableSprite = true)
	{
		if (flatBonusLine)
		{
			sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINEFLAT_DARK_FLASH);
		}
		else
		{
			sprite.spriteId = sprite.GetSpriteIdByName(GlobalReferences.SPRITE_COMBO_LINE_DARK_FLASH);
		}
		sprite.renderer.enabled = enableSprite;
	}
	#endregion
}
