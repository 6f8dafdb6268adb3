using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools scene-placed helpers: each helper sits in exactly one of the available or used lists, and
/// getting or resetting moves it between them.
/// </summary>
public class SpawnHelperController : MonoBehaviour
{
	// PUBLIC MEMBERS

	// these lists will be filled in the inspector

	public List<BonusPickupSpawnHelper> 	availableBonusHelpers;
	private List<BonusPickupSpawnHelper>	usedBonusHelpers;

	public List<LetterTileSpawnHelper> 		availableLetterHelpers;
	private List<LetterTileSpawnHelper>		usedLetterHelpers;

	public List<GhostTrailHelper> 			availableGhostTrailHelpers;
	private List<GhostTrailHelper>			usedGhostTrailHelpers;

	// Singleton
	private	static SpawnHelperController	instance = null;
	public static SpawnHelperController Instance
	{
		get
		{
			// The scene is searched on every access, not only when the cached instance is null, so
			// each call pays for a lookup.
			instance = FindObjectOfType(typeof(SpawnHelperController)) as SpawnHelperController;
			if (instance == null)
			{
				// search for prefab object
				GameObject go = (GameObject)Instantiate(Resources.Load("SpawnHelperController"));
				// Falls back to instantiating the prefab from Resources when no instance exists in
				// the scene.
				instance = go.GetComponent<SpawnHelperController>();
			}

			return instance;
		}
	}

	// MEMBERS
	private	bool			_initialized;

	// PUBLIC FUNCTIONS

	void Start()
	{
		// The used lists only exist after Start, so a Get or Reset call made before Start would
		// reach a null list.
		if (!_initialized)
		{

			// create used lists
			usedBonusHelpers		= new List<BonusPickupSpawnHelper>();
			usedLetterHelpers		= new List<LetterTileSpawnHelper>();
			usedGhostTrailHelpers	= new List<GhostTrailHelper>();

			_initialized = true;
		}
	}

	/// <summary>
	/// Takes the front of the available list, or returns null when the pool is empty; callers must
	/// handle null.
	/// </summary>
	public BonusPickupSpawnHelper GetBonusSpawnHelper()
	{
		if (availableBonusHelpers.Count > 0)
		{
			BonusPickupSpawnHelper bonusHelper = availableBonusHelpers[0];
			availableBonusHelpers.Remove(bonusHelper);
			usedBonusHelpers.Add(bonusHelper);

			return bonusHelper;
		}

		return null;
	}

	/// <summary>
	/// Resetting a helper twice adds it to the available list twice, because Add does not check for
	/// duplicates.
	/// </summary>
	public void ResetBonusSpawnHelper(BonusPickupSpawnHelper bonusHelper)
	{
		bonusHelper.Reset();

		// update the lists
		usedBonusHelpers.Remove(bonusHelper);
		availableBonusHelpers.Add(bonusHelper);
	}

	/// <summary>
	/// Resets every used helper and moves it back into the available list.
	/// </summary>
	public void ResetAllBonusSpawnHelpers()
	{
		BonusPickupSpawnHelper bonusHelper = null;
		while (usedBonusHelpers.Count > 0)
		{
			bonusHelper = usedBonusHelpers[0];
			bonusHelper.Reset();

			// update the lists
			usedBonusHelpers.Remove(bonusHelper);
			availableBonusHelpers.Add(bonusHelper);
		}
	}

	public LetterTileSpawnHelper GetLetterTileHelper()
	{
		if (availableLetterHelpers.Count > 0)
		{
			LetterTileSpawnHelper letterHelper = availableLetterHelpers[0];
			availableLetterHelpers.Remove(letterHelper);
			usedLetterHelpers.Add(letterHelper);

			return letterHelper;

		}
		
		return null;
	}

	public void ResetLetterTileHelper(LetterTileSpawnHelper letterHelper)
	{
		letterHelper.Reset();

		// update the lists
		availableLetterHelpers.Add(letterHelper);
		usedLetterHelpers.Remove(letterHelper);
	}

	/// <summary>
	/// Like the bonus version, this returns every used helper to the available list.
	/// </summary>
	public void ResetAllLetterTileHelpers()
	{
		LetterTileSpawnHelper letterHelper = null;
		while (usedLetterHelpers.Count > 0)
		{
			letterHelper = usedLetterHelpers[0];

			letterHelper.Reset();
			
			// update the lists
			usedLetterHelpers.Remove(letterHelper);
			availableLetterHelpers.Add(letterHelper);
		}
	}

	/// <summary>
	/// Gets a letter tile helper and sets it up for spawning, shattering or falling of the game board.
	/// </summary>
	public void SpawnLetterTileHelper(GameBoardSetupPiece setupObj, bool spawningGameBoard, bool shatter, bool fall)
	{
		// Returns null when the pool is empty, and the calls below do not check for it.
		LetterTileSpawnHelper letterHelper = Instance.GetLetterTileHelper();

		// Flags are checked in order, so spawning wins over shatter and shatter wins over fall; if
		// none is set, the helper stays in the used list with no handler to return it.
		if (spawningGameBoard)
		{
			letterHelper.InitStateSpawningGameBoard(setupObj);

			// Handlers are added each time a helper is handed out and are never removed here, so a
			// reused helper may collect several subscriptions.
			letterHelper.onArrivedAtGameboard += OnResetLetterTileSpawnHelperEvent;
		}
		else if (shatter)
		{
			{
				letterHelper.InitStateShatteringGameBoard(setupObj);

				letterHelper.onArrivedAtOffscreen += OnResetLetterTileSpawnHelperEvent;

			}
		}
		else if (fall)
		{
			{
				letterHelper.InitStateFallingGameBoard(setupObj);

				letterHelper.onArrivedBelowGameArea += OnResetLetterTileSpawnHelperEvent;
			}
		}
	}

	public void OnResetLetterTileSpawnHelperEvent(LetterTileSpawnHelper letterHelperObj)
	{
		LetterTileSpawnHelper letterHelper = letterHelperObj.gameObject.GetComponent<LetterTileSpawnHelper>();
		Instance.ResetLetterTileHelper(letterHelper);
	}

	public GhostTrailHelper GetGhostTrailHelper()
	{
		if (availableGhostTrailHelpers.Count > 0)
		{
			GhostTrailHelper ghostHelper = availableGhostTrailHelpers[0];
			availableGhostTrailHelpers.RemoveAt(0);
			usedGhostTrailHelpers.Add(ghostHelper);

			return ghostHelper;

		}

		return null;
	}

	public void ResetGhostTrailHelper(GhostTrailHelper ghostHelper)
	{
		ghostHelper.Reset();

		// update the lists
		availableGhostTrailHelpers.Add(ghostHelper);
		usedGhostTrailHelpers.Remove(ghostHelper);
	}

	/// <summary>
	/// Returns every used helper to the available list, as the other reset-all methods do.
	/// </summary>
	public void ResetAlGhostTrailHelpers()
	{
		GhostTrailHelper ghostHelper = null;
		while (usedGhostTrailHelpers.Count > 0)
		{
			ghostHelper = usedGhostTrailHelpers[0];

			ghostHelper.Reset();
			
			// update the lists
			usedGhostTrailHelpers.Remove(ghostHelper);
			availableGhostTrailHelpers.Add(ghostHelper);
		}
	}

	public void SpawnGhostTrailHelper(tk2dSprite sourceSprite, float initAlpha, float lifetime = 1.0f, float delay = 0.0f)
	{
		// A debug switch turns ghost trails off entirely, and in that case no helper leaves the
		// pool.
		if(SaveData_Local_Controller.Instance.switch_debug_hide_ghost)
			return;
		
		GhostTrailHelper ghostHelper = Instance.GetGhostTrailHelper();
		// A null from an empty pool is not checked here.
		ghostHelper.Initialize(sourceSprite, initAlpha, lifetime, delay);
	}

	public void OnResetGhostTrailHelperEvent(GhostTrailHelper ghostHelper)
	{
		ResetGhostTrailHelper(ghostHelper);
	}

}
