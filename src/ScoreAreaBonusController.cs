/*
 * Tracks bonus pickups placed on score area slots in two lists: pickups kept from earlier rounds
 * ("current") and pickups added since the last word was submitted or passed ("interim"). Awake
 * creates both lists and registers for a core-gameplay initialization event. That event's handler
 * then subscribes to board line events, word bonus type changes and per-tile bonus events.
 * Spawning picks a free slot, records a BonusPickupData in the interim list, flags the tile and
 * raises eventBonusPickupSpawned. On a submitted or passed word, pickups on slots below the word
 * length are dropped, the rest move to current, and a comma-separated slot string is written back
 * to the game data.
 */
using UnityEngine;
using System.Collections.Generic;
using EVTELIO.GameLevelData;

public class ScoreAreaBonusController : MonoBehaviour {

	#region Members & Properties

	/// <summary>
	/// Only GetOffscreenSpawnPosition reads this list, and it must hold at least one entry by then,
	/// since an empty list leaves index 0 out of range.
	/// </summary>
	public List<GameObject> offscreenBonusPickupSpawns = new List<GameObject>();

	/// <summary>
	/// Pickups that survived an earlier ConsumeUsedBonusPickups; their bonusLine is set to null
	/// when they are moved here.
	/// </summary>
	private List<BonusPickupData> currentBonusPickupsOnScoreArea;
	/// <summary>
	/// Pickups added since the last ConsumeUsedBonusPickups; its Count feeds the random seed, the
	/// pickup choice and the priority slot override.
	/// </summary>
	private List<BonusPickupData> interimBonusPickupsOnScoreArea;

	public delegate void EventBonusPickupSpawned_EventHandler(BonusPickupData bonusPickupData);
	public event EventBonusPickupSpawned_EventHandler eventBonusPickupSpawned;

	public delegate void EventBonusPickupDeleted_EventHandler(BonusPickupData bonusPickupData);
	public event EventBonusPickupDeleted_EventHandler eventBonusPickupDeleted;

	public delegate void EventScoreAreaBonusActivated_EventHandler(BonusPickupData bonusPickupData);
	public event EventScoreAreaBonusActivated_EventHandler eventScoreAreaBonusActivated;

	public delegate void EventScoreAreaBonusDeactivated_EventHandler(BonusPickupData bonusPickupData);
	public event EventScoreAreaBonusDeactivated_EventHandler eventScoreAreaBonusDeactivated;

	/// <summary>
	/// Set on every Awake, so the most recently awoken component is the one Instance returns.
	/// </summary>
	static ScoreAreaBonusController instance = null;
	public static ScoreAreaBonusController Instance { get { return instance; } }

	private bool _initialized = false;

	#endregion

	#region Initialization

	/// <summary>
	/// Needs GameDataController.Instance to exist already, because the subscription happens here;
	/// the lists are also built here so they exist before any handler can run.
	/// </summary>
	void Awake() {
		instance = this;
		if (!_initialized) {
			_initialized = true;
			currentBonusPickupsOnScoreArea = new List<BonusPickupData>();
			interimBonusPickupsOnScoreArea = new List<BonusPickupData>();
			GameDataController.Instance.eventInitializeCoreGameplayControllers += cbInitializeCoreGameplayControllers;
		}
	}

	/// <summary>
	/// Hooks only the tiles present in scoreAreaTilesController at the moment the initialization
	/// event fires.
	/// </summary>
	public virtual void cbInitializeCoreGameplayControllers() {
		GameBoardController.Instance.eventBonusLineCleared += cbBonusLineClearedEvent;
		GameBoardController.Instance.eventBonusLineBlocked += cbBonusLineBlockedEvent;
		GameDataController.Instance.eventWordBonusTypeChanged += cbWordBonusTypeChanged;

		List<ScoreAreaTileController> scoreAreaTiles = ScoreAreaController.Instance.scoreAreaTilesController;
		for (int i = 0; i < scoreAreaTiles.Count; ++i) {
			ScoreAreaTileController tile = scoreAreaTiles[i];
			tile.eventScoreAreaTileBonusActivated += cbScoreAreaTileBonusActivated;
			tile.eventScoreAreaTileBonusDeactivated += cbScoreAreaTileBonusDeactivated;
			tile.eventScoreAreaTileBonusDeleted += cbScoreAreaTileBonusDeleted;
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// A submitted word clears slots up to the written word's length and a passed word up to the
	/// original word's length; for example, a written word of 3 letters removes pickups on slots 0
	/// to 2. Any other submission type consumes nothing, yet the pickup string is still rewritten.
	/// </summary>
	public void RunBonusConsumedByWordSubmittedLogic(GameDataController.eWORD_SUBMISSION submissionType) {
		if (submissionType == GameDataController.eWORD_SUBMISSION.WORD_SUBMITTED) {
			ConsumeUsedBonusPickups(GameDataController.Instance.wwGameData.current_written_word.Length);
		} else if (submissionType == GameDataController.eWORD_SUBMISSION.WORD_PASSED) {
			ConsumeUsedBonusPickups(GameDataController.Instance.wwGameData.original_word.Length);
		}

		GameDataController.Instance.wwGameData.current_round_bonus_pickups = GetBonusPickupString();
	}

	public virtual void OnBonusRewardModeChanged(GameDataController.BonusRewardMode rewardMode) {
	}

	private void cbBonusLineClearedEvent(GameBoardSetupPiece gameBoardSetupPiece, GameBoardBonusLines bonusLine) {

		if (GameDataController.Instance.bonusRewardMode == GameDataController.BonusRewardMode.DuringPlay) {
			// The Min caps spawns at one per cleared line: a level maximum of 3 gives 1, and a
			// maximum of 0 spawns nothing.
			SpawnNewBonusPickup(gameBoardSetupPiece, bonusLine, Mathf.Min(Controller.Instance.GetMaximumBonusPickupSpawns(GameDataController.Instance.wwGameData.current_game_level), 1));
		}
	}

	public void SpawnNewBonusPickup(int numBonus) {
		// Spawns without a board piece or bonus line, so the tile is initialized with nulls for
		// both.
		SpawnNewBonusPickup(null, null, numBonus);
	}

	public void SpawnNewBonusPickup(GameBoardSetupPiece gameBoardSetupPiece, GameBoardBonusLines bonusLine, int numBonus) {
		for (int i = 0; i < numBonus; ++i) {

			//	need to seed this so it's not dependent upon the number of words found

			UnityEngine.Random.seed = GameDataController.Instance.wwGameData.current_board_seed + interimBonusPickupsOnScoreArea.Count;
			GlobalReferences.BonusPickupType bonusPickup = Controller.Instance.GetRandomBonusPickup(interimBonusPickupsOnScoreArea.Count, GameDataController.Instance.wwGameData.current_game_level);
			int bonusSlotIndex = GetFreeScoreAreaSlotForBonusPickup();
			// No free slot ends the whole loop, so any remaining requested spawns are dropped too.
			if (bonusSlotIndex == -1) {
				return;
			}

			BonusPickupData bonusData = new BonusPickupData();
			bonusData.bonusLine = bonusLine;
			bonusData.bonusType = bonusPickup;
			bonusData.scoreAreaIndex = bonusSlotIndex;
			bonusData.scoreAreaTile = ScoreAreaController.Instance.GetScoreAreaTileByIndex(bonusSlotIndex);

			interimBonusPickupsOnScoreArea.Add(bonusData);
			// Both reset calls clear earlier bonus state on the tile before the new flag is
			// initialized.
			bonusData.scoreAreaTile.ResetBonusFlagAndReference();
			bonusData.scoreAreaTile.ResetBonusSpawnerFlagAndReference();
			bonusData.scoreAreaTile.InitializeFlagBonus(gameBoardSetupPiece, bonusLine, bonusPickup);

			if (eventBonusPickupSpawned != null) {
				eventBonusPickupSpawned(bonusData);
			}
		}
	}

	/// <summary>
	/// Unlike SpawnNewBonusPickup, this does not reseed Random and does not set scoreAreaIndex, and
	/// the slot is chosen before the type. If the category yields BonusPickupType_None, nothing is
	/// added and no event is raised.
	/// </summary>
	public void AddRandomBonusPickupToScoreArea(GameBoardBonusLines bonusLine, int bonusCategory) {
		int bonusSlotIndex = GetFreeScoreAreaSlotForBonusPickup();
		if (bonusSlotIndex == -1) {
			return;
		}

		GlobalReferences.BonusPickupType bonusPickup = Controller.Instance.GetRandomBonusPickupWithCategory(interimBonusPickupsOnScoreArea.Count, GameDataController.Instance.wwGameData.current_game_level, bonusCategory);
		if (bonusPickup != GlobalReferences.BonusPickupType.BonusPickupType_None) {
			BonusPickupData bonusData = new BonusPickupData();
			bonusData.bonusLine = bonusLine;
			bonusData.bonusType = bonusPickup;
			bonusData.scoreAreaTile = ScoreAreaController.Instance.GetScoreAreaTileByIndex(bonusSlotIndex);

			interimBonusPickupsOnScoreArea.Add(bonusData);
			bonusData.scoreAreaTile.ResetBonusFlagAndReference();
			bonusData.scoreAreaTile.ResetBonusSpawnerFlagAndReference();
			bonusData.scoreAreaTile.InitializeFlagBonus(null, bonusLine, bonusPickup);

			if (eventBonusPickupSpawned != null) {
				eventBonusPickupSpawned(bonusData);
			}
		}
	}

	/// <summary>
	/// Acts only in DuringPlay mode and only when a pickup is tied to this line. The tile flags are
	/// reset and the data is removed before the deleted event and then the deactivated event are
	/// raised.
	/// </summary>
	private void cbBonusLineBlockedEvent(GameBoardBonusLines bonusLine) {

		if (GameDataController.Instance.bonusRewardMode == GameDataController.BonusRewardMode.DuringPlay) {

			BonusPickupData ownerBonusData = GetBonusDataByBonusLine(bonusLine);
			if (ownerBonusData != null) {
				ownerBonusData.scoreAreaTile.ResetBonusFlagAndReference();
				ownerBonusData.scoreAreaTile.ResetBonusSpawnerFlagAndReference();
				RemoveBonusDataFromScoreArea(ownerBonusData);

				if (eventBonusPickupDeleted != null) {
					eventBonusPickupDeleted(ownerBonusData);
				}
				// the player will always deactivate the bonus when a line becomes blocked
				if (eventScoreAreaBonusDeactivated != null) {
					eventScoreAreaBonusDeactivated(ownerBonusData);
				}
			}
		}
	}

	/// <summary>
	/// Left empty on purpose; tile updates come from board tile changes instead.
	/// </summary>
	private void cbScoreAreaTileBonusDeleted(ScoreAreaTileController tile, GlobalReferences.BonusPickupType bonusType) {
		//	we update the score tile on board tile changes - so that the updated bonus index is found when the tile is updated
	}


	/// <summary>
	/// Every tile in the current word gets the multiplier flag, or all of them are cleared when the
	/// type is None.
	/// </summary>
	private void cbWordBonusTypeChanged(GlobalReferences.BonusPickupType wordBonusType) {
		List<ScoreAreaTileController> wordScoreTiles = ScoreAreaController.Instance.currentWordScoreTiles;
		for (int i = 0; i < wordScoreTiles.Count; ++i) {
			ScoreAreaTileController tile = wordScoreTiles[i];
			if (wordBonusType != GlobalReferences.BonusPickupType.BonusPickupType_None) {
				tile.InitializeFlagWordScoreMultiplier(wordBonusType);
			} else {
				tile.ResetWordBonusFlagAndReference();
			}
		}
	}

	private void cbScoreAreaTileBonusActivated(ScoreAreaTileController tile, GlobalReferences.BonusPickupType bonusType) {
		if (eventScoreAreaBonusActivated != null) {
			// This can pass null when no tracked pickup sits on the tile, unlike the deactivated
			// handler, which checks first.
			eventScoreAreaBonusActivated(GetBonusDataByIndex(tile.scoreTileIndex));
		}
	}

	private void cbScoreAreaTileBonusDeactivated(ScoreAreaTileController tile, GlobalReferences.BonusPickupType bonusType) {
		BonusPickupData bonusData = GetBonusDataByIndex(tile.scoreTileIndex);
		if (bonusData != null && eventScoreAreaBonusDeactivated != null) {
			eventScoreAreaBonusDeactivated(GetBonusDataByIndex(tile.scoreTileIndex));
		}
	}

	/// <summary>
	/// The current list is searched before the interim list and the first tile index match wins;
	/// either list can be skipped through the flags.
	/// </summary>
	public BonusPickupData GetBonusDataByIndex(int index, bool current = true, bool interim = true) {
		if (current) {
			for (int i = 0; i < currentBonusPickupsOnScoreArea.Count; ++i) {
				if (index == currentBonusPickupsOnScoreArea[i].scoreAreaTile.scoreTileIndex) {
					return currentBonusPickupsOnScoreArea[i];
				}
			}
		}
		if (interim) {
			for (int i = 0; i < interimBonusPickupsOnScoreArea.Count; ++i) {
				if (index == interimBonusPickupsOnScoreArea[i].scoreAreaTile.scoreTileIndex) {
					return interimBonusPickupsOnScoreArea[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// A request for BonusPickupType_None never matches and returns null.
	/// </summary>
	public BonusPickupData GetBonusDataByBonustype(GlobalReferences.BonusPickupType bonusType) {
		for (int i = 0; i < currentBonusPickupsOnScoreArea.Count; ++i) {
			if (currentBonusPickupsOnScoreArea[i].bonusType != GlobalReferences.BonusPickupType.BonusPickupType_None &&
			    currentBonusPickupsOnScoreArea[i].bonusType == bonusType) {
				return currentBonusPickupsOnScoreArea[i];
			}
		}
		for (int i = 0; i < interimBonusPickupsOnScoreArea.Count; ++i) {
			if (interimBonusPickupsOnScoreArea[i].bonusType != GlobalReferences.BonusPickupType.BonusPickupType_None &&
			    interimBonusPickupsOnScoreArea[i].bonusType == bonusType) {
				return interimBonusPickupsOnScoreArea[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the pickup with the highest enum value in the category across both lists, ties
	/// keeping the earlier one. With activeBonusOnly, an inactive higher entry is skipped without
	/// blocking lower ones: active type 4 and inactive type 6 give 4.
	/// </summary>
	public BonusPickupData GetBonusDataByBonusCategory(GlobalReferences.BonusPickupCategory bonusCategory, bool activeBonusOnly = false) {
		BonusPickupData bonusData = null;
		for (int i = 0; i < currentBonusPickupsOnScoreArea.Count; ++i) {
			if (GlobalReferences.GetBonusCategoryType(currentBonusPickupsOnScoreArea[i].bonusType) == bonusCategory) {
				if (bonusData == null || currentBonusPickupsOnScoreArea[i].bonusType > bonusData.bonusType) {	// prioritize remove tile since it will remove letters
					if (!activeBonusOnly || (activeBonusOnly && currentBonusPickupsOnScoreArea[i].scoreAreaTile.GetBoardSetupPiece() != null)) {
						bonusData = currentBonusPickupsOnScoreArea[i];
					}
				}
			}
		}
		for (int i = 0; i < interimBonusPickupsOnScoreArea.Count; ++i) {
			if (GlobalReferences.GetBonusCategoryType(interimBonusPickupsOnScoreArea[i].bonusType) == bonusCategory) {
				if (bonusData == null || interimBonusPickupsOnScoreArea[i].bonusType > bonusData.bonusType) {	// prioritize remove tile since it will remove letters
					if (!activeBonusOnly || (activeBonusOnly && interimBonusPickupsOnScoreArea[i].scoreAreaTile.GetBoardSetupPiece() != null)) {
						bonusData = interimBonusPickupsOnScoreArea[i];
					}
				}
			}
		}
		return bonusData;

	}

	/// <summary>
	/// Compares line references, checking current before interim; a null argument can match current
	/// pickups, whose lines were cleared.
	/// </summary>
	public BonusPickupData GetBonusDataByBonusLine(GameBoardBonusLines gameBoardBonusLine) {
		for (int i = 0; i < currentBonusPickupsOnScoreArea.Count; ++i) {
			if (currentBonusPickupsOnScoreArea[i].bonusLine == gameBoardBonusLine) {
				return currentBonusPickupsOnScoreArea[i];
			}
		}
		for (int i = 0; i < interimBonusPickupsOnScoreArea.Count; ++i) {
			if (interimBonusPickupsOnScoreArea[i].bonusLine == gameBoardBonusLine) {
				return interimBonusPickupsOnScoreArea[i];
			}
		}
		return null;
	}

	/// <summary>
	/// A queued priority bonus takes its slot from the override, with no check against occupied
	/// slots. Otherwise it picks at random among unoccupied slots: with 5 scrambled letters and
	/// pickups on slots 1 and 3, it chooses from {0, 2, 4}, and -1 means none are free.
	/// </summary>
	public int GetFreeScoreAreaSlotForBonusPickup() {
		if (Controller.Instance.HasPriorityBonusQueued()) {
			return Controller.Instance.GetBonusPickupSpawnIndexOverride(interimBonusPickupsOnScoreArea.Count);
		} else {

			int numScrambledTiles = GameDataController.Instance.wwGameData.current_scrambled_word.Length;

			List<int> emptyScoreAreaList = new List<int>();
			for (int i = 0; i < numScrambledTiles; ++i) {
				emptyScoreAreaList.Add(i);
			}

			for (int i = 0; i < currentBonusPickupsOnScoreArea.Count; ++i) {
				int removeIndex = currentBonusPickupsOnScoreArea[i].scoreAreaTile.scoreTileIndex;
				// Remove does nothing for an index already gone, so duplicate slots across lists
				// are harmless here.
				emptyScoreAreaList.Remove(removeIndex);
			}
			for (int i = 0; i < interimBonusPickupsOnScoreArea.Count; ++i) {
				int removeIndex = interimBonusPickupsOnScoreArea[i].scoreAreaTile.scoreTileIndex;
				emptyScoreAreaList.Remove(removeIndex);
			}

			if (emptyScoreAreaList.Count == 0) {
				return -1;
			}

			int randomIndex = UnityEngine.Random.Range(0, emptyScoreAreaList.Count);
			return emptyScoreAreaList[randomIndex];
		}
	}

	/// <summary>
	/// Six letters with 2 current and 1 interim pickups give 3 free slots.
	/// </summary>
	public int GetNumFreeBonusPickupSlots() {
		int numScrambledTiles = GameDataController.Instance.wwGameData.current_scrambled_word.Length;
		return numScrambledTiles - (currentBonusPickupsOnScoreArea.Count + interimBonusPickupsOnScoreArea.Count);
	}

	public virtual string GetBonusPickupString() {
		int numScrambledTiles = GameDataController.Instance.wwGameData.current_scrambled_word.Length;
		List<int> bonusPickupsList = new List<int>();
		for (int i = 0; i < numScrambledTiles; ++i) {
			bonusPickupsList.Add(i);
		}

		// This loop overwrites every entry with 0, so the list ends up as numScrambledTiles zeros.
		for (int i = 0; i < bonusPickupsList.Count; ++i) {
			bonusPickupsList[i] = 0;
		}

		// Each slot holds the bonus type as an int and 0 where there is none. For example, 3
		// letters with type 2 on slot 1 gives "0,2,0".
		for (int i = 0; i < currentBonusPickupsOnScoreArea.Count; ++i) {
			int bonusIndex = currentBonusPickupsOnScoreArea[i].scoreAreaTile.scoreTileIndex;
			bonusPickupsList[bonusIndex] = (int) currentBonusPickupsOnScoreArea[i].bonusType;
		}
		// Interim entries are written after current ones, so an interim pickup wins if both claim
		// a slot.
		for (int i = 0; i < interimBonusPickupsOnScoreArea.Count; ++i) {
			int bonusIndex = interimBonusPickupsOnScoreArea[i].scoreAreaTile.scoreTileIndex;
			bonusPickupsList[bonusIndex] = (int) interimBonusPickupsOnScoreArea[i].bonusType;
		}
		string bonusPickupString = string.Empty;
		for (int i = 0; i < bonusPickupsList.Count; ++i) {
			bonusPickupString += bonusPickupsList[i] + ",";
		}
		// Drops the trailing comma; an empty scrambled word yields an empty string.
		if (bonusPickupString.Length > 0) {
			bonusPickupString = bonusPickupString.Remove(bonusPickupString.Length - 1);
		}
		
		return bonusPickupString;
	}

	public void ConsumeUsedBonusPickups(int wordLength) {

		BonusPickupData data;

		// cleanup bonuses found in word - replace with word score bonus
		for (int i = currentBonusPickupsOnScoreArea.Count - 1; i >= 0; --i) {
			data = currentBonusPickupsOnScoreArea[i];
			if (data.scoreAreaTile.scoreTileIndex < wordLength) {
				currentBonusPickupsOnScoreArea.Remove(data);
			}
		}
		for (int i = interimBonusPickupsOnScoreArea.Count - 1; i >= 0; --i) {
			data = interimBonusPickupsOnScoreArea[i];
			if (data.scoreAreaTile.scoreTileIndex < wordLength) {
				interimBonusPickupsOnScoreArea.Remove(data);
			}
		}

		// Survivors move in order from interim to current, and clearing bonusLine detaches them
		// from their board line, so later line events no longer find them.
		while (interimBonusPickupsOnScoreArea.Count > 0) {
			data = interimBonusPickupsOnScoreArea[0];
			data.bonusLine = null;
			currentBonusPickupsOnScoreArea.Add(data);
			interimBonusPickupsOnScoreArea.RemoveAt(0);
		}
	}

	public void RemoveBonusDataFromScoreArea(BonusPickupData bonusData) {
		// Data is removed from the first list that holds it, and data in neither list is ignored.
		if (currentBonusPickupsOnScoreArea.Contains(bonusData)) {
			currentBonusPickupsOnScoreArea.Remove(bonusData);
		} else if (interimBonusPickupsOnScoreArea.Contains(bonusData)) {
			interimBonusPickupsOnScoreArea.Remove(bonusData);
		}
	}

	public Vector3 GetOffscreenSpawnPosition() {
		// Picks one of the configured spawn objects at random using the current Random state.
		GameObject spawnObject = offscreenBonusPickupSpawns[UnityEngine.Random.Range(0, offscreenBonusPickupSpawns.Count)];
		return spawnObject.transform.position;
	}

	#endregion
}
