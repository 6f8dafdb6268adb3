/*
 * Runs a slot-machine style spin that lands on a powerup reward. InitializePowerupRandomizer
 * builds a list of weighted random powerups and picks the reward index up front. It then starts a
 * coroutine that scrolls list entries until the stop button is pressed. Next, an iTween ramp
 * raises the timing multiplier from 1 toward 7.5, slowing the scroll for about twelve more
 * entries. Finally the chosen reward slides to the centre and eventRandomizationCompleted fires.
 * Two sprites take turns, so one can still be leaving while the next enters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIPageHelper_PowerupRandomization : MonoBehaviour {
		
	//constants
	private const float POWERUP_ACCELERATION_TIME = 3.0f;
	/// <summary>
	/// The slow-down loop ends once unscaled spawnInterval steps add up to this, about 12 passes at
	/// 0.1 s, whatever the multiplier.
	/// </summary>
	private const float POWERUP_ANIMATION_TIME = 1.2f; //works with acceleration time to complete on right on time
	
	//-Randomization
	private const float POWERUP_RANDOMIZATION_ACCELERATION_TIME = 0.1f;
	private const float POWERUP_RANDOMIZATION_ACCELERATION_TIME_VARIATION = 0.1f;
	private const float POWERUP_RANDOMIZATION_PEAK_TIME = 0.1f;
	private const float POWERUP_RANDOMIZATION_PEAK_TIME_VARIATION = 0.1f;
	private const float POWERUP_RANDOMIZATION_SLOW_DOWN_TIME = 0.1f;
	private const float POWERUP_RANDOMIZATION_SLOW_DOWN_TIME_VARIATION = 0.1f;
	
	private const int POWERUP_RANDOMIZATION_NUM_FINAL_ITEMS_TO_SHOW = 10;
	private const int POWERUP_RANDOMIZATION_NUM_FINAL_ITEMS_TO_SHOW_VARIATION = 3;
	
	private const float POWERUP_ANIMATE_TIME = 0.5f;
	private const float POWERUP_ANIMATE_INTRO_TIME = 0.8f;
	
	private const float POWERUP_ANIMATE_DELAY_TIME = 0.1f;
	private const float POWERUP_ANIMATE_DECAY_TIME = 0.1f;
	
	
	//logic and ui outside
	public delegate void EventRandomizationCompleted_EventHandler();
	public event EventRandomizationCompleted_EventHandler eventRandomizationCompleted;

	public GameObject stopSpinningGameObject;
	public Button_NGUI stopSpinningButton;
	
	//PowerupRandomization
	private bool displayHighlightPowerup;
	public UISprite highlightPowerupSprite;
	public UISprite backgroundPowerupSprite;
	public UISprite powerupBackground;
	
	/// <summary>
	/// Index of the reward in powerupCycleList, drawn at random and shown by the final slide.
	/// </summary>
	public int powerupTypeIndex;
	public int listToShowStartIndex;

	public GlobalReferences.PowerupType powerupRewarded;
	
	/// <summary>
	/// Weights given as an array to RandFuncs.Sample; the result plus one becomes the powerup type
	/// value.
	/// </summary>
	public List<float> powerupTypeSpawnChance;
	/// <summary>
	/// Base length of one slide. Both it and spawnInterval are scaled by scrollSpeedMultiplier, so
	/// slides and spawns lengthen together.
	/// </summary>
	private float scrollSpeed = 0.2f;
	/// <summary>
	/// Written only by the iTween onupdate callback, so it stays 1 while the spin runs freely.
	/// </summary>
	private float scrollSpeedMultiplier = 1.0f;
	private float spawnInterval = 0.1f;
	
	private List<GlobalReferences.PowerupType> powerupCycleList;
	private int numPowerupsCreated;
	private int currentPowerupScrollIndex;	
	private bool stopSpinningButtonClicked;
	private float timeCycled;

		
	private Vector3 originalPosition;
	/// <summary>
	/// spawnPosition sits 150 below the highlight sprite's resting spot and endPosition 150 above
	/// it.
	/// </summary>
	private Vector3 spawnPosition;
	private Vector3 endPosition;

	
	
	/// <summary>
	/// The list is created once here, and InitializePowerupDistribution appends to it.
	/// </summary>
	void Awake() {
		powerupCycleList = new List<GlobalReferences.PowerupType>();
		iTween.Init (gameObject);
	}
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Deactivating this object also stops its running coroutines.
	/// </summary>
	public void HidePowerupRandomizer() {
		gameObject.SetActiveRecursively(false);
	}
	
	public void ShowPowerupRandomizer() {
		gameObject.SetActiveRecursively(true);
	}

	public void HideStopSpinningButton() {
		stopSpinningGameObject.SetActiveRecursively(false);
	}
	
	public void ShowStopSpinningButton() {
		stopSpinningGameObject.SetActiveRecursively(true);
	}
		
	/// <summary>
	/// Both sprites start hidden. Positions derive from highlightPowerupSprite's current local
	/// position, so this must run while that sprite is at rest. The stop handler is added on each
	/// call and removes itself on its first click.
	/// </summary>
	public void InitializePowerupRandomizer () {
		powerupBackground.spriteName = GlobalReferences.SPRITE_TILE_GREY;
		backgroundPowerupSprite.spriteName = GlobalReferences.POWERUP_FREEZE;
		highlightPowerupSprite.spriteName = GlobalReferences.POWERUP_FREEZE;
		backgroundPowerupSprite.enabled = false;
		highlightPowerupSprite.enabled = false;
		
		originalPosition = highlightPowerupSprite.transform.localPosition;
		endPosition = spawnPosition = originalPosition;
		spawnPosition.y -= 150f;
		endPosition.y += 150f;
		
		
		stopSpinningButtonClicked =  false;
		stopSpinningButton.onButtonClick += cbStopSpinningButtonClicked;
		ShowStopSpinningButton();
		
		InitializePowerupDistribution();
		StartCoroutine(coAnimatePowerupRandomization());
	}
	
	/// <summary>
	/// Unity's integer Random.Range excludes the upper bound, so 7 to 12 entries are made. With the
	/// local debug switch on, each entry is the debug powerup, or a weighted pick when that is
	/// PowerupType_Any. The scroll start and the reward index are drawn independently.
	/// </summary>
	private void InitializePowerupDistribution() {
		// random num, try to keep for rating fairness
		numPowerupsCreated = Random.Range(7, 13);
		
		for(int i = 0; i < numPowerupsCreated; i++)	{
			
			if(SaveData_Local_Controller.Instance.switch_debug_starting_powerups) {
				if(SaveData_Local_Controller.Instance.debug_starting_powerup == GlobalReferences.PowerupType.PowerupType_Any) {
					powerupRewarded = (GlobalReferences.PowerupType)GetRandomPowerupType();
				}
				else {
					powerupRewarded = SaveData_Local_Controller.Instance.debug_starting_powerup;
				}
			}
			else {
				powerupRewarded = (GlobalReferences.PowerupType)GetRandomPowerupType();
			}
			
			powerupCycleList.Add(powerupRewarded);
		}
		
		
		//Start the counter within the list to give some variety to the randomizer
		currentPowerupScrollIndex = Random.Range(0, numPowerupsCreated);
		// The reward is an entry already in the list, so it has the same weighted odds as any
		// entry.
		powerupTypeIndex = Random.Range(0, numPowerupsCreated);
		powerupRewarded = powerupCycleList[powerupTypeIndex];

	}
	
	/// <summary>
	/// Sample's index is shifted by one, so weight i yields powerup type value i + 1.
	/// </summary>
	public int GetRandomPowerupType() {
		int powerupSpawn = RandFuncs.Sample(powerupTypeSpawnChance.ToArray());
		return powerupSpawn + 1;
	}
	
	
	
	/// <summary>
	/// Until the stop flag is set, shows the current entry every spawnInterval x multiplier seconds
	/// and wraps the index at the list end. Example: with 9 entries, index 8 is followed by 0.
	/// </summary>
	private IEnumerator coAnimatePowerupRandomization() {
		
		while (!stopSpinningButtonClicked) {
			RunPowerupAnimateRoutine(GlobalReferences.GetPowerupSpriteName(powerupCycleList[currentPowerupScrollIndex]), false);
			yield return new WaitForSeconds(spawnInterval * scrollSpeedMultiplier);
			
			currentPowerupScrollIndex += 1;
			if(currentPowerupScrollIndex >= powerupCycleList.Count) {
				currentPowerupScrollIndex = 0;
			}
		}
		
	
		//iTween - slow Down
		timeCycled = 0.0f;
		iTween.ValueTo(gameObject, iTween.Hash("name", "PowerupCycleAnimationSpeed", 
							                   "from", 1.0f, "to", 7.5f, "time", POWERUP_ACCELERATION_TIME, 
							                   "easetype", iTween.EaseType.easeInExpo, 
							                   "onupdate", "OnPowerupCycleAnimationSpeed"));
		{
			// Counts only the unscaled spawnInterval, so the pass count does not depend on the
			// ramp, while each wait still grows with the multiplier. After the loop the reward
			// entry is shown with the final, shorter slide.
			while (timeCycled < POWERUP_ANIMATION_TIME) {
				RunPowerupAnimateRoutine(GlobalReferences.GetPowerupSpriteName(powerupCycleList[currentPowerupScrollIndex]), false);
				yield return new WaitForSeconds (spawnInterval * scrollSpeedMultiplier);
			
				timeCycled += spawnInterval;
				currentPowerupScrollIndex += 1;
				if(currentPowerupScrollIndex >= powerupCycleList.Count) {
					currentPowerupScrollIndex = 0;
				}
			}
		}
			
		//iTween ease out
			
		RunPowerupAnimateRoutine(GlobalReferences.GetPowerupSpriteName(powerupCycleList[powerupTypeIndex]), true);
	}
	
	/// <summary>
	/// Removing the handler first keeps a second click from running this again. The coroutine sees
	/// the flag only after its current wait.
	/// </summary>
	private void cbStopSpinningButtonClicked() {
		stopSpinningButton.onButtonClick -= cbStopSpinningButtonClicked;
		HideStopSpinningButton();
		stopSpinningButtonClicked = true;
	}
	
	/// <summary>
	/// iTween calls this by name on each update of the speed ramp.
	/// </summary>
	private void OnPowerupCycleAnimationSpeed(float speedValue) {
		scrollSpeedMultiplier = speedValue;
	}

	/// <summary>
	/// Alternates between the two sprites through displayHighlightPowerup. At a steady multiplier a
	/// slide lasts 0.2 x m and spawns come every 0.1 x m, so a sprite ends its slide just as it is
	/// reused two spawns later. A normal slide rises 300, while the final one rises 150 and stops
	/// at the resting spot. Only the final slide's oncomplete raises the event.
	/// </summary>
	private void RunPowerupAnimateRoutine(string spriteName, bool finalAnimation) {
		UISprite powerupSprite = null;
		
			if(displayHighlightPowerup) {
				powerupSprite = highlightPowerupSprite;
			}
			else {
				powerupSprite = backgroundPowerupSprite;
			}
		
		powerupSprite.alpha = 1.0f;
		powerupSprite.spriteName = spriteName;
		powerupSprite.transform.localPosition = spawnPosition;
		powerupSprite.enabled = true;
		
		
		//show
			if(!finalAnimation) {
				if(displayHighlightPowerup) {
					iTween.ValueTo(gameObject, iTween.Hash("name", "MoveHighlightPowerup", 
						                                   "from", 0f, "to", 300.0f, "time", scrollSpeed * scrollSpeedMultiplier, 
					                                       "easeType", iTween.EaseType.easeInOutSine, 
					                                       "onupdate", "OnMoveHighlightPowerup"));
				}
				else {
					 iTween.ValueTo(gameObject, iTween.Hash("name", "MoveBackgroundPowerup", 
						                                    "from", 0f, "to", 300.0f, "time", scrollSpeed * scrollSpeedMultiplier, 
					                                        "easeType", iTween.EaseType.easeInOutSine, 
					                                        "onupdate", "OnMoveBackgroundPowerup"));
				}
			}
			else {
				if(displayHighlightPowerup) {
					iTween.ValueTo(gameObject, iTween.Hash("name", "MoveHighlightPowerup", 
						                                   "from", 0f, "to", 150.0f, "time", scrollSpeed * scrollSpeedMultiplier, 
					                                       "easeType", iTween.EaseType.easeInOutSine, 
					                                       "onupdate", "OnMoveHighlightPowerup", 
					                                       "oncomplete", "OnCompleteRandomPowerupAnimation"));
				}
				else {
					 iTween.ValueTo(gameObject, iTween.Hash("name", "MoveBackgroundPowerup", 
						                                    "from", 0f, "to", 150.0f, "time", scrollSpeed * scrollSpeedMultiplier, 
					                                        "easeType", iTween.EaseType.easeInOutSine, 
					                                        "onupdate", "OnMoveBackgroundPowerup", 
					                                        "oncomplete", "OnCompleteRandomPowerupAnimation"));
				}
			}
		
		
		//toggle sprite
		displayHighlightPowerup = !displayHighlightPowerup;
	}
	
	/// <summary>
	/// value is the distance climbed from spawnPosition. For example, 150 returns the sprite to its
	/// resting spot and 300 reaches endPosition.
	/// </summary>
	private void OnMoveHighlightPowerup(float value) {
		Vector3 position = spawnPosition;
		position.y += value;
		highlightPowerupSprite.transform.localPosition = position;
	}
	
	private void OnMoveBackgroundPowerup(float value) {
		Vector3 position = spawnPosition;
		position.y += value;
		backgroundPowerupSprite.transform.localPosition = position;
	}

	private void OnCompleteRandomPowerupAnimation() {
		if(eventRandomizationCompleted != null) {
			eventRandomizationCompleted();
		}
	}
}
