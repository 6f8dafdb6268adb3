/*
 * Manages the row of score tiles that shows the word being spelled by moving each tile between
 * pools. leftOverScoreTiles holds idle tiles, currentWordScoreTiles holds the row in letter order,
 * and fallingScoreTiles and explodingScoreTiles hold tiles on their way back to the idle pool.
 * Awake hooks two GameDataController events: the first adds HUD, letter and per-tile hooks, and
 * the second returns every tile to the idle pool. When a board is initialized, a coroutine lays
 * out one tile per board letter, centred on screen, and raises eventScoreAreaInitializeComplete on
 * a timer. Letter entry fills the first empty tile, while deletes, clears, clicks and presses
 * reset or restate tiles from some index to the end of the row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreAreaController : MonoBehaviour 
{

	/// <summary>
	/// All tiles the area owns; ResetScoreAreaToDefault puts each of them into leftOverScoreTiles,
	/// and from then on tiles move between the lists below.
	/// </summary>
	public List<ScoreAreaTileController> scoreAreaTilesController;
	public GameObject scoreAreaOffscreenObj;
	public GameObject centerScreenObject;
	
	public tk2dFontData onScreenFont;
	public tk2dFontData cancellingFont;
	
	/// <summary>
	/// Set in Awake, or lazily by the Instance getter.
	/// </summary>
	static ScoreAreaController instance = null;
	
	/// <summary>
	/// Index i holds the tile for the i-th letter of the word; most handlers walk from one tile to
	/// the end of this list.
	/// </summary>
	public List<ScoreAreaTileController> currentWordScoreTiles;
	public List<ScoreAreaTileController> explodingScoreTiles;
	public List<ScoreAreaTileController> nextWordScoreTiles;
	public List<ScoreAreaTileController> fallingScoreTiles;
	public List<ScoreAreaTileController> leftOverScoreTiles;
	
	public delegate void EventScoreAreaInitializeComplete_EventHandler();
	public event EventScoreAreaInitializeComplete_EventHandler eventScoreAreaInitializeComplete;
	
	public delegate void EventScoreTileDropped_EventHandler(int index);
	public event EventScoreTileDropped_EventHandler eventScoreTileDropped;
	
	public delegate void EventScoreTileDroppingComplete_EventHandler();
	public event EventScoreTileDroppingComplete_EventHandler eventScoreTileDroppingComplete;
	
	/// <summary>
	/// Set by cbScoreAreaTilePressed to the tile a press run starts at, and reset to null and 0
	/// after a delete, clear, click or full cancel. cbScoreAreaTilePressed ignores a press on this
	/// same tile, so the reset lets the next press of it be handled.
	/// </summary>
	public ScoreAreaTileController lastPressedScoreTileController;
	public int lastPressedScoreTileControllerIndex;
	
	public bool takeBestScoredWordPicture;
	public bool initialized;
	
	// Awake for singleton setup
	void Awake() 
	{
	    instance = this;
		
		GameDataController.Instance.eventInitializeCoreGameplayControllers += cbInitializeCoreGameplayControllers;
		GameDataController.Instance.eventInitializeGameSessionData += cbInitializeGameSessionData;
		
		iTween.Init(gameObject);
	}
	
	public virtual void cbInitializeCoreGameplayControllers()
	{
		GameHudController.Instance.eventSubmitClicked += cbSubmitClicked;
		GameDataController.Instance.eventLetterEntered += cbLetterTileEntered;
		GameDataController.Instance.eventLetterDeleted += cbLetterDeleted;
		GameDataController.Instance.eventLettersCleared += cbLettersCleared;
		GameDataController.Instance.eventGameBoardInitialized += cbGameBoardInitialized;
		
		// Handlers are added with +=, so each call of this method adds one more subscription per
		// tile.
		for (int i = 0; i < scoreAreaTilesController.Count; i++)
		{
			ScoreAreaTileController scoreAreaTile = scoreAreaTilesController[i];
			scoreAreaTile.onScoreAreaTileScoreExplosion += cbScoreAreaTileScoreExplosion;
			scoreAreaTile.onScoreAreaTileClicked += cbScoreAreaTileClicked;
			scoreAreaTile.onScoreAreaTilePressed += cbScoreAreaTilePressed;
			scoreAreaTile.onScoreAreaTileCancelledPress += cbScoreAreaTileCancelledPress;
		}
	}
	
	public virtual void cbInitializeGameSessionData()
	{
		ResetScoreAreaToDefault();
	}

	void Update() 
	{
	}

	public void onGameRule_GameQuit_MainMenu_EventHandler()
	{
		// Stopping by string only affects coroutines started with that same string, which matches
		// the StartCoroutine("coInitializeScoreAreaTiles") call below.
		StopCoroutine("coInitializeScoreAreaTiles");
		StopCoroutine("coScoreAreaPerformScoreExplosionRoutine");
		
		ResetScoreAreaToDefault();
	}
	
	/// <summary>
	/// Empties every list and returns each tile offscreen with no content flags. The idle pool then
	/// holds all tiles in scoreAreaTilesController order, ready for the next board.
	/// </summary>
	public void ResetScoreAreaToDefault()
	{
		currentWordScoreTiles.Clear();
		explodingScoreTiles.Clear();
		nextWordScoreTiles.Clear();
		fallingScoreTiles.Clear();
		leftOverScoreTiles.Clear();
		
		for (int i = 0; i < scoreAreaTilesController.Count; i++) 
		{
			ScoreAreaTileController scoreAreaTile = scoreAreaTilesController[i];
			
			scoreAreaTile.SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_NONE, true);
			scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN);
			leftOverScoreTiles.Add(scoreAreaTile);
		}
	}
	
	public void ShowHintedWord()
	{
		for (int i = 0; i < currentWordScoreTiles.Count; i++) 
		{
			ScoreAreaTileController scoreAreaTile = currentWordScoreTiles[i];
			
			scoreAreaTile.SetContentFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_HINT, true);
		}
	}
	
	protected virtual void HideHintedWord()
	{
		for (int i = 0; i < currentWordScoreTiles.Count; i++) 
		{
			ScoreAreaTileController scoreAreaTile = currentWordScoreTiles[i];
			
			scoreAreaTile.ResetForHint();
		}
	}

	/// <summary>
	/// A tile raises this when its explosion happens; it moves from the exploding list back to the
	/// idle pool. A tile not in explodingScoreTiles is still added to the pool.
	/// </summary>
	public void cbScoreAreaTileScoreExplosion(ScoreAreaTileController explodedScoreTile)
	{
		explodingScoreTiles.Remove(explodedScoreTile);
		leftOverScoreTiles.Add(explodedScoreTile);
	}

	public void cbGameBoardInitialized(int boardIndex,
							           string scrambledWord,
							           GlobalReferences.GameBoardType boardType,
							           GlobalReferences.GameBoardCategory boardCategory)
	{
		StartCoroutine("coInitializeScoreAreaTiles");
	}
	
	/// <summary>
	/// The row is centred on centerScreenObject's x at the offscreen object's height, spaced
	/// SCORETILE_OFFSETDISTANCE (D) apart. With 4 letters spacesToMove is 1, so the start is 1.5D
	/// left of centre and the slots are at -1.5D, -0.5D, 0.5D and 1.5D. With 5 letters the start is
	/// 2D left and the slots run from -2D to 2D.
	/// </summary>
	IEnumerator coInitializeScoreAreaTiles()
	{
		Vector3 targetPosition = centerScreenObject.transform.position;
		targetPosition.y = scoreAreaOffscreenObj.transform.position.y;
		
		//First come in score area tiles
		GlobalReferences.GameBoardType boardType = (GlobalReferences.GameBoardType)GameDataController.Instance.dbCurrentGameBoard.board_type;
		int numLetters = GameBoardController.Instance.GetBoardArrangementNumTiles(boardType);
		// Tiles already in the row count toward numLetters, and only the remainder are taken from
		// the idle pool. If the row already holds more tiles than numLetters, all of them still
		// move in and none are taken.
		int numLettersInInitialScoreArea = Mathf.Min(currentWordScoreTiles.Count, numLetters);
		
		if (numLetters % 2 == 0)
		{
			int spacesToMove = (numLetters / 2) - 1;
			targetPosition.x -= (GlobalReferences.SCORETILE_OFFSETDISTANCE / 2) + (GlobalReferences.SCORETILE_OFFSETDISTANCE * spacesToMove);
		}
		else
		{
			int spacesToMove = ((numLetters - 1) / 2);
			targetPosition.x -= (GlobalReferences.SCORETILE_OFFSETDISTANCE * spacesToMove);
		}
		
		// Tiles already in the row fill the first slots; targetPosition then points at the first
		// free slot.
		for (int i = 0; i < currentWordScoreTiles.Count; i++)
		{	
			ScoreAreaTileController scoreAreaTileController = currentWordScoreTiles[i];
			scoreAreaTileController.MoveIntoScreen(i, targetPosition);
			
			targetPosition.x += GlobalReferences.SCORETILE_OFFSETDISTANCE;
		}
		
		//Initialize second set of blank tiles
		Vector3 offScreenPos = scoreAreaOffscreenObj.transform.position;
		// Each new tile starts offscreen, D further right than the last, and spawns toward its
		// slot. Tiles are taken from the head of leftOverScoreTiles, so the pool must hold at
		// least numLetters minus the tiles already in the row, or indexing [0] throws.
		for (int j = numLettersInInitialScoreArea; j < numLetters; j++)
		{
			//track which tile objects aren't being shown
			ScoreAreaTileController scoreAreaTileController = leftOverScoreTiles[0];
			
			// Unity's object check skips placing a destroyed tile, but it is still added to the
			// row and removed from the pool.
			if (scoreAreaTileController)
			{
				scoreAreaTileController.transform.position = offScreenPos;
				
				scoreAreaTileController.InitializeStateSpawning(j, targetPosition);
			}
			
			offScreenPos.x += GlobalReferences.SCORETILE_OFFSETDISTANCE;
			targetPosition.x += GlobalReferences.SCORETILE_OFFSETDISTANCE;
			
			currentWordScoreTiles.Add(scoreAreaTileController);
			leftOverScoreTiles.RemoveAt(0);
		}
		
		// Completion comes from this timer, 1.2 × SCOREAREA_MOVEIN_TIME after the moves start, not
		// from the tiles themselves.
		yield return new WaitForSeconds(GlobalReferences.SCOREAREA_MOVEIN_TIME * 1.2f);
		
		if (eventScoreAreaInitializeComplete != null)
			eventScoreAreaInitializeComplete();
		
		yield return 0;
	}
	
	/// <summary>
	/// Gives the entered piece to the lowest-index tile that has neither FLAG_LETTER_SPAWN nor
	/// FLAG_LETTER. If every tile has one of these flags, the letter is not shown.
	/// </summary>
	public void cbLetterTileEntered(GameBoardSetupPiece setupPiece, string newWord)
	{
		for (int i = 0; i < currentWordScoreTiles.Count; i++)
		{
			ScoreAreaTileController scoreAreaTileController = currentWordScoreTiles[i];
			
			if (!scoreAreaTileController.ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN) &&
				!scoreAreaTileController.ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER))
			{
				scoreAreaTileController.InitializeFlagLetter(setupPiece);
				
				break;
			}
		}
	}

	/// <summary>
	/// Clears the letter from every tile at an index of newWord.Length or above, so only the
	/// letters of the shortened word remain. For example, with 6 tiles and a 3-letter word, indices
	/// 5, 4 and 3 are cleared.
	/// </summary>
	public void cbLetterDeleted(string newWord)
	{
		for (int i = currentWordScoreTiles.Count - 1; i >= newWord.Length; i--)
		{
			ScoreAreaTileController scoreTile = currentWordScoreTiles[i];
			
			scoreTile.ResetLetterSetupFlagAndReference();
			scoreTile.ResetLetterSpawnerFlagAndReference();
		}
		
		lastPressedScoreTileController = null;
		lastPressedScoreTileControllerIndex = 0;
		
		if (eventScoreTileDroppingComplete != null)
				eventScoreTileDroppingComplete();
	}
	
	/// <summary>
	/// Same as cbLetterDeleted with an empty word: every tile in the row loses its letter.
	/// </summary>
	public void cbLettersCleared()
	{
		for (int i = currentWordScoreTiles.Count - 1; i >= 0; i--)
		{
			ScoreAreaTileController scoreTile = currentWordScoreTiles[i];
			
			scoreTile.ResetLetterSetupFlagAndReference();
			scoreTile.ResetLetterSpawnerFlagAndReference();
		}
		
		lastPressedScoreTileController = null;
		lastPressedScoreTileControllerIndex = 0;
		
		if (eventScoreTileDroppingComplete != null)
				eventScoreTileDroppingComplete();
	}
	
	/// <summary>
	/// A click removes letters from the clicked tile to the end of the row; the press preview is
	/// then dropped and listeners are told the drop is done.
	/// </summary>
	public void cbScoreAreaTileClicked(ScoreAreaTileController tile)
	{	
		if (tile != null && currentWordScoreTiles.Count > 0)
		{
			ProcessTileClickedInScoreArea(tile, false, true);
			
			lastPressedScoreTileController = null;
			lastPressedScoreTileControllerIndex = 0;
			
			if (eventScoreTileDroppingComplete != null)
				eventScoreTileDroppingComplete();
		}
	}
	
	/// <summary>
	/// Walks the row, and from clickedTile onward sets each tile back to STATE_ONSCREEN. When
	/// letters is true it also clears each of those tiles' letter and raises eventScoreTileDropped
	/// with its index. If clickedTile is not in the row, nothing changes.
	/// </summary>
	public void ProcessTileClickedInScoreArea(ScoreAreaTileController clickedTile, bool bonuses, bool letters)
	{
		if (clickedTile != null && currentWordScoreTiles.Count > 0)
		{		
			bool hasStarted = false;
			
			for (int i = 0; i < currentWordScoreTiles.Count; i++)
			{
				ScoreAreaTileController scoreAreaTile = currentWordScoreTiles[i];
				
				if (scoreAreaTile == clickedTile)
					hasStarted = true;
				
				if (hasStarted && scoreAreaTile)
				{
					if (letters)
					{
						scoreAreaTile.ResetLetterSetupFlagAndReference();
						scoreAreaTile.ResetLetterSpawnerFlagAndReference();
						
						if (eventScoreTileDropped != null)
							eventScoreTileDropped(i);
					}
					
					scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN);
				}
			}
		}
	}
	
	/// <summary>
	/// Previews what a click would remove. From the pressed tile to the end, tiles holding a board
	/// piece turn STATE_CANCELLING and empty ones STATE_ONSCREEN, while tiles before it are left as
	/// they are.
	/// </summary>
	public void cbScoreAreaTilePressed(ScoreAreaTileController tileController)
	{	
		if (tileController != lastPressedScoreTileController && currentWordScoreTiles.Count > 0)
		{	
			bool hasStarted = false;
			
			for (int i = 0; i < currentWordScoreTiles.Count; i++)
			{
				ScoreAreaTileController scoreAreaTile = currentWordScoreTiles[i];
				
				if (!hasStarted && scoreAreaTile == tileController)
				{
					hasStarted = true;
					
					lastPressedScoreTileController = scoreAreaTile;
					lastPressedScoreTileControllerIndex = i;
				}
				
				if (hasStarted)
				{
					//only show letters with setupPiece Spawned
					if (scoreAreaTile.GetBoardSetupPiece() != null)
						scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_CANCELLING);
					else
						scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN);
				}
			}
		}
	}
	
	/// <summary>
	/// Indexing [0] requires a non-empty row. Cancelling the pressed tile itself returns the whole
	/// row to onscreen and clears the press.
	/// </summary>
	public void cbScoreAreaTileCancelledPress(ScoreAreaTileController tileController)
	{
		ScoreAreaTileController firstTile = currentWordScoreTiles[0];
		
		//everything cancelled
		if (tileController == lastPressedScoreTileController)
		{
			for (int i = 0; i < currentWordScoreTiles.Count; i++)
			{
				ScoreAreaTileController scoreAreaTile = currentWordScoreTiles[i];
				
				scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN);
			}
			
			lastPressedScoreTileController = null;
			lastPressedScoreTileControllerIndex = 0;
		}
		else if (lastPressedScoreTileController != null && GetScoreAreaTileObjIndex(tileController) < lastPressedScoreTileControllerIndex)
		{
			bool hasStarted = false;
			
			for (int i = 0; i < currentWordScoreTiles.Count; i++)
			{
				ScoreAreaTileController scoreAreaTile = currentWordScoreTiles[i];
				
				// Tiles before the pressed one return to onscreen; the pressed tile is set
				// onscreen here and then re-marked by the block below.
				if (!hasStarted)
				{
					scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN);

					if (scoreAreaTile == lastPressedScoreTileController)
						hasStarted = true;
				}
				
				if (hasStarted)
				{
					//only show letters with setupPiece Spawned
					if (scoreAreaTile.GetBoardSetupPiece() != null)
						scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_CANCELLING);
					else
						scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN);
				}
			}
		}
	}

	/// <summary>
	/// Tiles holding a board piece leave the row for the idle pool offscreen, and empty tiles stay.
	/// i-- makes up for Remove shifting later tiles down, so a row of [A, B, empty] removes A, then
	/// B at index 0, and keeps the empty tile.
	/// </summary>
	private void cbSubmitClicked()
	{
		for (int i = 0; i < currentWordScoreTiles.Count; i++)
		{
			ScoreAreaTileController scoreAreaTile = currentWordScoreTiles[i];
			
			if (scoreAreaTile.GetBoardSetupPiece() != null)
			{
				scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN);
				leftOverScoreTiles.Add(scoreAreaTile);
				currentWordScoreTiles.Remove(scoreAreaTile);
				i--;
			}
		}
	}
	
	/// <summary>
	/// Returns null for any index outside the row.
	/// </summary>
	public ScoreAreaTileController GetScoreAreaTileByIndex(int index)
	{
		if (index > -1 && index < currentWordScoreTiles.Count)
			return currentWordScoreTiles[index];
		
		return null;
	}
	
	public int GetScoreAreaTileObjIndex(ScoreAreaTileController tile)
	{
		for (int i = 0; i < currentWordScoreTiles.Count; i++)
		{
			if (currentWordScoreTiles[i] == tile)
				return i;
		}
		
		return -1;
	}

	public int GetNumScoreAreaTiles()
	{
		return currentWordScoreTiles.Count;
	}

	/// <summary>
	/// Moves numToBreak tiles from the front of the row into fallingScoreTiles; numToBreak must not
	/// exceed the row length. A destroyed tile at [0] is not removed, so the same slot is tested
	/// again on the next pass.
	/// </summary>
	public void DropScoreTilesFromScoreArea(int numToBreak)
	{
		for (int i = 0; i < numToBreak; i++)
		{
			ScoreAreaTileController scoreAreaTile = currentWordScoreTiles[0];

			if (scoreAreaTile)
			{
				scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_FALLING);
				fallingScoreTiles.Add(scoreAreaTile);
				currentWordScoreTiles.RemoveAt(0);
			}
		}
	}
	
	/// <summary>
	/// The Contains check ignores tiles that are not falling, so a tile can't be added to the pool
	/// twice this way.
	/// </summary>
	public void ResetFallenOffScoreTile(ScoreAreaTileController fallenGameObj)
    {
		if (fallingScoreTiles.Contains(fallenGameObj))
		{
			leftOverScoreTiles.Add(fallenGameObj);
			fallingScoreTiles.Remove(fallenGameObj);
		}
	}
	           
	public void InitiateGameOverSequence()
	{
		for (int i = 0; i < currentWordScoreTiles.Count; i++)
		{
			ScoreAreaTileController scoreAreaTile = currentWordScoreTiles[i];
			
			scoreAreaTile.SetActiveState(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_DISABLED);
		}
	}
	
	public void HideScoreArea()
	{
		for (int i = 0; i < scoreAreaTilesController.Count; i++)
		{
			ScoreAreaTileController tilecontroller = scoreAreaTilesController[i];
			
			Util.Instance.HideGameObjectAndChildren(tilecontroller.gameObject, true);
		}
	}
	
	public void ShowScoreArea()
	{
		for (int i = 0; i < scoreAreaTilesController.Count; i++)
		{
			ScoreAreaTileController tilecontroller = scoreAreaTilesController[i];
			
			Util.Instance.ShowGameObjectAndChildren(tilecontroller.gameObject, true);
		}
	}
	
	/// <summary>
	/// scoreTileIndex is a row index written as text, and an empty string means all tiles.
	/// int.Parse throws on non-numeric text, and an index outside the row throws on lookup.
	/// </summary>
	public void EnableInput(bool enable, string scoreTileIndex = "")
	{
		if (scoreTileIndex != string.Empty)
		{
			int index = int.Parse(scoreTileIndex);
			ScoreAreaTileController scoreTile = currentWordScoreTiles[index];
			scoreTile.EnableInput(enable);
		}
		else
		{
			for (int i = 0; i < currentWordScoreTiles.Count; i++)
			{
				ScoreAreaTileController scoreTile = currentWordScoreTiles[i];
				scoreTile.EnableInput(enable);
			}	
		}
	}
	
	public tk2dButton GetScoreAreaTileTk2dButtonByIndex(int scoreTileIndex)
	{
		return currentWordScoreTiles[scoreTileIndex].scoreAreaTileButton.buttonInstance;
	}
	
	/// <summary>
	/// Returns the first tile in the row with a bonus whose enum name appears as a substring of
	/// bonus, or null if there is none.
	/// </summary>
	public GameObject GetScoreAreaTileBonusByString(string bonus)
	{
		for (int i = 0; i < currentWordScoreTiles.Count; i++)
		{
			if (currentWordScoreTiles[i].bonusType != GlobalReferences.BonusPickupType.BonusPickupType_None &&
				bonus.Contains(currentWordScoreTiles[i].bonusType.ToString()))
			{
				return currentWordScoreTiles[i].gameObject;
			}
		}
		
		return null;
	}
	
	public Vector3 GetScoreAreaOffscreenPosition()
	{
		return scoreAreaOffscreenObj.transform.position;
	}
	
	/// <summary>
	/// Returns the Awake instance if there is one, otherwise the first ScoreAreaController found in
	/// the scene, otherwise a new GameObject with the component added.
	/// </summary>
	public static ScoreAreaController Instance 
	{
		get 
		{
			if (instance == null) 
			{
				instance = FindObjectOfType(typeof(ScoreAreaController)) as ScoreAreaController;
				
				if (instance == null)
				{
					instance = new GameObject("ScoreAreaController").AddComponent<ScoreAreaController>();
				}
			}
			return instance;
		}
	}
}
