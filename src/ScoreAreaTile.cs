/*
 * Draws the letter tile for one score-area slot by reacting to its ScoreAreaTileController instead
 * of being driven directly. Start subscribes to the controller's content-flag and active-state
 * events. Flag changes decide whether the letter text and bonus sprite are rebuilt or the tile is
 * hidden. State changes swap tint, font and label scale between the cancelling and on-screen
 * looks. The controller also calls Reset and EnableInput directly, and
 * InitializeLetterContentState reads the board piece the controller holds.
 */
using UnityEngine;

public class ScoreAreaTile
	: MonoBehaviour
{
	public ScoreAreaTileController scoreAreaTileController=null;
	public iTweenMoveControl tweenMoveControl=null;
	
	public tk2dSprite letterTileSprite=null;
	public tk2dTextMesh letterLabel=null;
	public tk2dTextMesh letterValueLabel=null;
	
	public tk2dSprite hintTileSprite=null;
	public tk2dSprite hintFlashHelper=null;	
	
	public bool hinted=false;
	public Vector3 hintFlashHelperOriginalScale;
	//--------------------------------
	// Monobehavior Functions
	//--------------------------------
	void Awake()
	{
	}
	
	void Start()
	{
		// Because these subscriptions are made in Start, this component does not see changes the
		// controller raises before Start runs.
		scoreAreaTileController.onScoreAreaTileContentFlagChanged +=OnScoreAreaTileContentFlagChangedEvent;
		scoreAreaTileController.onScoreAreaTileActiveStateChanged +=OnScoreAreaTileActiveStateChangedEvent;
	}
	//--------------------------------
	//--------------------------------
	public void Initialize()
	{
		iTween.Init(gameObject);
	}
	//--------------------------------
	//--------------------------------
	void OnScoreAreaTileContentFlagChangedEvent()
	{
		// Both flags set with a placed piece happens, for example, in the controller's arrival
		// handler, between setting FLAG_LETTER and clearing FLAG_LETTER_SPAWN.
		bool activeLetter=scoreAreaTileController.ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER);
		bool waitingLetter=scoreAreaTileController.ContentHasFlag(ScoreAreaTileController.eScoreAreaTileContentFlag.FLAG_LETTER_SPAWN);
		
		if(activeLetter && waitingLetter && scoreAreaTileController.setupPieceReference!=null)
		{
			InitializeLetterContentState();
		}
		else if(!activeLetter && !waitingLetter && scoreAreaTileController.setupPieceReference!=null)
		{
			Reset();
		}
		
		// The first branch and this one need opposite spawn states, so at most one of them runs
		// per event. This one fires once the spawn flag is cleared.
		if(activeLetter && !waitingLetter)
		{
			InitializeLetterContentState();
		}
	}
	//--------------------------------
	//--------------------------------
	void OnScoreAreaTileActiveStateChangedEvent(ScoreAreaTileController.eScoreAreaTileActiveState curState, 
	                                            ScoreAreaTileController.eScoreAreaTileActiveState newState)
	{
		if(newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_CANCELLING)
		{
			//Letter Tile
			letterTileSprite.spriteId=letterTileSprite.GetSpriteIdByName(GlobalReferences.GREY_TILE_SPRITE);
			letterTileSprite.color=Color.grey;
			
			//Letter Fonts
			letterLabel.font=ScoreAreaController.Instance.cancellingFont;
			// The cancelling look uses the cancelling font and larger label scales (230 and 80)
			// than the on-screen look (90 and 30).
			letterLabel.scale=new Vector3(230.0f,230.0f,1.0f);
			// tk2dTextMesh changes to font, scale or text take effect only after Commit rebuilds
			// the mesh.
			letterLabel.Commit();
			letterValueLabel.font=ScoreAreaController.Instance.cancellingFont;
			letterValueLabel.scale=new Vector3(80.0f,80.0f,1.0f);
			letterValueLabel.Commit();
		}
		else if(newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN)
		{
			//Letter Tile
			letterTileSprite.color=Color.white;
			// Restores the bonus-specific sprite that the cancelling branch replaced with the grey
			// tile.
			InitializeLetterTileForBonus();
			
			//Letter Fonts 
			letterLabel.font=ScoreAreaController.Instance.onScreenFont;
			letterLabel.scale=new Vector3(90.0f,90.0f,1.0f);
			letterLabel.Commit();
			letterValueLabel.font=ScoreAreaController.Instance.onScreenFont;
			letterValueLabel.scale=new Vector3(30.0f,30.0f,1.0f);
			letterValueLabel.Commit();
		}
	}
	//--------------------------------
	//--------------------------------
	public void EnableInput(bool enable)
	{
		// When score-area input is globally off, the tint is left unchanged, whatever enable says.
		if(!GameInput_Controller.Instance.scoreAreaInputEnabled)
		{	
			return;
		}
		
		if(!enable)
		{
			letterTileSprite.color=Color.grey;
		}
		else
		{
			letterTileSprite.color=Color.white;
		}
	}
	//--------------------------------
	//--------------------------------
	public void InitializeLetterContentState()
	{
		GameBoardSetupPiece setupPiece=scoreAreaTileController.GetBoardSetupPiece();
		
		// With no piece placed the labels keep their previous text, but the tile is still shown
		// below.
		if(setupPiece)
		{
			letterLabel.text=setupPiece.letterTile.characterString;
			letterValueLabel.text=setupPiece.letterTile.letterValue.ToString();
			
			letterLabel.Commit();
			letterValueLabel.Commit();
		}
		InitializeLetterTileForBonus();
		
		//Show tile spawn if it has a letter
		Util.Instance.ShowGameObjectAndChildren(letterTileSprite.gameObject,true);
	}
	//--------------------------------
	//--------------------------------
	void InitializeLetterTileForBonus()
	{
		// Without a placed piece the sprite is neither changed nor shown.
		if(scoreAreaTileController.setupPieceReference!=null)
		{
			GlobalReferences.BonusPickupCategory bonusCategory=
				GlobalReferences.GetBonusCategoryType(scoreAreaTileController.bonusType);
				
			GlobalReferences.BonusPickupType bonusType=scoreAreaTileController.bonusType;
			GlobalReferences.BonusPickupType wordBonusType=scoreAreaTileController.wordBonusType;
			
			// For a word-point-bonus tile, whichever of the two bonuses has the higher enum value
			// wins. Any other tile bonus gives way to the word bonus only when the tile's own
			// bonus is None.
			if(bonusCategory==GlobalReferences.BonusPickupCategory.BonusPickupCategory_WordPointBonus)
			{
				if(wordBonusType>bonusType)
				{
					bonusType=wordBonusType;
				}
			}
			else
			{
				if(wordBonusType!=GlobalReferences.BonusPickupType.BonusPickupType_None && 
				   bonusType==GlobalReferences.BonusPickupType.BonusPickupType_None)
				{
					bonusType=wordBonusType;
				}
			}
			
			string tileSpriteName=GlobalReferences.GetBonusLetterTileSpriteName(bonusType);
			letterTileSprite.spriteId=letterTileSprite.GetSpriteIdByName(tileSpriteName);
			Util.Instance.ShowGameObjectAndChildren(letterTileSprite.gameObject,true);
		}
	}
	//--------------------------------
	//--------------------------------
	public void Reset()
	{
		// Hides the tile and moves it back to the controller's position, shifted in z by
		// CONST_LETTER_TILE_Z_OFFSET (-10).
		Util.Instance.HideGameObjectAndChildren(letterTileSprite.gameObject,true);
		
		Vector3 screenPos=scoreAreaTileController.gameObject.transform.position;
		
		screenPos.z+=ScoreAreaTileController.CONST_LETTER_TILE_Z_OFFSET;
		gameObject.transform.position=screenPos;
		
		Color whiteColor=Color.white;
		
		letterTileSprite.color=whiteColor;
		letterLabel.color=whiteColor;
		letterValueLabel.color=whiteColor;
		
		// The sprite goes back to the no-bonus tile. Label text is left for
		// InitializeLetterContentState to overwrite.
		string tileSpriteName=GlobalReferences.GetBonusLetterTileSpriteName(GlobalReferences.BonusPickupType.BonusPickupType_None);
		letterTileSprite.spriteId=letterTileSprite.GetSpriteIdByName(tileSpriteName);
	}
	//--------------------------------
}
