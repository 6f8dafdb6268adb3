/*
 * Keeps the stack of upcoming boards shown beside the game. A fixed pool of PreviewGameBoard
 * objects moves among three lists: left-over (offscreen and free), incoming (shown in slots, with
 * index c housed in slot c), and falling (dropped, waiting to pass the reset height). Spawn events
 * take a pool object into incoming. Submit and bomb events drop index 0, and fallen boards report
 * back to rejoin the left-over list. As free slots shrink, a warning pulse starts, then a shake
 * once none remain. RunMaxGameBoardsGameOverLogic drops every incoming board from the end and
 * raises a completion event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PreviewGameBoardController : MonoBehaviour {

//	PUBLIC MEMBERS:
	public GameObject					stackRoot;

	/// <summary>
	/// Slot count is the stack capacity. It drives the free-slot count and the delay between
	/// end-game drops.
	/// </summary>
	public GameObject[]					gameBoardSlots;
	/// <summary>
	/// The whole pool. ResetPreviewBoardsToDefault puts every entry back into the left-over list.
	/// </summary>
	public PreviewGameBoard[]			previewGameBoards;
	public GameObject					offScreenObj;
	public GameObject					onScreenObj;

	/// <summary>
	/// Order matters: index 0 is the board returned by the bottom-type getters and dropped by
	/// DropPreviewGameBoard.
	/// </summary>
	public List<PreviewGameBoard>		incomingPreviewBoards;
	public List<PreviewGameBoard>		leftOverPreviewBoards;
	public List<PreviewGameBoard>		fallingPreviewBoards;

	public bool							warningPreviewGameBoards;
	public bool							gameBoardsShaking;

	/// <summary>
	/// The warning starts when free slots fall to this count or fewer. With 6 slots and the default
	/// of 2, it starts as the fourth board arrives.
	/// </summary>
	public int							startWarningPreviewGameBoardsCount = 2;

	public tk2dSprite 					warningGameBoardSprite;

	public tk2dTextMesh					timerCountdown;

//	PRIVATE MEMBERS:
	private	bool						intialized;

//	Singleton
	private static PreviewGameBoardController instance = null;
	/// <summary>
	/// Lazily finds the scene's controller, or creates a new GameObject carrying one, and caches
	/// it.
	/// </summary>
	public static PreviewGameBoardController Instance
	{
		get 
		{
			if (instance == null) 
			{
				instance = FindObjectOfType(typeof(PreviewGameBoardController)) as PreviewGameBoardController;
				if (instance == null)
				{	// add component of the same type as this script because the MonoBehaviour type is not allowed to
					// all AddComponent
					instance = new GameObject("PreviewGameBoardController").AddComponent<PreviewGameBoardController>();
				}
				
			}
			return instance;
		}
	}

	// DELEGATES
	public delegate void EventDropPreviewGameBoard_EventHandler();
	public event EventDropPreviewGameBoard_EventHandler eventDropPreviewGameBoard;
	
	public delegate void EventGameBoardsMaxReachedAnimationComplete_EventHandler();
	public event EventGameBoardsMaxReachedAnimationComplete_EventHandler eventGameBoardsMaxReachedAnimationComplete;

	/// <summary>
	/// Receives the number of free slots left after the new board has been added.
	/// </summary>
	public delegate void EventNewGameBoardDroppedIntoView_EventHandler(int availableSlotsLeft);
	public event EventNewGameBoardDroppedIntoView_EventHandler eventNewGameBoardDroppedIntoView;
//	------------------------------------------------------------------------
//	BUILT-IN METHODS
//	------------------------------------------------------------------------

	protected virtual void Awake()
	{
		// Guards the event subscriptions and list creation so they happen only once for this
		// component.
		if (intialized == false)
		{
			intialized = true;

			iTween.Init(gameObject);

			// register to events
			GameDataController.Instance.eventInitializeCoreGameplayControllers += cbInitializeCoreGameplayControllers;
			GameDataController.Instance.eventInitializeGameSessionData += cbInitializeGameSessionData;

			incomingPreviewBoards	= new List<PreviewGameBoard>();
			leftOverPreviewBoards	= new List<PreviewGameBoard>();
			fallingPreviewBoards	= new List<PreviewGameBoard>();
			
		}
	}

	// Use this for initialization
	protected virtual void Start ()
	{

	}
	
//	---------------------------------------------------------------------
//	DELEGATE CALLBACK FUNCTIONS
//	---------------------------------------------------------------------
	public virtual void cbInitializeCoreGameplayControllers()
	{
		// Spawn, timer, bomb and submit events are hooked only here, once the core gameplay
		// controllers initialize.
		GameDataController.Instance.eventCleanupGameSession += cbCleanupGameSession;

		GameDataController.Instance.eventGameBoardSpawned += cbGameBoardSpawnedEvent;
		GameDataController.Instance.eventTetrisTimeChange += cbTetrisTimeChangeEvent;
		GameHudController.Instance.eventBombExploded	  += cbGameBoardPowerupExplodedEvent;
		GameHudController.Instance.eventSubmitClicked	  += cbGameBoardClearedEvent;
	}

	public virtual void cbCleanupGameSession()
	{

	}

	public virtual void cbInitializeGameSessionData()
	{
		// A new session returns the pool to the left-over list and clears the warning and shake
		// state and their sprites.
		ResetPreviewBoardsToDefault();

		gameBoardsShaking = false;
		warningPreviewGameBoards = false;
		timerCountdown.renderer.enabled = false;
		warningGameBoardSprite.renderer.enabled = false;


	}

	public void ResetPreviewBoardsToDefault()
	{
		// Stops every tween first so a running move or shake tween cannot overwrite the reset
		// positions and rotations.
		StopTweeningPreviewBoards();

		incomingPreviewBoards.Clear();
		leftOverPreviewBoards.Clear();
		fallingPreviewBoards.Clear();

		Vector3 pos = offScreenObj.transform.position;
		for (int i = 0; i < previewGameBoards.Length; i++)
		{
			PreviewGameBoard boardObj = previewGameBoards[i];
			pos.x = offScreenObj.transform.position.x;
			pos.y = offScreenObj.transform.position.y;

			boardObj.ResetDisplay(pos);
			// Clears any tilt left from shaking or falling.
			boardObj.gameObject.transform.localRotation = Quaternion.identity;

			leftOverPreviewBoards.Add(boardObj); 
		}

	}

	public void SetGameBoardDisplay(GameHudController.GameHudStackDisplay hudDisplay)
	{
		if (hudDisplay == GameHudController.GameHudStackDisplay.eHUD_DISPLAY_GAME_BOARD_ONLY)
		{
			// Snaps the stack root instantly using local positions, while UpdateGameBoardDisplay
			// tweens it to world positions instead.
			stackRoot.transform.localPosition = offScreenObj.transform.localPosition;
		}
		else if (hudDisplay == GameHudController.GameHudStackDisplay.eHUD_DISPLAY_BOARD_STACK)
		{
			stackRoot.transform.localPosition = onScreenObj.transform.localPosition;
		}
	}

	public void UpdateGameBoardDisplay(GameHudController.GameHudStackDisplay hudDisplay)
	{
		if (hudDisplay == GameHudController.GameHudStackDisplay.eHUD_DISPLAY_GAME_BOARD_ONLY)
		{
			// Both branches use the same tween name, "hudDisplayChanged".
			iTween.MoveTo(stackRoot, iTween.Hash("name", "hudDisplayChanged", "position", offScreenObj.transform.position, 
			                                    "time", 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
			                                    "tween", iTween.EaseType.easeOutQuad));
		}
		else if (hudDisplay == GameHudController.GameHudStackDisplay.eHUD_DISPLAY_BOARD_STACK)
		{
			iTween.MoveTo(stackRoot, iTween.Hash("name", "hudDisplayChanged", "position", onScreenObj.transform.position, 
			                                    "time", 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
			                                    "tween", iTween.EaseType.easeOutQuad));
		}
	}

	public int GetNumPreviewSlots()
	{
		return gameBoardSlots.Length;
	}

	public GlobalReferences.GameBoardType GetBottomPreviewGameBoardType()
	{
		// An empty stack reports Type_Empty rather than failing.
		if (incomingPreviewBoards.Count > 0)
		{
			return incomingPreviewBoards[0].gameBoardType;
		}

		return GlobalReferences.GameBoardType.Type_Empty;
	}

	public GlobalReferences.GameBoardCategory GetBottomPreviewGameBoardCategory()
	{
		if (incomingPreviewBoards.Count > 0)
		{
			return incomingPreviewBoards[0].gameBoardCategory;
		}
		
		return GlobalReferences.GameBoardCategory.GameBoardCategory_Normal;
	}

	public Vector3 GetUsedSlotPosFromLeft(int usedBoardIndex)
	{
		// The index counts from the start of incoming, and the result is that board's slot
		// position in world space. An index past the end gives Vector3.zero.
		if (incomingPreviewBoards.Count > usedBoardIndex)
		{
			PreviewGameBoard previewBoard = incomingPreviewBoards[usedBoardIndex];

			return gameBoardSlots[previewBoard.slotIndex].gameObject.transform.position;
		}

		return Vector3.zero;
	}

	void cbTetrisTimeChangeEvent(float timeLeft)
	{
		// The countdown is shown only for the last three seconds. For example, 2.3 seconds left
		// shows "3", and the text is recommitted only when the digit changes or it was hidden.
		if (timeLeft > 3.0f)
		{
			if (timerCountdown.renderer.enabled)
			{
				timerCountdown.renderer.enabled = false;
			}
		}
		else if (timeLeft > 0)
		{
			string text = Mathf.CeilToInt(timeLeft).ToString();

			if (text != this.timerCountdown.text || !timerCountdown.renderer.enabled)
			{
				timerCountdown.renderer.enabled = true;
				timerCountdown.text = text;
				timerCountdown.Commit();
			}
		}
		else
		{
			// At zero or below, the countdown is hidden.
			timerCountdown.renderer.enabled = false;
		}
	}
 
	public int GetNumAvailableBoardSlots()
	{
		// This cannot go negative through cbGameBoardSpawnedEvent, which adds a board only while
		// this is above zero.
		return gameBoardSlots.Length - incomingPreviewBoards.Count;
	}

	public void cbGameBoardSpawnedEvent(DB_GameBoard gameBoard)
	{
		// Spawns before the game has started are ignored.
		if (!GameDataController.Instance.gameStarted)
		{
			return;
		}

		// this happens from either end game sequence or a refresh call. 
		if (IsGameBoardInPreview(gameBoard))
		{
			AdjustGameBoardsPosition();
			return;
		}

		// A spawned board is shown only if a slot and a pooled object are both free; otherwise the
		// spawn has no effect here.
		if (GetNumAvailableBoardSlots() > 0 && leftOverPreviewBoards.Count > 0)
		{
			PreviewGameBoard boardObj = leftOverPreviewBoards[0];

			// reset position, not needed but just in case
			boardObj.gameObject.transform.position = offScreenObj.transform.position;

			if (boardObj != null)
			{
				boardObj.InitializePreviewBoard(gameBoard);
			}

			leftOverPreviewBoards.RemoveAt(0);
			incomingPreviewBoards.Add(boardObj);

			// re-adjust positions for all boards
			AdjustGameBoardsPosition();

			// Example with 6 slots and a count of 2: the fourth board leaves 2 free and starts the
			// warning. The sixth leaves 0, which stops the warning and starts the shake.
			int availableSlotLeft = GetNumAvailableBoardSlots();
			if (eventNewGameBoardDroppedIntoView != null)
			{
				eventNewGameBoardDroppedIntoView(availableSlotLeft);
			}

			if (availableSlotLeft <= startWarningPreviewGameBoardsCount && !warningPreviewGameBoards)
			{
				StartWarningPreviewGameBoards();
			}
			if (availableSlotLeft == 0 && !gameBoardsShaking)
			{
				StopWarnningPreviewGameBoards();
				ShakePreviewGameBoards();
			}

		}
	}




	/// <summary>
	/// Moves each incoming preview board to its slot, or offscreen when there are more boards than slots.
	/// </summary>
	public void AdjustGameBoardsPosition()
	{

		PreviewGameBoard previewBoardObj = null; 
		Vector3 pos = Vector3.zero;

		// c is both the list position and the target slot. After a drop from the front, every
		// remaining board is one slot off and tweens down one. Boards already in place are
		// skipped.
		for (int c = 0; c < incomingPreviewBoards.Count; c++)
		{	
			if (c < gameBoardSlots.Length)
			{
				pos = gameBoardSlots[c].transform.position;
			}
			else
			{
				pos = offScreenObj.transform.position;
			}


			previewBoardObj = incomingPreviewBoards[c];
			if (previewBoardObj.slotIndex != c)
			{
				previewBoardObj.MoveToHousingPosition(c, pos);
			}
		}
	}

	public void RunMaxGameBoardsGameOverLogic()
	{
		// Runs only while shaking, which is the state reached when all slots are full.
		if (gameBoardsShaking)
		{
			StartCoroutine(coDropAllIncomingBoards());
		}
	
	}

	IEnumerator coDropAllIncomingBoards()
	{
		// Clears the flag and stops only the shake tweens before the drops start.
		gameBoardsShaking = false;
		StopTweeningPreviewBoards("ShakePreviewGameBoard");

		while (incomingPreviewBoards.Count > 0)
		{
			DropTopPreviewGameBoard();

			// Waits 1 / slots seconds between drops. With 6 slots that is about 0.167 s, so a full
			// stack empties in about one second.
			yield return new WaitForSeconds(1.0f / gameBoardSlots.Length);
		}

		if (eventGameBoardsMaxReachedAnimationComplete != null)
		{
			eventGameBoardsMaxReachedAnimationComplete();
		}

		yield return 0;

	}

	private void StartWarningPreviewGameBoards()
	{
		if (!warningPreviewGameBoards)
		{
			warningPreviewGameBoards = true;
			warningGameBoardSprite.renderer.enabled = true;

			// tween sprite
			iTween.ValueTo(warningGameBoardSprite.gameObject, iTween.Hash("name", "WarnPreviewGameBoard", 
			                                                              "from", 0.0f, "to", 1.0f, "time", 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
			                                                              "tween", iTween.EaseType.easeOutExpo,
			                                                              "onupdate", "OnUpdateTweenAlpha",
			                                                              "looptype", iTween.LoopType.pingPong));
		}
	}

	private void StopWarnningPreviewGameBoards()
	{
		if (warningPreviewGameBoards)
		{
			warningPreviewGameBoards = false;
			warningGameBoardSprite.renderer.enabled = false;

			iTween.StopByName(warningGameBoardSprite.gameObject, "WarnPreviewGameBoard");
		}
	}

	private void ShakePreviewGameBoards()
	{
		if (!gameBoardsShaking)
		{	
			// Stops any return-to-upright tweens left by StopShakingPreviewGameBoards so they do
			// not fight the new rocking.
			StopTweeningIncomingBoards("StopPreviewGameBoard");

			gameBoardsShaking = true;

			for (int c = 0; c < incomingPreviewBoards.Count; c++)
			{
				// Each board starts tilted ±30° at random, then tweens to the opposite angle in a
				// pingPong loop, so boards rock between -30° and 30° out of step.
				int dir = Random.Range(0, 2) == 0 ? -1 : 1;
				incomingPreviewBoards[c].transform.localRotation = Quaternion.Euler(0f, 0f, 30f * dir);
				iTween.RotateTo(incomingPreviewBoards[c].gameObject, iTween.Hash("name", "ShakePreviewGameBoard", 
				                                                                 "rotation", new Vector3(0, 0, 30 * -dir), 
				                                                                 "time", 0.25f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
				                                                                 "easetype", "linear",
				                                                                 "looptype", "pingPong"));

				//tween sprite
				incomingPreviewBoards[c].gameOverHighlightSprite.renderer.enabled = true;
				// The highlight pulse shares the shake tween name, so stopping
				// "ShakePreviewGameBoard" ends both the rocking and the pulse together.
				iTween.ValueTo(incomingPreviewBoards[c].gameOverHighlightSprite.gameObject, iTween.Hash("name", "ShakePreviewGameBoard", 
				                                                              "from", 0.0f, "to", 1.0f, "time", 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
				                                                              "tween", iTween.EaseType.easeOutExpo,
				                                                              "onupdate", "OnUpdateTweenAlpha",
				                                                              "looptype", iTween.LoopType.pingPong));
				
			}
		}
	}

	private void StopShakingPreviewGameBoards()
	{
		if (gameBoardsShaking)
		{
			gameBoardsShaking = false;

			StopTweeningIncomingBoards("ShakePreviewGameBoard");
			
			for (int c = 0; c < incomingPreviewBoards.Count; c++)
			{
				int dir = Random.Range(0, 2) == 0 ? -1 : 1;
				// Tweens each board back to upright under a separate name, which
				// ShakePreviewGameBoards stops if shaking resumes.
				iTween.RotateTo(incomingPreviewBoards[c].gameObject, iTween.Hash("name", "StopPreviewGameBoard", 
				                                                                 "rotation", new Vector3(0, 0, 0 * -dir), 
				                                                                 "time", 0.25f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
				                                                                 "easetype", "linear"));

				incomingPreviewBoards[c].gameOverHighlightSprite.renderer.enabled = false;

			}
		}
	}

	public bool IsGameBoardInPreview(DB_GameBoard gameBoard)
	{
		for (int i = 0; i < incomingPreviewBoards.Count; i++)
		{
			PreviewGameBoard previewBoard = incomingPreviewBoards[i];

			// Boards are matched by board_index, taken from the DB_GameBoard each preview holds
			// since InitializePreviewBoard.
			if (previewBoard.gameBoardRef.board_index == gameBoard.board_index)
			{
				return true;
			}
		}

		return false;
	}
	public void cbGameBoardClearedEvent()
	{
		DropPreviewGameBoard();
	}

	public void cbGameBoardPowerupExplodedEvent()
	{
		DropPreviewGameBoard();
	}

	/// <summary>
	/// Will drop the first element from the incoming boards list. 
	/// </summary>
	public void DropPreviewGameBoard()
	{
		if (incomingPreviewBoards.Count <= 0)
		{
			return;
		}

		PreviewGameBoard previewBoardObj = incomingPreviewBoards[0];
		if (previewBoardObj)
		{
			// Stops every move or shake tween on the board before physics takes over.
			iTween.Stop(previewBoardObj.gameObject);
			previewBoardObj.gameOverHighlightSprite.renderer.enabled = false;
			previewBoardObj.StartFalling();
			incomingPreviewBoards.RemoveAt(0);
			fallingPreviewBoards.Add(previewBoardObj);
		}

		int availableSlotsLeft = GetNumAvailableBoardSlots();
		// The warning ends only once more than two slots are free.
		if (warningPreviewGameBoards && availableSlotsLeft > 2)
		{
			StopWarnningPreviewGameBoards();
		}

		// Dropping from the full state swaps the shake for the warning, since one slot is now
		// free.
		if (gameBoardsShaking)
		{
			StopShakingPreviewGameBoards();
			StartWarningPreviewGameBoards();
		}

		if (eventDropPreviewGameBoard != null)
		{
			eventDropPreviewGameBoard();
		}
	}

	/// <summary>
	/// Will drop the last element from the incoming boards list. Needed this during the end game sequence where we drop the bottom visiable
	/// game boards and we want the first dropped boards to be at the bottom.
	/// </summary>
	public void DropTopPreviewGameBoard()
	{
		if (incomingPreviewBoards.Count <= 0)
		{
			return;
		}
		// Takes the last incoming board. Unlike DropPreviewGameBoard, it leaves the warning and
		// shake state untouched.
		PreviewGameBoard previewBoardObj = incomingPreviewBoards[incomingPreviewBoards.Count-1];
		if (previewBoardObj)
		{		
			previewBoardObj.StartFalling();
			incomingPreviewBoards.RemoveAt(incomingPreviewBoards.Count-1);
			fallingPreviewBoards.Add(previewBoardObj);
		}
		
		if (eventDropPreviewGameBoard != null)
		{
			eventDropPreviewGameBoard();
		}
	}
	
	public void ResetFallenOffDisplayObjToOffscreen(PreviewGameBoard previewGameBoard)
	{
		// Unity's object check skips a missing or destroyed board.
		if (previewGameBoard)
		{
			previewGameBoard.rigidbody.isKinematic = true;
			previewGameBoard.rigidbody.detectCollisions = false;
			previewGameBoard.transform.rotation = Quaternion.identity;
			previewGameBoard.transform.position = offScreenObj.transform.position;

			// Completes the cycle so the board can be reused by the next spawn.
			fallingPreviewBoards.Remove(previewGameBoard);
			leftOverPreviewBoards.Add(previewGameBoard);
		}
	}

	private void StopTweeningPreviewBoards(string tweenName = "")
	{
		for (int c = 0; c < previewGameBoards.Length; c++)
		{
			// An empty name stops all tweens on each board and its highlight; a name stops only
			// tweens with that name.
			if (tweenName == string.Empty)
			{
				iTween.Stop(previewGameBoards[c].gameObject);
				iTween.Stop(previewGameBoards[c].gameOverHighlightSprite.gameObject);
			}
			else
			{
				iTween.StopByName(previewGameBoards[c].gameObject, tweenName);
				iTween.StopByName(previewGameBoards[c].gameOverHighlightSprite.gameObject, tweenName);
			}
		}
	}
	
	private void StopTweeningIncomingBoards(string tweenName = "")
	{
		// Only boards currently in the incoming list are affected.
		for (int c = 0; c < incomingPreviewBoards.Count; c++)
		{
			if (tweenName == string.Empty)
			{
				iTween.Stop(incomingPreviewBoards[c].gameObject);
				iTween.Stop(incomingPreviewBoards[c].gameOverHighlightSprite.gameObject);
			}
			else
			{
				iTween.StopByName(incomingPreviewBoards[c].gameObject, tweenName);
				iTween.StopByName(incomingPreviewBoards[c].gameOverHighlightSprite.gameObject, tweenName);
			}
		}
	}

}
