/*
 * Switches gameplay input on and off and spotlights one control at a time. EnableInput records a
 * flag for each area and forwards the enable call to the board, score area and HUD controllers,
 * either all together or for one area, optionally narrowed by a parameter string. Tracking moves a
 * button or object to a depth derived from the collision plane and remembers its old depth. A
 * tracked button's clicks, or a matching menu click, are relayed through
 * eventTrackedButtonClicked. Button tracking and object tracking keep separate flags, and each
 * must be completed through its Complete method before it can start again.
 */
using UnityEngine;

public class GameInput_Controller : MonoBehaviour
{
	public bool gameBoardInputEnabled;
	public bool scoreAreaInputEnabled;
	public bool passButtonInputEnabled;
	public bool submitButtonInputEnabled;
	public bool powerupButtonInputEnabled;
	
	/// <summary>
	/// Set while a button or menu click is tracked, and cleared only by CompleteTrackedTK2DButton.
	/// </summary>
	public bool trackingButton = false;
	public tk2dButton sourceButton = null;
	/// <summary>
	/// Holds -1 until a button is tracked; the saved value is put back on the button's z when
	/// tracking completes.
	/// </summary>
	public float sourceButtonOriginalDepth = -1.0f;
	public bool trackingObject = false;
	public GameObject sourceObject = null;
	public float sourceObjectOriginalDepth = -1.0f;
	
	public GameObject rootAnchor;
	public GameObject collisionPlane;
	/// <summary>
	/// Holds the current tracking's parameter: a tile or powerup name, a score-area index as text,
	/// or a menu button name, where an empty value accepts any menu button.
	/// </summary>
	public string clickParameters = string.Empty;
	
	//--------------------------------------------------------------------------
	// SINGLETON to access this class
	private static GameInput_Controller instance = null;	
	public static GameInput_Controller Instance
	{
		get {
			// Found lazily in the scene, or created on a new GameObject if none exists. Initialize
			// runs on whichever instance is cached first.
			if (instance == null)
			{
				instance = (GameInput_Controller)FindObjectOfType(typeof(GameInput_Controller));
				if (instance == null)
				{
					instance = new GameObject("GameInput_Controller").AddComponent<GameInput_Controller>();
				}
				instance.Initialize();
			}
			
			return instance;
		}
	}

	//--------------------------------------------------------------------------
	// EVENT HANDLERS
	public delegate void EventTrackedButtonClicked_EventHandler();
	public event EventTrackedButtonClicked_EventHandler eventTrackedButtonClicked;
	
	//--------------------------------------------------------------
	// PUBLIC METHODS
	public void Initialize() { }
	
	void Update()
	{
		// This is re-applied every frame and keeps the tracked button 15 units below the collision
		// plane's z, overriding the 5-unit offset set when tracking starts; x and y are left
		// alone.
		if (trackingButton == true && sourceButton != null)
		{
			Vector3 newPos = sourceButton.gameObject.transform.position;
			newPos.z = collisionPlane.gameObject.transform.position.z - 15.0f;
			sourceButton.transform.position = newPos;
		}
	}
	
	public void EnableCollisionPlane(bool enable)
	{
		collisionPlane.gameObject.active = enable;
	}

	// Enables/disables input
	public void EnableInput(GlobalReferences.InputControllerType type, bool enable, bool enableCollisionPlane = false, string parameters = "")
	{
		// Input_All is handled exactly like Input_Gameplay. Types with no branch below, such as
		// Input_Menu, change nothing.
		if (type == GlobalReferences.InputControllerType.Input_Gameplay || type == GlobalReferences.InputControllerType.Input_All)
		{
			gameBoardInputEnabled = enable;
			scoreAreaInputEnabled = enable;
			submitButtonInputEnabled = enable;
			powerupButtonInputEnabled = enable;
			passButtonInputEnabled = enable;
			
			GameBoardController.Instance.EnableInput(enable);
			ScoreAreaController.Instance.EnableInput(enable);
			GameHudController.Instance.submitButton.EnableInput(enable);
			GameHudController.Instance.EnablePowerupsInput(enable);
			GameHudController.Instance.passButton.EnableInput(enable);
		}
		else if (type == GlobalReferences.InputControllerType.Input_GameplayNoPass)
		{
			gameBoardInputEnabled = enable;
			scoreAreaInputEnabled = enable;
			submitButtonInputEnabled = enable;
			powerupButtonInputEnabled = enable;
			// Pass stays off whatever enable is, so calling with false and then with true still
			// leaves pass disabled.
			passButtonInputEnabled = false;
			
			GameBoardController.Instance.EnableInput(enable);
			ScoreAreaController.Instance.EnableInput(enable);
			GameHudController.Instance.submitButton.EnableInput(enable);
			GameHudController.Instance.EnablePowerupsInput(enable);
			GameHudController.Instance.passButton.EnableInput(false);
		}
		else if (type == GlobalReferences.InputControllerType.Input_GameBoard)
		{
			gameBoardInputEnabled = enable;			
			// Only the single-area types pass parameters on, which lets a caller narrow the
			// enabling to named parts of that area.
			GameBoardController.Instance.EnableInput(enable, parameters);
		}
		else if (type == GlobalReferences.InputControllerType.Input_ScoreArea)
		{
			scoreAreaInputEnabled = enable;
			ScoreAreaController.Instance.EnableInput(enable, parameters);
		}
		else if (type == GlobalReferences.InputControllerType.Input_Submit)
		{
			submitButtonInputEnabled = enable;
			GameHudController.Instance.submitButton.EnableInput(enable);
		}
		else if (type == GlobalReferences.InputControllerType.Input_Powerups)
		{
			powerupButtonInputEnabled = enable;
			GameHudController.Instance.EnablePowerupsInput(enable, parameters);
		}
	}
	
	public void TrackButtonInput(GlobalReferences.InputControllerType type, string inputParameter)
	{
		// A request made while something is already tracked is ignored rather than replacing it.
		if (trackingButton == false)
		{
			// The flag is set before the type checks, so an empty score-area parameter, or a type
			// with no branch, leaves it set with nothing tracked until CompleteTrackedTK2DButton
			// runs.
			trackingButton = true;
			clickParameters = inputParameter;
			
			// Menu tracking moves nothing; it only subscribes to menu clicks, which
			// cbTrackedMenuButtonClicked filters.
			if (type == GlobalReferences.InputControllerType.Input_GameBoard)
			{ TrackTK2DButton(GameBoardController.Instance.GetLetterTileTk2dButton(clickParameters)); }
			else if (type == GlobalReferences.InputControllerType.Input_ScoreArea)
			{
				if (clickParameters == string.Empty) { return; }
				// The parameter is a numeric index, so "2" tracks the score area tile at index 2.
				TrackTK2DButton(ScoreAreaController.Instance.GetScoreAreaTileTk2dButtonByIndex(int.Parse(clickParameters)));
			}
			else if (type == GlobalReferences.InputControllerType.Input_Submit)
			{ TrackTK2DButton(GameHudController.Instance.submitButton.button); }
			else if (type == GlobalReferences.InputControllerType.Input_Powerups)
			{ TrackTK2DButton(GameHudController.Instance.GetPowerupTk2dButton(clickParameters)); }
			else if (type == GlobalReferences.InputControllerType.Input_Menu)
			{ UIPage_Controller.ins.eventButtonClicked += new UIPage_Controller.EventButtonClicked_EventHandler(cbTrackedMenuButtonClicked);}
		}
	}
	
	public void TrackGameObject(GlobalReferences.InputControllerType type, string inputParameter)
	{
		if (trackingObject == false)
		{
			// Object tracking has its own flag, so it can run alongside button tracking.
			trackingObject = true;
			clickParameters = inputParameter;
			// Only depth is changed here, and no click is relayed for tracked objects. Menu
			// tracking again just subscribes to menu clicks.
			if (type == GlobalReferences.InputControllerType.Input_GameBoard)
			{ SetupTrackedGameObject(GameBoardController.Instance.GetLetterTileTk2dButton(clickParameters).gameObject); }
			else if (type == GlobalReferences.InputControllerType.Input_ScoreArea)
			{
				if (clickParameters == string.Empty) { return; }
				SetupTrackedGameObject(ScoreAreaController.Instance.GetScoreAreaTileByIndex(int.Parse(clickParameters)).gameObject);
			}
			else if (type == GlobalReferences.InputControllerType.Input_Submit)
			{ SetupTrackedGameObject(GameHudController.Instance.submitButton.gameObject); }
			else if (type == GlobalReferences.InputControllerType.Input_Powerups)
			{ SetupTrackedGameObject(GameHudController.Instance.GetPowerupTk2dButton(clickParameters).gameObject); }
			else if (type == GlobalReferences.InputControllerType.Input_Menu)
			{ UIPage_Controller.ins.eventButtonClicked += new UIPage_Controller.EventButtonClicked_EventHandler(cbTrackedMenuButtonClicked);}
			else if (type == GlobalReferences.InputControllerType.Input_BonusLines)
			{ SetupTrackedGameObject(GameBoardController.Instance.GetBonusLineGameObject(clickParameters).gameObject); }
			else if (type == GlobalReferences.InputControllerType.Input_ScoreAreaBonus)
			{ SetupTrackedGameObject(ScoreAreaController.Instance.GetScoreAreaTileBonusByString(clickParameters).gameObject); }			
		}
	}
	
	public void SetupTrackedGameObject(GameObject go)
	{
		sourceObject = go;
		// The old depth is saved before the move so CompleteTrackedGameObject can restore it.
		// Update does not re-apply depth for objects, so this 5-unit offset is the one that holds.
		sourceObjectOriginalDepth = go.transform.position.z;
		Vector3 newPos = sourceObject.gameObject.transform.position;
		newPos.z = collisionPlane.gameObject.transform.position.z - 5.0f;
		sourceObject.transform.position = newPos;

		Util.Instance.DebugLog(">> GAME INPUT TRACKING << START TRACKING " + sourceObject.name, 15);
	}

	/// <summary>
	/// Safe to call when nothing is tracked; it always clears the flag so tracking can start again.
	/// A menu tracking, which has no object, drops its menu click handler.
	/// </summary>
	public void CompleteTrackedGameObject()
	{
		if (sourceObject != null)
		{
			Util.Instance.DebugLog(">> GAME INPUT TRACKING << FINISH TRACKING " + sourceObject, 15);

			Vector3 newPos = sourceObject.transform.position;
			newPos.z = sourceObjectOriginalDepth;
			sourceObject.transform.position = newPos;
			sourceObject = null;
		}
		else if (UIPage_Controller.ins != null)
		{ UIPage_Controller.ins.eventButtonClicked -= cbTrackedMenuButtonClicked; }
		
		trackingObject = false;
	}

	void TrackTK2DButton(tk2dButton button)
	{
		sourceButton = button;
		// The depth is read before Update begins re-applying depth to the button, so the saved
		// value is its z from before tracking.
		sourceButtonOriginalDepth = button.transform.position.z;
		Vector3 newPos = sourceButton.gameObject.transform.position;
		newPos.z = collisionPlane.gameObject.transform.position.z - 5.0f;
		sourceButton.transform.position = newPos;
		// This subscription is what makes a click on the tracked button raise
		// eventTrackedButtonClicked.
		sourceButton.onButtonClicked += cbTrackedButtonClicked;
		
		Util.Instance.DebugLog(">> GAME INPUT TRACKING << START TRACKING " + sourceButton.name, 15);
	}
	
	/// <summary>
	/// Restores depth and unsubscribes before dropping the reference; skipping the unsubscribe
	/// would keep raising the event on later clicks. A menu tracking, which has no button, drops
	/// its menu click handler.
	/// </summary>
	public void CompleteTrackedTK2DButton()
	{
		if (sourceButton != null)
		{
			Util.Instance.DebugLog(">> GAME INPUT TRACKING << FINISH TRACKING " + sourceButton.gameObject, 15);
			
			Vector3 newPos = sourceButton.gameObject.transform.position;
			newPos.z = sourceButtonOriginalDepth;
			sourceButton.transform.position = newPos;
			
			sourceButton.onButtonClicked -= cbTrackedButtonClicked;
			sourceButton = null;
		}
		else if (UIPage_Controller.ins != null)
		{ UIPage_Controller.ins.eventButtonClicked -= cbTrackedMenuButtonClicked; }
		
		trackingButton = false;
	}

	private void cbTrackedButtonClicked()
	{
		if (eventTrackedButtonClicked != null) { eventTrackedButtonClicked(); }	
	}
	
	private void cbTrackedMenuButtonClicked(GlobalReferences.UIPageType pageType, string buttonName)
	{
		// An empty parameter accepts any menu button. Otherwise only a button whose name equals
		// the parameter raises the event, so a parameter "Play" ignores a click on "Back".
		if (clickParameters != string.Empty)
		{
			if (clickParameters != buttonName)
			{ return; }
		}
		if (eventTrackedButtonClicked != null) { eventTrackedButtonClicked(); }	
	}
}
