/*
 * Watches a fixed set of setup pieces and keeps one cleared flag for them. The line counts as
 * cleared once none of its pieces still holds an unused letter. State changes arrive through
 * handlers bound in Start: a used letter either clears the line or, if letters remain, flashes it,
 * and a letter returned to a cleared line blocks it again. Every transition changes the flag
 * before raising its event, and GameBoard relies on that order when it reorders line visuals.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBoardBonusLines : MonoBehaviour
{
	public List<GameBoardSetupPiece> setupPieces;
	public BonusLine bonusLine;
	
	private int ComboCounter;
	public bool bonusLineCleared;

	//--------------------------------------------------------------
	// EVENTS
	public delegate void EventBonusLineFlashed_EventHandler(GameBoardBonusLines bonusLine);
	public event EventBonusLineFlashed_EventHandler eventBonusLineFlashed;
	
	public delegate void EventBonusLineCleared_EventHandler(GameBoardSetupPiece gameBoardSetupPiece, GameBoardBonusLines bonusLine);
	public event EventBonusLineCleared_EventHandler eventBonusLineCleared;
	
	public delegate void EventBonusLineBlocked_EventHandler(GameBoardBonusLines bonusLine);
	public event EventBonusLineBlocked_EventHandler eventBonusLineBlocked;
	
	//--------------------------------------------------------------
	// MAIN METHODS	
	private void Awake()
	{
	}
	
	private void Start()
	{
		ComboCounter = 0;
		// Bind to change events
		for (int i = 0; i < setupPieces.Count; i ++)
		{
			GameBoardSetupPiece setupPiece = setupPieces[i];
			setupPiece.eventSetupPieceStateChanged += OnSetupPieceStateChangedEvent;
		}	
	}
	
	private void Update()
	{
		
	}
	
	//--------------------------------------------------------------
	// PUBLIC METHODS
	public void InitializeActivationSet()
	{
		ComboCounter = 0;
		bonusLine.InitializeBonusLine();
	}
	
	//--------------------------------------------------------------
	// EVENT HANDLERS
	public void OnSetupPieceStateChangedEvent(GameBoardSetupPiece gameBoardSetupPiece)
	{
		// States other than used and letter are ignored here.
		if (gameBoardSetupPiece.eState == GameBoardSetupPiece.eSetupPiece_State.eSTATE_LETTER_USED)
		{
			OnSetupLetterTileUsedEvent(gameBoardSetupPiece);
		}
		else if (gameBoardSetupPiece.eState == GameBoardSetupPiece.eSetupPiece_State.eSTATE_LETTER)
		{
			OnSetupLetterTileReturnedEvent(gameBoardSetupPiece);
		}
	}
	
	public void OnSetupLetterTileUsedEvent(GameBoardSetupPiece gameBoardSetupPiece)
	{
		// A line that is already cleared ignores further used letters, so the cleared event fires
		// once per clearing.
		if (bonusLineCleared == false)
		{
			bool allPiecesCleared = true;
			for (int i = 0; i < setupPieces.Count; i++)
			{
				GameBoardSetupPiece setupPiece = setupPieces[i];
				// Only the letter state blocks clearing, so a piece in any other state counts as
				// cleared. With three pieces, using two leaves one letter and raises the flash
				// event; using the third clears the line and raises the cleared event with that
				// third piece.
				if (setupPiece.eState == GameBoardSetupPiece.eSetupPiece_State.eSTATE_LETTER)
				{
					allPiecesCleared = false;
				}
			}
			
			if (allPiecesCleared == true)
			{
				bonusLineCleared = true;
				if (eventBonusLineCleared != null) { eventBonusLineCleared(gameBoardSetupPiece, this); }
			}
			else
			{
				if (eventBonusLineFlashed != null) { eventBonusLineFlashed(this); }
			}
		}
	}
	
	public void OnSetupLetterTileReturnedEvent(GameBoardSetupPiece gameBoardSetupPiece)
	{
		// Only a cleared line can become blocked.
		if (bonusLineCleared == true)
		{
			bool anyPieceHasLetter = false;
			for (int i = 0; i < setupPieces.Count; i++)
			{
				GameBoardSetupPiece setupPiece = setupPieces[i];
				if (setupPiece.eState == GameBoardSetupPiece.eSetupPiece_State.eSTATE_LETTER)
				{
					anyPieceHasLetter = true;
				}
			}
			
			// When this is reached through OnSetupPieceStateChangedEvent, the returned piece is
			// itself in the letter state, so the check passes for every returned letter.
			if (anyPieceHasLetter == true)
			{
				bonusLineCleared = false;
				if (eventBonusLineBlocked != null) { eventBonusLineBlocked(this); }
			}
		}
	}
	
	public void ResetComboCount()
	{
		ComboCounter = 0;
		bonusLineCleared = false;
		bonusLine.ResetToDefaultState();
	}

	public bool IsBonusLineCleared()
	{
		return bonusLineCleared;
	}
}
