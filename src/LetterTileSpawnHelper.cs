using UnityEngine;

public class LetterTileSpawnHelper : MonoBehaviour 
{
	private const float CONST_TILE_PREVIEW_MOVE = 75f;
	private const float CONST_TILE_JUMP_TIME = 0.4f;
	
	public GameBoardSetupPiece targetSetupPiece;
	
	public tk2dSprite tileSprite;
	public tk2dTextMesh letterLabel;
	public tk2dTextMesh letterValue;
	
	private string _letterString = string.Empty;
	private int _letterValue = 0;
	
	public enum eLetterTileSpawnHelper_State
	{
		eSTATE_NORMAL = 0,
		eSTATE_SPAWN_GAMEBOARD = 1,
		eSTATE_SPAWN_SCOREAREA = 2,
		eSTATE_SHATTER = 3,
		eSTATE_FALLING = 4,
	}
	
	/// <summary>
	/// State decides the physics setup in SetState. Each Init method checks it to ignore a repeat
	/// request for the path already running.
	/// </summary>
	public LetterTileSpawnHelper.eLetterTileSpawnHelper_State eState = eLetterTileSpawnHelper_State.eSTATE_NORMAL;

	public delegate void OnArrivedAtGameboard_EventHandler(LetterTileSpawnHelper letterTileSpawnHelper);
	public event OnArrivedAtGameboard_EventHandler onArrivedAtGameboard = null;
	
	public delegate void OnArrivedAtOffscreen_EventHandler(LetterTileSpawnHelper letterTileSpawnHelper);
	public event OnArrivedAtOffscreen_EventHandler onArrivedAtOffscreen = null;
	
	public delegate void OnArrivedBelowGameArea_EventHandler(LetterTileSpawnHelper letterTileSpawnHelper);
	public event OnArrivedBelowGameArea_EventHandler onArrivedBelowGameArea = null;
	
	public delegate void OnArrivedAtScoreArea_EventHandler(LetterTileSpawnHelper letterTileSpawnHelper);
	public event OnArrivedAtScoreArea_EventHandler onArrivedAtScoreArea = null;
	
	void Start () 
	{
		iTween.Init(this.gameObject);
	}
	
	void Update () 
	{
		// The event is raised on every frame the tile is at or below CONST_RESET_Y_HEIGHT, for as
		// long as the state stays falling.
		if (eState == LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_FALLING)
		{
		    if (this.gameObject.transform.position.y <= GlobalReferences.CONST_RESET_Y_HEIGHT)
			{
				if (onArrivedBelowGameArea != null)
				{
					onArrivedBelowGameArea(this);
				}
			}
		}
	}
	
	public void InitStateFallingGameBoard(GameBoardSetupPiece setupPiece)
	{
		if (eState != LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_FALLING)
		{
			InitLetterTileSpawnHelperForGameBoard(setupPiece);
			// Switching into falling from any other state turns on the rigidbody and collider
			// before the forces are applied.
			SetState(LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_FALLING);
			
			// Torque spans about -52.4 to 52.4, which is 100 times plus or minus pi/6. The
			// sideways force shares its sign, so spin and drift go the same way. For example, a
			// draw of 0.3 gives torque 30 and a force along x of 7.5 to 30.
			float torque = 100f * Random.Range(-Mathf.PI/6f, Mathf.PI/6f);
			rigidbody.AddTorque( Vector3.forward * torque);
			
			rigidbody.AddForce(Random.Range(0.25f,1f) * (Vector3.right * torque) );
		}
	}
	
	public void InitStateShatteringGameBoard(GameBoardSetupPiece setupPiece)
	{
		if (eState != LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_SHATTER)
		{
			InitLetterTileSpawnHelperForGameBoard(setupPiece);
			SetState(LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_SHATTER);
			
			Vector3 spawnPos = CameraController.instance.GetLetterTileOffscreenPos(setupPiece.transform.position);
			// Depth comes from the parent, so the move stays in the parent's z plane.
			spawnPos.z = gameObject.transform.parent.transform.position.z;
			iTween.MoveTo(gameObject, iTween.Hash("position", spawnPos, "time", GlobalReferences.WORDOMETRY_SHATTERING_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "oncomplete", "cbArrivedAtOffscreen", "easeType", iTween.EaseType.easeInOutSine) );		
		}
	}
	
	public void InitStateSpawningGameBoard(GameBoardSetupPiece setupPiece)
	{
		if (eState != LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_SPAWN_GAMEBOARD)
		{
			InitLetterTileSpawnHelperForGameBoard(setupPiece);
			SetState(LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_SPAWN_GAMEBOARD);
			
			Vector3 spawnPos = CameraController.instance.GetLetterTileOffscreenPos(setupPiece.transform.position);
			Vector3 targetPos = setupPiece.transform.position;
			Vector3 parentPos = this.gameObject.transform.parent.transform.position;
			// The start point, the end point and the parent share the parent's z, so the flight
			// has no depth change.
			spawnPos.z = targetPos.z = parentPos.z;
			this.gameObject.transform.position = spawnPos;
			iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", GlobalReferences.WORDOMETRY_SHATTERING_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "oncomplete", "cbArrivedAtGameBoard", "easeType", iTween.EaseType.easeInOutSine) );		
		}
	}
	
	public void InitStateSpawningScoreArea(GameBoardSetupPiece setupPiece, ScoreAreaTileController scoreAreaTileController)
	{
		if (eState != LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_SPAWN_SCOREAREA)
		{
			InitLetterTileSpawnHelperForGameBoard(setupPiece);
			SetState(LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_SPAWN_SCOREAREA);
			
			// A collapse submit ends this flight early through cbSubmitCollapseHelpers.
			// cbArrivedAtScoreAreaTile and Reset remove the subscription.
			GameDataController.Instance.eventSubmitCollapseHelpers += new GameDataController.EventSubmitCollapseHelpers_EventHandler(cbSubmitCollapseHelpers);
			
			Vector3 targetPos = scoreAreaTileController.scoreAreaTile.gameObject.transform.position;
			// The tile aims half a letter height below the score-area tile's centre.
			targetPos.y -= GlobalReferences.HEIGHT_LETTER_TILE / 2f;
			Vector3 parentPos = this.gameObject.transform.parent.transform.position;
			targetPos.z = parentPos.z;
			
			// These paired relative moves form a 75-unit hop: 0.2 s up, then 0.2 s down after a
			// 0.2 s delay. Meanwhile the MoveTo and ScaleTo below run for the full 0.4 s.
			iTween.MoveBy(this.gameObject, iTween.Hash("y", CONST_TILE_PREVIEW_MOVE, "time", 0.20f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeOutQuad ) );
			iTween.MoveBy(this.gameObject, iTween.Hash("y", -CONST_TILE_PREVIEW_MOVE, "time", 0.20f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", 0.20f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeInQuad ) );
			
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.7f, 0.7f, 0.7f), "time", CONST_TILE_JUMP_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeInQuad) );
			iTween.MoveTo(this.gameObject, iTween.Hash("position", targetPos, "time", CONST_TILE_JUMP_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "oncomplete", "cbArrivedAtScoreAreaTile", "easeType", iTween.EaseType.linear) );		
		}
	}
	
	private void cbSubmitCollapseHelpers()
	{
		this.cbArrivedAtScoreAreaTile();
	}
	
	/// <summary>
	/// Reached from the MoveTo's oncomplete handler or from a collapse submit. It unsubscribes
	/// first, then reports arrival.
	/// </summary>
	private void cbArrivedAtScoreAreaTile()
	{
		GameDataController.Instance.eventSubmitCollapseHelpers -= new GameDataController.EventSubmitCollapseHelpers_EventHandler(cbSubmitCollapseHelpers);
		if (onArrivedAtScoreArea != null)
		{
			onArrivedAtScoreArea(this);
		}
	}
	
	public void InitStateNormal()
	{
		if (eState != LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_NORMAL)
		{
			SetState(LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_NORMAL);
			Reset();
		} // else already in normal state, don't do anything
	}
	
	/// <summary>
	/// Leaves the helper hidden, kinematic and without collisions, at unit scale, at the score
	/// area's offscreen object. Its listeners are cleared so a previous owner no longer hears
	/// arrivals.
	/// </summary>
	public void Reset()
	{
		SetState(LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_NORMAL);
		targetSetupPiece = null;
		_letterString = string.Empty;
		_letterValue = 0;
		iTween.Stop(this.gameObject);
		// Removing a handler that was never added leaves the event as it is, so this line is
		// harmless on the other paths.
		GameDataController.Instance.eventSubmitCollapseHelpers -= new GameDataController.EventSubmitCollapseHelpers_EventHandler(cbSubmitCollapseHelpers);
	
		Util.Instance.HideGameObjectAndChildren(this.gameObject, true);
		rigidbody.isKinematic = true;
		rigidbody.detectCollisions = false;
		collider.enabled = false;
		transform.localScale = Vector3.one;
		transform.position = ScoreAreaController.Instance.scoreAreaOffscreenObj.transform.position;
		
		onArrivedAtGameboard = null;
		onArrivedAtOffscreen = null;
		onArrivedBelowGameArea = null;
		onArrivedAtScoreArea = null;
	}
	
	/// <summary>
	/// Copies x and y from the setup piece but keeps the helper's own z. It loads that piece's
	/// letter and its point value, then shows the helper. Every Init method calls this before
	/// SetState.
	/// </summary>
	public void InitLetterTileSpawnHelperForGameBoard(GameBoardSetupPiece setupPiece)
	{
		targetSetupPiece = setupPiece;
		Vector3 pos = Vector3.zero;
		pos = this.gameObject.transform.position;
 		pos.x = setupPiece.gameObject.transform.position.x;
		pos.y = setupPiece.gameObject.transform.position.y;
		
		_letterString = setupPiece.letterTile.characterString;
		_letterValue = GlobalReferences.GetLetterPointValue(this._letterString);
		letterLabel.text = _letterString;
		letterValue.text = _letterValue.ToString();
		// Commit makes the tk2d text meshes show the new text.
		letterLabel.Commit();
		letterValue.Commit();
		tileSprite.spriteId = tileSprite.GetSpriteIdByName(GlobalReferences.LETTER_TILE_SPRITE);
		this.gameObject.transform.position = pos;
		Util.Instance.ShowGameObjectAndChildren(this.gameObject, true);
	}
	
	/// <summary>
	/// Every state except falling turns physics off. Falling turns physics on only when coming from
	/// another state, because eState is updated after this check.
	/// </summary>
	private void SetState(LetterTileSpawnHelper.eLetterTileSpawnHelper_State newState)
	{
		if (newState == LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_SHATTER || newState == LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_SPAWN_GAMEBOARD || newState == LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_SPAWN_SCOREAREA || newState == LetterTileSpawnHelper.eLetterTileSpawnHelper_State.eSTATE_NORMAL)
		{
			rigidbody.isKinematic = true;
			rigidbody.detectCollisions = false;
			collider.enabled = false;
		}
		else
		{
			if (eState != eLetterTileSpawnHelper_State.eSTATE_FALLING)
			{
				rigidbody.isKinematic = false;
				rigidbody.detectCollisions = true;
		    	collider.enabled = true;
			}
		}
		
		eState = newState;
	}
	
	public void cbArrivedAtGameBoard()
	{
		// Clearing the target makes a second arrival call skip handing the letter over again.
		if (targetSetupPiece != null)
		{
			targetSetupPiece.SetStateLetter(this._letterString, this._letterValue);
			targetSetupPiece = null;
		}
		
		if (onArrivedAtGameboard != null)
		{
			onArrivedAtGameboard(this);
		}
	}
	
	public void cbArrivedAtOffscreen()
	{
		if (onArrivedAtOffscreen != null)
		{
			onArrivedAtOffscreen(this);
		}
	}
}
