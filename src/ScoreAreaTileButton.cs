/*
 * Wraps a tk2dButton for one score-area slot and re-raises its click, press and cancel events as
 * this component's own events, which the ScoreAreaTileController listens to. It also follows the
 * controller's active state: input goes off while the tile is spawning, falling or scoring and
 * back on when it is on screen or cancelling, and the tint and collider shape change for the
 * cancelling state.
 */
using UnityEngine;

public class ScoreAreaTileButton
	: MonoBehaviour
{
	public delegate void OnButtonClicked_EventHandler();
	public event OnButtonClicked_EventHandler eventButtonClicked;
	
	public delegate void OnButtonPressed_EventHandler();
	public event OnButtonPressed_EventHandler onButtonPressed;
	
	public delegate void OnButtonCancelled_EventHandler();
	public event OnButtonCancelled_EventHandler onButtonCancelled;

	public ScoreAreaTileController scoreAreaTileController=null;
	public tk2dButton buttonInstance=null;
	public tk2dSprite buttonSprite=null;
	public BoxCollider fullScoreAreaCollider=null;
	public BoxCollider housingAreaCollider=null;
	//--------------------------------
	// Monobehavior Functions
	//--------------------------------
	void Awake()
	{
	}
	
	void Start()
	{
		scoreAreaTileController.onScoreAreaTileActiveStateChanged +=OnScoreAreaTileActiveStateChangedEvent;
		
		buttonInstance.onButtonClicked+=OnButtonClickedEvent;
		buttonInstance.onButtonPressed+=OnButtonPressedEvent;
		buttonInstance.onButtonCancelled+=OnButtonCancelledEvent;
	}
	//--------------------------------
	//--------------------------------
	void OnButtonClickedEvent()
	{
		// The null check keeps a click with no subscribers from throwing.
		if(eventButtonClicked!=null)
		{
			eventButtonClicked();
		}
	}
	//--------------------------------
	//--------------------------------
	void OnButtonPressedEvent()
	{
		if(onButtonPressed!=null)
		{
			onButtonPressed();
		}
	}
	//--------------------------------
	//--------------------------------
	void OnButtonCancelledEvent()
	{
		if(onButtonCancelled!=null)
		{
			onButtonCancelled();
		}
	}
	//--------------------------------
	//--------------------------------
	public void OnScoreAreaTileActiveStateChangedEvent(ScoreAreaTileController.eScoreAreaTileActiveState curState, 
	                                                  ScoreAreaTileController.eScoreAreaTileActiveState newState)
	{
		// Offscreen and disabled states match neither branch, so input stays as it was.
		if(newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_FALLING ||
	 	   newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_SCORING ||
	   	   newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_SPAWNING)
		{
			EnableInput(false);
		}
		else if(newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN ||
		        newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_CANCELLING)
		{
			EnableInput(true);
		}
		
		if(newState==ScoreAreaTileController.eScoreAreaTileActiveState.STATE_CANCELLING)
		{
			//Letter Tile
			buttonSprite.color=Color.grey;
			
			// While cancelling, the hit area grows to the full score-area collider. In any other
			// state it goes back to the housing collider.
			MatchCollider(fullScoreAreaCollider);
		}
		else
		{
			//Letter Tile
			buttonSprite.color=Color.white;
			
			MatchCollider(housingAreaCollider);
		}
	}
	//--------------------------------
	//--------------------------------
	public void EnableInput(bool enable)
	{
		// disableOverride is the inverse of enable, so setting it to true blocks the tk2dButton.
		buttonInstance.disableOverride=!enable;
	}
	//--------------------------------
	//--------------------------------
	void MatchCollider(BoxCollider target)
	{
		// Does nothing if this object has no BoxCollider. Otherwise it copies size, extents and
		// center from target, which is only read.
		if(gameObject.GetComponent("BoxCollider"))
		{
			BoxCollider col=(BoxCollider)
				gameObject.GetComponent("BoxCollider");
			col.size=target.size;
			col.extents=target.extents;
			col.center=target.center;
		}
	}
	//--------------------------------
}
