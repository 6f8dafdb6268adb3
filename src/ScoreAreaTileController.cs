/*
 * Holds the state of one score-area slot and drives the components that display it. The active
 * state (offscreen, spawning, onscreen, cancelling, falling, scoring, disabled) changes through
 * SetActiveState, which adds tweens or physics and raises onScoreAreaTileActiveStateChanged. The
 * content is a set of bit flags, and every write to them raises onScoreAreaTileContentFlagChanged.
 * Letters and bonuses arrive in two steps: a *_SPAWN flag is set while a pooled spawn helper flies
 * the item in, and the helper's callback swaps it for the final flag. Button input becomes tile
 * events only while a board piece is placed, and Reset clears everything back to offscreen.
 */
using UnityEngine;

public class ScoreAreaTileController
	: MonoBehaviour
{	
	//--------------------------------
	public enum eScoreAreaTileActiveState
	{
		STATE_OFFSCREEN=0,
		STATE_SPAWNING,
		STATE_ONSCREEN,
		STATE_CANCELLING,
		STATE_FALLING,
		STATE_SCORING,
		STATE_DISABLED
	}
	//--------------------------------
	
	//--------------------------------
	public enum eScoreAreaTileContentFlag
	{
		/// <summary>
		/// Each flag is its own bit, with bit 0 unused, so several can be held at once; for example
		/// FLAG_LETTER|FLAG_BONUS is 8|2 = 10.
		/// </summary>
		FLAG_NONE=0,
		FLAG_BONUS=(1<<1),
		FLAG_BONUS_SPAWN=(1<<2),
		FLAG_LETTER=(1<<3),
		FLAG_LETTER_SPAWN=(1<<4),
		FLAG_HINT=(1<<5),
		FLAG_WORD_BONUS=(1<<6)
	}
	//--------------------------------
	//--------------------------------
	public delegate void OnScoreAreaTileScoreExplosion_EventHandler(ScoreAreaTileController tile);
	public event OnScoreAreaTileScoreExplosion_EventHandler onScoreAreaTileScoreExplosion;
	
	public delegate void OnScoreAreaTileClicked_EventHandler(ScoreAreaTileController tile);
	public event OnScoreAreaTileClicked_EventHandler onScoreAreaTileClicked;
	
	public delegate void OnScoreAreaTilePressed_EventHandler(ScoreAreaTileController tile);
	public event OnScoreAreaTilePressed_EventHandler onScoreAreaTilePressed;
	
	public delegate void OnScoreAreaTileCancelled_EventHandler(ScoreAreaTileController tile);
	public event OnScoreAreaTileCancelled_EventHandler onScoreAreaTileCancelledPress;
	
	public delegate void OnScoreAreaTileContentFlagChanged_EventHandler();
	public event OnScoreAreaTileContentFlagChanged_EventHandler onScoreAreaTileContentFlagChanged;
	
	public delegate void OnScoreAreaTileActiveStateChanged_EventHandler(eScoreAreaTileActiveState currentState,
																		eScoreAreaTileActiveState newState);
	public event OnScoreAreaTileActiveStateChanged_EventHandler onScoreAreaTileActiveStateChanged;
	
	public delegate void EventScoreAreaTileBonusActivated_EventHandler(ScoreAreaTileController tile, GlobalReferences.BonusPickupType bonusType);
	 /// <summary>
	 /// Raised from both arrival paths, so it fires when the second of letter and bonus lands:
	 /// letter arrival checks bonusType, and bonus completion checks setupPieceReference.
	 /// </summary>
	 public event EventScoreAreaTileBonusActivated_EventHandler eventScoreAreaTileBonusActivated;
	 
	public delegate void EventScoreAreaTileBonusDeleted_EventHandler(ScoreAreaTileController tile, GlobalReferences.BonusPickupType bonusType);
	public event EventScoreAreaTileBonusDeleted_EventHandler eventScoreAreaTileBonusDeleted;
	
	public delegate void EventScoreAreaTileBonusDeactivated_EventHandler(ScoreAreaTileController tile, GlobalReferences.BonusPickupType bonusType);
	public event EventScoreAreaTileBonusDeactivated_EventHandler eventScoreAreaTileBonusDeactivated;
	//--------------------------------
	public const float CONST_TILE_PREVIEW_MOVE=75.0f;
	public const float CONST_TILE_JUMP_TIME=0.4f;
	public const float CONST_BONUS_PICKUP_Z_OFFSET=-2.5f;
	public const float CONST_HINT_Z_OFFSET=-5.0f;
	/// <summary>
	/// Used by ScoreAreaTile.Reset to shift the letter visual in z from this tile's position.
	/// </summary>
	public const float CONST_LETTER_TILE_Z_OFFSET=-10.0f;
	/// <summary>
	/// Update sends a falling tile offscreen once its y drops to this height.
	/// </summary>
	public const float CONST_RESET_Y_HEIGHT=-550f;
	//-------------------------------- 
	public ScoreAreaTile scoreAreaTile=null;
	public ScoreAreaHint scoreAreaHint=null;
	public BonusPickup bonusPickup=null;
	public ScoreAreaTileButton scoreAreaTileButton=null;
	
	/// <summary>
	/// Non-null only while a letter is placed on the tile. Button events and bonus events are gated
	/// on it.
	/// </summary>
	public GameBoardSetupPiece setupPieceReference=null;
	public LetterTileSpawnHelper letterSpawnHelper=null;
	public BonusPickupSpawnHelper bonusPickupSpawnHelper=null;
	/// <summary>
	/// bonusType is the pickup on this tile and wordBonusType the word multiplier. ScoreAreaTile
	/// chooses between them for the tile sprite.
	/// </summary>
	public GlobalReferences.BonusPickupType bonusType=GlobalReferences.BonusPickupType.BonusPickupType_None;
	public GlobalReferences.BonusPickupType wordBonusType=GlobalReferences.BonusPickupType.BonusPickupType_None;
	
	public Vector3 spawnTargetPosition=Vector3.zero;
	
	/// <summary>
	/// Stays -1 until MoveIntoScreen or InitializeStateSpawning assigns a slot index.
	/// </summary>
	public int scoreTileIndex=-1;
	
	ScoreAreaTileController.eScoreAreaTileContentFlag _eContentFlag=ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_NONE;
	/// <summary>
	/// Public field, so writing it directly skips SetActiveState's physics, tweens and change
	/// event, as Reset does.
	/// </summary>
	public ScoreAreaTileController.eScoreAreaTileActiveState eActiveState=ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN;
	
	public ScoreAreaTileController.eScoreAreaTileContentFlag eContentFlag
	{
		get
		{
			return _eContentFlag;
		}
		// Every assignment raises the change event, even when the value is unchanged, so each |=
		// on this property notifies listeners once.
		set
		{
			_eContentFlag=value;
			
			if(onScoreAreaTileContentFlagChanged!=null)
			{
				onScoreAreaTileContentFlagChanged();
			}
		}
	}
	//--------------------------------
	// Static members
	//--------------------------------
	static int numPrints=0;
	//--------------------------------
	//--------------------------------
	// Class Functions
	//--------------------------------
	public bool ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag contentFlag)
	{
		// Returns true only when every bit of contentFlag is set, so FLAG_NONE always returns
		// true.
		return (eContentFlag&contentFlag)==contentFlag;
	}
	//--------------------------------
	// Monobehavior Functions
	//--------------------------------
	void Awake()
	{
	}
	
	void Start()
	{
		iTween.Init(gameObject);
		
		//Listen to tile button
		scoreAreaTileButton.eventButtonClicked +=OnButtonClickedEvent;
		scoreAreaTileButton.onButtonPressed +=OnButtonPressedEvent;
		scoreAreaTileButton.onButtonCancelled +=OnButtonCancelledEvent;
		
		// Each new game session clears the flags and sends the tile offscreen.
		GameDataController.Instance.eventInitializeGameSessionData+=cbInitializeGameSessionData;
	}
	//-------------------------------- 
	void cbInitializeGameSessionData()
	{
		// These three writes raise three change events (FLAG_NONE, then FLAG_LETTER_SPAWN, then
		// none again) and end at FLAG_NONE. SetActiveState below returns at once if the tile is
		// already offscreen, so no Reset runs in that case.
		eContentFlag=ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_NONE;
		eContentFlag|=ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN;
		SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN,false);
		SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN);
	}
	//-------------------------------- 
	void Update()
	{
		if(eActiveState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_FALLING)
		{	
			// Once the falling physics carry the tile down to -550, SetActiveState resets it and
			// places it offscreen.
			if(transform.position.y<=CONST_RESET_Y_HEIGHT)
			{
				SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN);
			}
		}
	}
	//-------------------------------- 
	void OnButtonClickedEvent()
	{
		// Clicks on an empty slot are dropped: the event fires only when a board piece is placed.
		if(setupPieceReference!=null && onScoreAreaTileClicked!=null)
		{
			onScoreAreaTileClicked(this);
		}
	}
	//-------------------------------- 
	void OnButtonPressedEvent()
	{
		if(setupPieceReference!=null && onScoreAreaTilePressed!=null)
		{
			onScoreAreaTilePressed(this);
		}
	}
	//-------------------------------- 
	void OnButtonCancelledEvent()
	{
		if(setupPieceReference!=null && onScoreAreaTileCancelledPress!=null)
		{
			onScoreAreaTileCancelledPress(this);
		}
	}
	//-------------------------------- 
	public void MoveIntoScreen(int index, Vector3 targetPosition)
	{
		// Unlike InitializeStateSpawning, this leaves scale and content flags untouched.
		scoreTileIndex=index;
		spawnTargetPosition=targetPosition;
		
		SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_SPAWNING);
	}
	//-------------------------------- 
	public void InitializeStateSpawning(int index, Vector3 targetPosition)
	{
		//Set the score area tile scale to match the team levels
		gameObject.transform.localScale=new Vector3(GlobalReferences.SCORETILE_SCALE,GlobalReferences.SCORETILE_SCALE,1.0f);	
		
		scoreTileIndex=index;
		spawnTargetPosition=targetPosition;
		// Setting and then clearing FLAG_LETTER_SPAWN raises two change events and ends with that
		// flag cleared, so ScoreAreaTile re-checks its letter before the tile spawns.
		eContentFlag|=ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN;
		SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN,false);
		
		SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_SPAWNING);
	}
	//-------------------------------- 
	public void InitializeStateScoring(float launchTimeRunning)
	{
		// Entering scoring first makes the button disable input; the tile then tweens upward.
		SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_SCORING);
		
		// The whole raised vector is scaled below, so every coordinate varies. For example, (100,
		// 200, 0) with scoring distance d and a roll of 1.1 becomes (110, 220+1.1d, 0).
		Vector3 scorePosition=new Vector3(
		                                gameObject.transform.position.x,
		                                gameObject.transform.position.y+GlobalReferences.SCORETILE_SCORING_DISTANCE,
		                                gameObject.transform.position.z);
		
		// iTween calls oncomplete by method name on this GameObject, so ResetScoreExplosionEvent
		// must keep its name. The spawn tween uses the same name, initScoreArea.
		iTween.MoveTo(gameObject, iTween.Hash("name","initScoreArea",
	          "position",scorePosition*Random.Range(0.85f,1.15f),
			  "time",GlobalReferences.SCOREAREA_SCORING_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
			  "delay",launchTimeRunning*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
			  "easeType",iTween.EaseType.linear,
			  "oncomplete","ResetScoreExplosionEvent"));
	}
	//--------------------------------
	//--------------------------------
	public void ResetScoreExplosionEvent()
	{
		// Listeners see the tile with its letter and bonus still set, because Reset runs
		// afterwards.
		if(onScoreAreaTileScoreExplosion!=null)
		{
			onScoreAreaTileScoreExplosion(this);
		}
		Reset();
	}
	//--------------------------------
	//--------------------------------
	public void InitializeFlagLetter(GameBoardSetupPiece boardSetupPiece)
	{
		// Ignored while a letter is placed or in flight, so a second call cannot start a second
		// helper.
		if(!ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER) &&
	   		!ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN) &&
		   	setupPieceReference==null)
		{
			// The board piece is marked used before the flight starts, and
			// ResetLetterSpawnerFlagAndReference returns it if the flight is cancelled.
			boardSetupPiece.SetStateLetterUsed(this);
			SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN, true);

			letterSpawnHelper=SpawnHelperController.Instance.GetLetterTileHelper();
			letterSpawnHelper.onArrivedAtScoreArea +=OnLetterTileArrivedAtScoreAreaEvent;
			letterSpawnHelper.InitStateSpawningScoreArea(boardSetupPiece,this);
		}
	}
	//-------------------------------- 
	void OnLetterTileArrivedAtScoreAreaEvent(LetterTileSpawnHelper letterHelper)
	{
		// Only the helper this tile currently holds counts; arrivals from any other helper are
		// ignored.
		if(letterSpawnHelper==letterHelper)
		{
			setupPieceReference=letterSpawnHelper.targetSetupPiece;
		
			// FLAG_LETTER is set before FLAG_LETTER_SPAWN is cleared, so ScoreAreaTile sees both
			// flags, then just FLAG_LETTER, and fills its labels. In the reverse order, the middle
			// event would show neither flag with setupPieceReference set, and the letter would be
			// hidden.
			SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER,true);
			SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN,false);
			
			// The helper goes back to the pool and the field is cleared, so a later arrival from
			// that helper fails the identity check above.
			SpawnHelperController.Instance.ResetLetterTileHelper(letterSpawnHelper);
			letterSpawnHelper=null;
			
			//Game Input Controller listens to this event to positive for extra scoring
			if(bonusType!=GlobalReferences.BonusPickupType.BonusPickupType_None)
			{
				if(eventScoreAreaTileBonusActivated!=null)
				{
					eventScoreAreaTileBonusActivated(this,bonusType);
				}
			}
		}
	}
	//-------------------------------- 
	public void ResetLetterSpawnerFlagAndReference()
	{
		// Does nothing if no letter is in flight.
		if(letterSpawnHelper!=null)
		{
			// The letter still in flight goes back to its board piece.
			GameBoardSetupPiece returnedSetupPiece=letterSpawnHelper.targetSetupPiece;
			
			SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN, false);
			SpawnHelperController.Instance.ResetLetterTileHelper(letterSpawnHelper);
			letterSpawnHelper=null;
			
			returnedSetupPiece.ReturnStateLetter();
		}
	}
	//--------------------------------
	//--------------------------------
	public void ResetLetterSetupFlagAndReference()
	{
		if(setupPieceReference!=null)
		{
			GameBoardSetupPiece returnedSetupPiece=setupPieceReference;
			
			// FLAG_LETTER is cleared while setupPieceReference is still set, so ScoreAreaTile sees
			// no letter flag with a piece referenced and hides the letter. If the reference were
			// cleared first, that hide would not happen.
			SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER, false);
			
			setupPieceReference=null;
	
			returnedSetupPiece.ReturnStateLetter();
			
			//Game Input Controller listens to this event to remove extra scoring
			if(bonusType!=GlobalReferences.BonusPickupType.BonusPickupType_None)
			{
				if(eventScoreAreaTileBonusDeactivated!=null)
				{
					eventScoreAreaTileBonusDeactivated(this,bonusType);
				}
			}
		}
	}
	//--------------------------------
	//--------------------------------
	public void InitializeFlagBonus(GameBoardSetupPiece gameBoardSetupPiece, GameBoardBonusLines bonusLine, 
	                                GlobalReferences.BonusPickupType bonusPickupType)
	{
		// A tile holds one bonus at a time. If a bonus is already present or in flight, or the
		// type is None, this call does nothing.
		if(!ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_BONUS) &&
		   !ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_BONUS_SPAWN) &&
		   bonusPickupType!=GlobalReferences.BonusPickupType.BonusPickupType_None)
	    {
			Vector3 targetPosition=spawnTargetPosition;
			// The bonus aims at half a letter-tile height above the tile's spawn target.
			targetPosition.y+=GlobalReferences.HEIGHT_LETTER_TILE*0.5f;
			
			bonusPickupSpawnHelper=SpawnHelperController.Instance.GetBonusSpawnHelper();
			// The pooled helper is reset before subscribing, and both callbacks below unsubscribe
			// themselves.
			bonusPickupSpawnHelper.Reset();
			bonusPickupSpawnHelper.onBonusSpawnHelperFailSpawning+=cbBonusSpawnHelperFailSpawning;
			bonusPickupSpawnHelper.onBonusSpawnHelperCompleteSpawning +=OnBonusSpawnHelperCompleteSpawningEvent;
			
			SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_BONUS_SPAWN, true);
			// From offscreen or mid-spawn, the bonus flies in from offscreen. On screen or
			// cancelling, it starts from the board piece, or from the bonus line when no piece is
			// given.
			if(eActiveState==eScoreAreaTileActiveState.STATE_OFFSCREEN || 
			   eActiveState==eScoreAreaTileActiveState.STATE_SPAWNING)
			{
				bonusPickupSpawnHelper.InitializeBonusPickupFromOffscreen(bonusPickupType,targetPosition);
			}
			else if(eActiveState==eScoreAreaTileActiveState.STATE_CANCELLING || 
			   		eActiveState==eScoreAreaTileActiveState.STATE_ONSCREEN)
			{
				if(gameBoardSetupPiece!=null)
				{
					bonusPickupSpawnHelper.InitializeBonusPickupFromBonusLine(bonusLine,bonusPickupType,
						gameBoardSetupPiece.transform.position,targetPosition);
				}
				else
				{
					bonusPickupSpawnHelper.InitializeBonusPickupFromBonusLine(bonusLine,bonusPickupType,
						bonusLine.transform.position,targetPosition);
				}
			}
		}
	}
	//--------------------------------
	//--------------------------------
	void cbBonusSpawnHelperFailSpawning(BonusPickupSpawnHelper bonusHelper)
	{
		bonusHelper.onBonusSpawnHelperFailSpawning-=cbBonusSpawnHelperFailSpawning;
		bonusHelper.onBonusSpawnHelperCompleteSpawning -=OnBonusSpawnHelperCompleteSpawningEvent;
	
		// ResetBonusSpawnerFlagAndReference also returns the helper to the pool and clears
		// FLAG_BONUS_SPAWN again, so a failure raises two change events.
		SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_BONUS_SPAWN, false);
		ResetBonusSpawnerFlagAndReference();
	}
	//--------------------------------
	//--------------------------------
	void OnBonusSpawnHelperCompleteSpawningEvent(BonusPickupSpawnHelper bonusHelper)
	{	
		bonusHelper.onBonusSpawnHelperFailSpawning-=cbBonusSpawnHelperFailSpawning;
		bonusHelper.onBonusSpawnHelperCompleteSpawning -=OnBonusSpawnHelperCompleteSpawningEvent;
		
		bonusType=bonusHelper.bonusPickupType;
		
		// FLAG_BONUS is set before the helper is released, so no change event shows the tile with
		// neither bonus flag.
		SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_BONUS,true);
		ResetBonusSpawnerFlagAndReference();
		
		//Game Input Controller listens to this event to positive for extra scoring
		if(setupPieceReference!=null)
		{
			if(eventScoreAreaTileBonusActivated!=null)
			{
				eventScoreAreaTileBonusActivated(this,bonusType);
			}
		}
	}
	//--------------------------------
	//--------------------------------
	public void ResetBonusSpawnerFlagAndReference()
	{
		// Does nothing when no helper is held.
		if(bonusPickupSpawnHelper!=null)
		{
			SpawnHelperController.Instance.ResetBonusSpawnHelper(bonusPickupSpawnHelper);
			bonusPickupSpawnHelper=null;
			SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_BONUS_SPAWN, false);
		}
	}
	//--------------------------------
	//--------------------------------
	public void ResetBonusFlagAndReference()
	{
		// Keyed on bonusType rather than FLAG_BONUS. The deleted event fires only if a letter is
		// placed, which matches when the activated event could have fired.
		if(bonusType!=GlobalReferences.BonusPickupType.BonusPickupType_None)
		{
			// The type is kept for the event, so listeners receive the bonus that was removed.
			GlobalReferences.BonusPickupType deletedBonusType=bonusType;
			bonusType=GlobalReferences.BonusPickupType.BonusPickupType_None;
			SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_BONUS, false);
			
			//Game Input Controller listens to this event to remove extra scoring
			if(setupPieceReference!=null)
			{
				if(eventScoreAreaTileBonusDeleted!=null)
				{
					eventScoreAreaTileBonusDeleted(this,deletedBonusType);
				}
			}
		}
	}
	//-------------------------------- 
	public void InitializeFlagWordScoreMultiplier(GlobalReferences.BonusPickupType bonusPickupType)
	{
		// The flag change event runs after wordBonusType is stored, so a placed letter's sprite is
		// rebuilt with the new multiplier.
		wordBonusType=bonusPickupType;
		SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_WORD_BONUS,true);
	}
	//-------------------------------- 
	public void ResetWordBonusFlagAndReference()
	{
		wordBonusType=GlobalReferences.BonusPickupType.BonusPickupType_None;
		SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_WORD_BONUS,false);
	}
	//--------------------------------
	//--------------------------------
	public void SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag newFlag, bool setToFlag)
	{
		// Works on a copy and writes once, so each call raises one change event. For example,
		// clearing FLAG_LETTER_SPAWN from 24 (LETTER|LETTER_SPAWN) gives 24 & ~16 = 8, which is
		// FLAG_LETTER.
		ScoreAreaTileController.eScoreAreaTileContentFlag flag=eContentFlag;
		
		if(setToFlag)
		{
			flag|=newFlag;
		}
		else
		{
			flag=(ScoreAreaTileController.eScoreAreaTileContentFlag)
				(((int)flag)&~((int)newFlag));
		}
		
		this.eContentFlag=flag;
	}
	//--------------------------------
	//--------------------------------
	public void SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState newState)
	{
		//Avoid double calls
		if(this.eActiveState==newState)
		{
			return;
		}
		
		// Reset below sets eActiveState to offscreen itself, so the state being left is kept for
		// the listeners.
		ScoreAreaTileController.eScoreAreaTileActiveState currentState=this.eActiveState;
			
		// Leaving any other state for offscreen runs the full Reset first, which drops the letter,
		// bonuses and flags.
		if(this.eActiveState!=eScoreAreaTileActiveState.STATE_OFFSCREEN &&
		   newState==eScoreAreaTileActiveState.STATE_OFFSCREEN)
		{
			ResetToOffscreen();
		}
		
		//Set other properties
		if(newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_FALLING)
		{	
			//Give it the falling dynamics
			rigidbody.isKinematic=false;
			rigidbody.detectCollisions=true;

			// The torque about z is 32000 times a random angle in ±π/2. The sideways force reuses
			// a second such angle for its sign and size; for example, 16000*0.5*1.0 = 8000 to the
			// right.
			float torque=Random.Range(-(Mathf.PI*0.5f),(Mathf.PI*0.5f));
			rigidbody.AddTorque(32000.0f*Vector3.forward*torque);
			
			torque=Random.Range(-(Mathf.PI*0.5f),(Mathf.PI*0.5f));

			rigidbody.AddForce((32000.0f)*Random.Range(0.25f,0.75f)*Vector3.up);
			rigidbody.AddForce((16000.0f)*Random.Range(0.25f,0.75f)*(Vector3.right*torque)); 
		}
		else if(newState==eScoreAreaTileActiveState.STATE_OFFSCREEN || 
		        newState==eScoreAreaTileActiveState.STATE_SPAWNING)
		{
			//Stop the falling physics on the object
			rigidbody.isKinematic=true;
			rigidbody.detectCollisions=false;
			gameObject.transform.rotation=Quaternion.identity;
		}
		
		// The event fires before eActiveState is assigned, so listeners that read eActiveState see
		// the old state. The exception is after Reset, which has already set it to offscreen.
		if(onScoreAreaTileActiveStateChanged!=null)
		{
			// Listeners receive the state being left and the new one.
			onScoreAreaTileActiveStateChanged(currentState,newState);
		}
		
		// When the tween completes, iTween calls OnScoreAreaTileSpawnCompleteEvent by name, and
		// that moves the tile to on screen.
		if(newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_SPAWNING)
		{
			/* Spawn in */
			iTween.MoveTo(gameObject, iTween.Hash("name","initScoreArea",
			  "position",spawnTargetPosition, 
			  "time",GlobalReferences.SCOREAREA_MOVEIN_TIME*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
			  "easeType",iTween.EaseType.easeOutQuad,
			  "oncomplete","OnScoreAreaTileSpawnCompleteEvent"));
		}
		else if(newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN)
		{
			gameObject.transform.rotation=Quaternion.identity;
			// Set after the event, so this overrides the position Reset took from
			// scoreAreaOffscreenObj.
			gameObject.transform.position=
				ScoreAreaController.Instance.GetScoreAreaOffscreenPosition();
		}
		
		//Set new state afterwards
		this.eActiveState=newState;
	}
	//--------------------------------
	void OnScoreAreaTileSpawnCompleteEvent()
	{
		SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN);
	}
	//--------------------------------
	public void ResetForHint()
	{
		scoreAreaHint.Reset();
		Reset();
	}
	//--------------------------------
	void ResetToOffscreen()
	{
		Reset();
	}
	//--------------------------------
	void Reset()
	{
		// Stopping tweens first keeps a pending oncomplete, such as the scoring or spawn callback,
		// from firing on a reset tile.
		iTween.Stop(gameObject);
		
		setupPieceReference=null;	
		bonusType=GlobalReferences.BonusPickupType.BonusPickupType_None;
		wordBonusType=GlobalReferences.BonusPickupType.BonusPickupType_None;
		
		// setupPieceReference is already null here, so ScoreAreaTile's flag handler does nothing;
		// that is why its Reset is called explicitly below.
		eContentFlag=ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_NONE;
		// Assigned directly, so no state change event is raised.
		eActiveState=ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN;
		
		scoreAreaHint.Reset();
		scoreAreaTile.Reset();
		bonusPickup.Reset();
		
		ScoreAreaController.Instance.ResetFallenOffScoreTile(this);
		
		gameObject.transform.position=ScoreAreaController.Instance.scoreAreaOffscreenObj.transform.position;
		
		gameObject.transform.localScale=new Vector3(GlobalReferences.SCORETILE_SCALE,GlobalReferences.SCORETILE_SCALE,1.0f);	
	}
	//--------------------------------
	//--------------------------------
	public void EnableInput(bool enable)
	{
		// Forwards to the button, which blocks presses, and to the tile visual, which only changes
		// tint.
		scoreAreaTileButton.EnableInput(enable);
		scoreAreaTile.EnableInput(enable);
	}
	//--------------------------------
	//--------------------------------
	public GameBoardSetupPiece GetBoardSetupPiece()
	{
		return setupPieceReference;
	}
	//--------------------------------
}
