/*
 * Runs one word board through a round. It deals a word's letters onto its setup pieces and tweens
 * the board from a spawn-from point to a spawn-to point. Later it tweens the board to an explode
 * point, then snaps it back to the spawn-from point and hides it. Coroutines raise the
 * spawn-complete and moved-offscreen events after timed waits, and quitting a session resets the
 * board. It also listens to each GameBoardBonusLines it holds, reorders the cleared lines' visuals
 * when one clears or is blocked, and forwards both events to its own subscribers.
 */
using UnityEngine;
using System.Collections;

public class GameBoard : MonoBehaviour
{
	public GameObject main_board_tile;
	
	//------------------------------
	// VARIABLES - PIECES
	public GameObject[] letterTiles;
	/// <summary>
	/// Bound in Initialize. The handlers and count queries below walk this array in order, and with
	/// an empty array every all-cleared check returns true.
	/// </summary>
	public GameBoardBonusLines[] gameBoardBonusLines;
	/// <summary>
	/// InitializeBoard deals one letter to each piece in array order, and GetLettersOnBoard reads
	/// them back in that same order.
	/// </summary>
	public GameBoardSetupPiece[] setupBoardPieces;
	
	//------------------------------
	// VARIABLES
	public Vector3 originalPosition;

	public tk2dSprite gameBoardSprite;
	/// <summary>
	/// This object, not this component's transform, is the one tweened, shown, hidden and snapped
	/// back to the spawn-from point by ResetGameBoard.
	/// </summary>
	public GameObject gameBoardObject;
	public tk2dSprite gameBoardCategorySprite;
	public GlobalReferences.GameBoardCategory boardCategory;
	public GlobalReferences.GameBoardType boardType;
	
	//------------------------------
	// EVENTS
	public delegate void EventGameBoardSpawnBegin_EventHandler(GameBoard board);
	public event EventGameBoardSpawnBegin_EventHandler onGameBoardSpawnBegin;
	
	public delegate void EventGameBoardSpawnComplete_EventHandler(GameBoard board);
	/// <summary>
	/// Raised by coSpawnGameBoard after a fixed wait rather than by the spawn tween finishing.
	/// </summary>
	public event EventGameBoardSpawnComplete_EventHandler eventGameBoardSpawnComplete;
	
	public delegate void EventGameBoardShatterComplete_EventHandler(GameDataController.eWORD_SUBMISSION submissionType, GameBoard board);
	/// <summary>
	/// Raised by coWaitForBoardToMoveOffscreen, which passes through the submission type handed to
	/// MoveGameBoardOffscreen.
	/// </summary>
	public event EventGameBoardShatterComplete_EventHandler eventGameBoardMovedOffscreen;
	
	public delegate void EventGameBoardBonusLinedCleared_EventHandler(GameBoardSetupPiece gameBoardSetupPiece, GameBoardBonusLines bonusLine);
	/// <summary>
	/// Forwarded from a bonus line only after the cleared lines' visuals have been reordered.
	/// </summary>
	public event EventGameBoardBonusLinedCleared_EventHandler eventBonusLineCleared;
	
	public delegate void EventBonusLineBlocked_EventHandler(GameBoardBonusLines bonusLine);
	public event EventBonusLineBlocked_EventHandler eventBonusLineBlocked;
	
	//--------------------------------------------------------------
	// MAIN METHODS	
	private void Start()
	{
		Initialize();
	}
	
	protected virtual void Initialize()
	{
		// Records this component's own position, not gameBoardObject's.
		originalPosition = transform.position;
		iTween.Init(this.gameObject);
		
		// When a session is quit, the board is reset through cbQuitGameSessionEvent.
		SaveData_Local_Controller.Instance.eventQuitGameSession += cbQuitGameSessionEvent;
		
		// Bind to each bonus lines
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			// Both bindings are made once, in Start, so the handlers below run for every clearing
			// or blocking raised afterwards.
			gameBoardBonusLines[i].eventBonusLineCleared += cbBonusLineClearedEvent;
			gameBoardBonusLines[i].eventBonusLineBlocked += cbBonusLineBlockedEvent;
		}
	}
	
	void Update()
	{
		
	}
	
	//------------------------------------------------
	// EVENT HANDLERS
	public void cbQuitGameSessionEvent()
	{
		ResetGameBoard();
	}
	
	//------------------------------------------------
	// PUBLIC METHODS
	public void ResetSetupLetterTiles()
	{
		for (int i = 0; i < setupBoardPieces.Length; i++)
		{
			setupBoardPieces[i].SetStateClean();
		}
	}
	
	//--------------------------------------------------------------
	// GENERAL PUBLIC METHODS
	public virtual void EnableInput(bool enable, string tileNames = "")
	{
		for (int i = 0; i < setupBoardPieces.Length; i++)
		{
			// An empty tileNames affects every piece. Otherwise a piece is affected when its
			// letter tile's object name occurs anywhere inside tileNames, so one string can name
			// several tiles.
			if (tileNames == string.Empty || tileNames.Contains(setupBoardPieces[i].letterTile.gameObject.name))
			{
				setupBoardPieces[i].letterTile.EnableInput(enable);
			}
		}
	}

	public string GetLettersOnBoard()
	{
		string letters = string.Empty;
		for (int i = 0; i < setupBoardPieces.Length; i++)
		{
			GameBoardSetupPiece setupPiece = setupBoardPieces[i];
			LetterTile letterOnBoard = setupPiece.letterTile;
			// The Unity object test skips pieces whose letter tile is missing. Letters come out in
			// setupBoardPieces order, so pieces holding C, A and T give "CAT".
			if (letterOnBoard) { letters += letterOnBoard.characterString; }
		}
		
		return letters;
	}
	
	public virtual GameObject GetBonusLineGameObject(string bonusLineName)
	{
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			// An empty name never matches, so it yields null. Otherwise the first line whose
			// object name equals it is returned.
			if (bonusLineName != string.Empty)
			{
				if (bonusLineName == gameBoardBonusLines[i].gameObject.name)
				{
					return gameBoardBonusLines[i].gameObject;
				}
			}
		}		
		
		return null;
	}

	public virtual tk2dButton GetLetterTileTk2dButton(string tileName)
	{
		for (int i = 0; i < setupBoardPieces.Length; i++)
		{
			if (tileName != string.Empty)
			{
				// Matches the setup piece's own object name, whereas EnableInput matches the
				// letter tile's object name.
				if (tileName == setupBoardPieces[i].gameObject.name)
				{
					return setupBoardPieces[i].letterTile.buttonInstance;
				}
			}
		}

		return null;
	}

	public virtual tk2dButton GetLetterTileTk2dButtonFromCharacter(string letterCharacter)
	{
		for (int i = 0; i < setupBoardPieces.Length; i++)
		{
			// Only pieces still showing an unused letter qualify. Once one piece's letter is used,
			// the next piece with the same character is returned, or null if there is none.
			if ((setupBoardPieces[i].eState == GameBoardSetupPiece.eSetupPiece_State.eSTATE_LETTER) &&
			    (letterCharacter == setupBoardPieces[i].letterTile.letterTextMesh.text))
			{
				return setupBoardPieces[i].letterTile.buttonInstance;
			}
		}
		
		return null;
	}	
	
	public void SetCategory(GlobalReferences.GameBoardCategory newCategory)
	{
		boardCategory = newCategory;
		UpdateCategoryDisplay();
	}
	
	private void UpdateCategoryDisplay()
	{
		// Hiding the marker first means every category other than LevelUp leaves it hidden.
		gameBoardCategorySprite.renderer.enabled = false;
		
		if (boardCategory == GlobalReferences.GameBoardCategory.GameBoardCategory_LevelUp)
		{
			gameBoardCategorySprite.spriteId = gameBoardCategorySprite.GetSpriteIdByName("ExclamationMark");
			gameBoardCategorySprite.renderer.enabled = true;
		}
	}
	
	//--------------------------------------------------------------
	// SPAWN METHODS
	public void InitializeGameBoard(string word, bool inOrder = false)
	{
		// The begin event fires only after the letters are dealt and the spawn tween and coroutine
		// have started, so handlers see a filled board that is already moving.
		InitializeBoard(word, inOrder);
		
		if (onGameBoardSpawnBegin != null) { onGameBoardSpawnBegin(this); }
	}
	
	public void InitializeBoard(string word, bool inOrder)
	{
		// This must come first. It stops running tweens and named coroutines, snaps the board to
		// the spawn-from point and, through ResetBonusLines, clears each line's cleared flag,
		// which InitializeBonusLines leaves untouched.
		ResetGameBoard();
		
		InitializeBonusLines();
		
		// Each piece takes one character out of this list, so the word needs at least as many
		// characters as there are pieces; any surplus characters are never placed.
		ArrayList charList = new ArrayList(word.ToCharArray());
		GameBoardSetupPiece setupPiece = null;
		for (int i = 0; i < setupBoardPieces.Length; i++)
		{
			setupPiece = setupBoardPieces[i];
			
			// If not being drawn in order, pick one of 
			// the letters at random and remove it
			int index = 0;
			// Random.Range with int bounds excludes the upper bound, so the index is always valid.
			// With "CAT" and inOrder true, the index stays 0 and the pieces get C, A, T; with
			// inOrder false, the draws come from 3, then 2, then 1 remaining characters.
			if (inOrder == false)
			{
				index = UnityEngine.Random.Range(0, charList.Count);
			}
			string letter = charList[index].ToString();
			setupPiece.SetStateLetter(letter, GlobalReferences.GetLetterPointValue(letter));
			// Removing the drawn character places each character of the word once, and repeated
			// letters are placed once per occurrence.
			charList.RemoveAt(index);
		}
		
		Util.Instance.ShowGameObjectAndChildren(this.gameBoardObject);
		UpdateCategoryDisplay();
		
		// Move board into spawn position
		GameObject moveToPosObj = GameBoardController.Instance.GetSpawnToGameObject();		
		// The tween length is the creation time scaled by the animation speed factor.
		iTween.MoveTo(gameBoardObject, iTween.Hash(
													"name", "wordometryBoardInit", 
													"position", moveToPosObj.transform.position, 
													"time", GlobalReferences.WORDOMETRY_CREATION_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
													"easeType", iTween.EaseType.easeOutQuad
		));
		
		// Started by name so that ResetGameBoard's StopCoroutine(string) can cancel it if the
		// board is reset mid-spawn.
		StartCoroutine("coSpawnGameBoard");
	}
	
	private IEnumerator coSpawnGameBoard()
	{
		yield return new WaitForSeconds(GlobalReferences.WORDOMETRY_CREATION_TIME + .1f);
		if (eventGameBoardSpawnComplete != null) { eventGameBoardSpawnComplete(this); }
		yield return 0;
	}	
	
	public void MoveGameBoardOffscreen(GameDataController.eWORD_SUBMISSION submissionType)
	{
		MoveGameBoardOffscreen();		
		// Started from its enumerator, out of reach of ResetGameBoard's stop by name: the shatter's
		// own oncomplete resets the board 0.1 seconds before this reports it offscreen.
		StartCoroutine(coWaitForBoardToMoveOffscreen(submissionType));
	}
	
	private IEnumerator coWaitForBoardToMoveOffscreen(GameDataController.eWORD_SUBMISSION submissionType)
	{
		yield return new WaitForSeconds((GlobalReferences.WORDOMETRY_SHATTERING_TIME + .1f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		if (eventGameBoardMovedOffscreen != null) { eventGameBoardMovedOffscreen(submissionType, this); }
		yield return 0;
	}
	
	public void ResetGameBoardToOffscreen()
	{
		ResetGameBoard();
	}
	
	//--------------------------------------------------------------
	// LEGACY METHODS
	public void ResetGameBoard()
	{
		// Stopping the tween first keeps it from moving the board after the snap below. String
		// stops only reach coroutines started by name, and of the three named here, only
		// coSpawnGameBoard is started that way.
		iTween.Stop(gameBoardObject);
		StopCoroutine("coSpawnGameBoard");
		StopCoroutine("coWaitForBoardToMoveOffscreen");
		StopCoroutine("coWaitForShatterToFinish");
		gameBoardCategorySprite.renderer.enabled = false;
		
		gameBoardObject.transform.position = GameBoardController.Instance.GetSpawnFromGameObject().transform.position;
		ResetBonusLines();
	}
	
	protected void MoveGameBoardOffscreen()
	{		
		// The shatter moves gameBoardObject to the controller's explode object, and its oncomplete
		// then resets and hides the board.
		Vector3 exploadingObjVec = GameBoardController.Instance.gameBoardExplodeObj.gameObject.transform.position;
		// Shatter up game board
		iTween.MoveTo(gameBoardObject.gameObject, iTween.Hash(
																"position", exploadingObjVec,
																"time", GlobalReferences.WORDOMETRY_SHATTERING_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
																"oncomplete", "oniTweenGameBoardShatterEnd", 
																"easeType", iTween.EaseType.easeInOutSine
		));
		
		// The bonus lines explode as the board starts moving, not when the move ends.
		ExplodeBonusLines();
	}

	// oncomplete of the shatter move: the shattered board is parked offscreen and hidden.
	private void oniTweenGameBoardShatterEnd()
	{
		ResetGameBoardToOffscreen();
		Util.Instance.HideGameObjectAndChildren(gameBoardObject, true);
	}

	public GameObject GetMainBoardTile()
	{
		return main_board_tile;
	}
	
	//--------------------------------------------------------------
	// COMBO METHODS
	
	// Initializes a new bonus line for a new round
	public void InitializeBonusLines()
	{
		// Reinitialises each line's counter and visual for the round, but not its cleared flag.
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			gameBoardBonusLines[i].InitializeActivationSet();
		}
	}
	
	/// <summary>
	/// Reads the flag field directly, while the counters below read the same flag through
	/// IsBonusLineCleared.
	/// </summary>
	public virtual bool AreAllBonusLinesCleared()
	{
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			if (gameBoardBonusLines[i].bonusLineCleared == false) { return false; }
		}
		return true;
	}

	public int GetNumBonusLinesCleared()
	{
		int numBonusLinedCleared = 0;
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			if (gameBoardBonusLines[i].IsBonusLineCleared())
			{
				numBonusLinedCleared++;
			}
		}
		return numBonusLinedCleared;
	}
	
	public int GetNumBonusLines()
	{
		return gameBoardBonusLines.Length;
	}

	/// <summary>
	/// Gives the same answer as AreAllBonusLinesCleared, by counting instead: 2 cleared of 3 gives
	/// false, 3 of 3 gives true, and 0 of 0 gives true.
	/// </summary>
	public bool AreAllCombosActive()
	{
		int combosCleared = 0;
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			if (gameBoardBonusLines[i].IsBonusLineCleared())
			{
				combosCleared++;
			}
		}
		
		if (combosCleared == gameBoardBonusLines.Length)
			return true;
		return false;
	}

	public void ResetBonusLines()
	{
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			gameBoardBonusLines[i].ResetComboCount();
		}
	}

	//--------------------------------------------------------
	// cbBonusLineClearedEvent
	public void cbBonusLineClearedEvent(GameBoardSetupPiece gameBoardSetupPiece, GameBoardBonusLines bonusLine)
	{
		// First move all currently Active Combos backwards
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			// This includes the line that just cleared, because GameBoardBonusLines sets its flag
			// before raising the event. That line moves back with the rest and is then brought to
			// the front below.
			if (gameBoardBonusLines[i].bonusLineCleared == true)
			{
				gameBoardBonusLines[i].bonusLine.MoveBack();
			}
		}
		
		// Now move the passed in Combo to the front
		bonusLine.bonusLine.SendToFront();
		
		if (eventBonusLineCleared != null) { eventBonusLineCleared(gameBoardSetupPiece, bonusLine); }
	}

	public void cbBonusLineBlockedEvent(GameBoardBonusLines bonusLine)
	{
		// First move all currently Active Combos forwards
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			// The blocked line's flag was cleared before the event, so only the lines that are
			// still cleared move forward.
			if (gameBoardBonusLines[i].bonusLineCleared == true)
			{
				gameBoardBonusLines[i].bonusLine.MoveForward();
			}
		}
		
		if (eventBonusLineBlocked != null) { eventBonusLineBlocked(bonusLine); }
	}
	
	public void ExplodeBonusLines()
	{
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			// Each element is already a GameBoardBonusLines, so this fetches the first such
			// component on the same object; the test below skips a failed lookup.
			GameBoardBonusLines lines = gameBoardBonusLines[i].GetComponent("GameBoardBonusLines") as GameBoardBonusLines;
			if (lines)
			{
				lines.bonusLine.ExplodeBonusLine();
			}
		}
	}

	public void GlowBonusLines()
	{
		for (int i = 0; i < gameBoardBonusLines.Length; i++)
		{
			GameBoardBonusLines lines = gameBoardBonusLines[i].GetComponent("GameBoardBonusLines") as GameBoardBonusLines;
			// Only cleared lines glow.
			if (lines.IsBonusLineCleared() == true)
			{
				lines.bonusLine.GlowPath();
			}			
		}
	}
}
