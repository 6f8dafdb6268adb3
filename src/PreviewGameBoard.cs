/*
 * Shows one board in the preview stack: its type sprite and, for any category other than normal, a
 * category sprite. The controller tweens it into a slot. When it is dropped, its rigidbody
 * switches to physics and gets random spin and push. Update then hands it back to
 * PreviewGameBoardController once it falls below the reset height. A slotIndex of -1 marks it as
 * not housed, and ResetDisplay returns it to the empty, offscreen state.
 */
using UnityEngine;

public class PreviewGameBoard : MonoBehaviour {

	// PUBLIC MEMBERS:
	public bool							falling;
	/// <summary>
	/// -1 means not in any slot. MoveToHousingPosition compares against this value, and
	/// ResetDisplay and StartFalling set it back to -1 so the next housing always tweens.
	/// </summary>
	public int							slotIndex = -1;

	public GlobalReferences.GameBoardType 		gameBoardType;
	public GlobalReferences.GameBoardCategory 	gameBoardCategory;
	public DB_GameBoard					gameBoardRef;
	public tk2dSprite					gameBoardSprite;
	public tk2dSprite					boardHighlight;
	public tk2dSprite					gameOverHighlightSprite;
	public tk2dSprite					gameBoardCategorySprite;

	void Awake()
	{
		iTween.Init(gameObject);
	}


	//BUILT-IN METHODS:

	// Use this for initialization
	void Start ()
	{
		// Starts kinematic with collisions off so the board moves only by tweens until
		// StartFalling hands it to physics.
		rigidbody.isKinematic = true;
		rigidbody.detectCollisions = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (falling)
		{
			// Once below the reset height, the controller moves the board offscreen and back into
			// its left-over list. Clearing falling makes that callback run only once per fall.
			if (transform.position.y <= GlobalReferences.CONST_RESET_Y_HEIGHT)
			{
				PreviewGameBoardController.Instance.ResetFallenOffDisplayObjToOffscreen(this);
				falling = false;
			}
		}
	}

	public void ResetDisplay(Vector3 resetPos)
	{
		slotIndex = -1;
		gameBoardRef = null;
		gameBoardCategory = GlobalReferences.GameBoardCategory.GameBoardCategory_Normal;
		gameBoardType = GlobalReferences.GameBoardType.Type_Empty;
		gameBoardSprite.spriteId = gameBoardSprite.GetSpriteIdByName(GlobalReferences.GetBoardTypeSpriteName(gameBoardType));
		gameBoardSprite.color = Color.white;
		gameBoardCategorySprite.renderer.enabled = false;
		gameBoardCategorySprite.color = Color.white;
		gameOverHighlightSprite.renderer.enabled = false;
		transform.position = resetPos;

	}

	public void InitializePreviewBoard(DB_GameBoard gameBoard)
	{
		gameBoardRef = gameBoard;

		gameBoardCategory = (GlobalReferences.GameBoardCategory)gameBoardRef.board_category;
		gameBoardType = (GlobalReferences.GameBoardType)gameBoardRef.board_type;

		if (gameBoardCategory != GlobalReferences.GameBoardCategory.GameBoardCategory_Normal)
		{
			gameBoardSprite.spriteId = gameBoardSprite.GetSpriteIdByName(GlobalReferences.GetBoardTypeSpriteName(gameBoardType));
			gameBoardCategorySprite.spriteId = gameBoardSprite.GetSpriteIdByName(GlobalReferences.GetBoardPropertySpriteName(gameBoardCategory));
			gameBoardSprite.renderer.enabled = true;
			gameBoardCategorySprite.renderer.enabled = true;
		}
		else
		{
			gameBoardSprite.spriteId = gameBoardSprite.GetSpriteIdByName(GlobalReferences.GetBoardTypeSpriteName(gameBoardType));
			gameBoardSprite.renderer.enabled = true;
			gameBoardCategorySprite.renderer.enabled = false;
		}

	}

	public void MoveToHousingPosition(int index, Vector3 targetPos)
	{
		// A board already at the requested slot keeps its tween, so repeated
		// AdjustGameBoardsPosition calls do not restart a move in progress.
		if (index != slotIndex)
		{
			slotIndex = index;
			iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", GlobalReferences.WORDOMETRY_BOARD_ADJUST_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
			                                      "easeType", iTween.EaseType.easeInOutSine));

		}
	}

	public void StartFalling()
	{	

		slotIndex = -1;

		falling = true;

		rigidbody.isKinematic = false;
		rigidbody.detectCollisions = true;

		// A random factor in [-π/2, π/2] scales a torque of 24000 around the z axis, so both spin
		// direction and strength vary per drop.
		float xTorque = Random.Range(-Mathf.PI * 0.5f, +Mathf.PI * 0.5f);

		rigidbody.AddTorque(24000 * Vector3.forward * (xTorque));

		// The second random value becomes a sideways factor. Upward force is 24000 × [0.25, 0.75],
		// and sideways force is 36000 × [0.25, 0.75] × that factor, so the board pops up and out
		// to the left or right.
		xTorque = Random.Range(-Mathf.PI * 0.5f, +Mathf.PI * 0.5f);

		rigidbody.AddForce(24000 * Random.Range(0.25f, 0.75f) * 	   Vector3.up);
		rigidbody.AddForce(36000 * Random.Range(0.25f, 0.75f) * (Vector3.right * xTorque), ForceMode.Force);

	}

	}
