/*
 * Holds one difficulty setting: a BonusDistributionData and an animation speed for each level,
 * plus an optional queue of bonus pickups that override random picks. Level numbers start at 1 and
 * index both lists at currentLevel-1, so level 1 reads entry 0, and MaxLevel equals the number of
 * bonus distributions once Start has run. While the override queue holds any entry, bonus requests
 * return queued pickups by spawn count instead of sampling the level's distribution.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelDifficultyData : MonoBehaviour
{
	#region data
	[SerializeField]
	private List<BonusDistributionData>				bonusDistribution; 	// the bonus distribution for each level
	[SerializeField]
	private List<float>								gameAnimationSpeed;	// the game animation speed for each level
	
	// queued up priority powerups
	private List<GlobalReferences.BonusPickupType> 	priorityBonusQueue;
	private List<int> 								priorityBonusPickupSpawnIndexOverrides;
	
	
	/// <summary>
	/// Stays 0 until Start sets it from bonusDistribution.Count.
	/// </summary>
	private int maxLevel;
	
	[SerializeField]
	private string										difficultyKey; // key name for this difficulty
	
	public int MaxLevel
	{
		get { return maxLevel; }
	}
	
	public string DifficultyKey 
	{
		get { return difficultyKey; }
	}
	
	#endregion
	
	#region initialization
	
	// Use this for initialization
	void Start ()
	{
		if( priorityBonusQueue == null )
		{
			priorityBonusQueue = new List<GlobalReferences.BonusPickupType>();
		}
		
		maxLevel = bonusDistribution.Count;
	}
	
	#endregion
	
	#region board and bonus distribution
	
	public GlobalReferences.GameBoardCategory GetNewBoardCategory( int currentLevel )
	{
		return bonusDistribution[currentLevel-1].GetNewBoardCategory();
	}
	
	public int GetMaximumBonusPickupSpawns( int currentLevel )
	{
		return bonusDistribution[currentLevel-1].maxBonusPickupsAwarded;
	}
	
	public int GetRandomGameBoardType( int currentLevel, int previousBoard, bool firstInLevel )
	{
		return bonusDistribution[currentLevel-1].GetRandomGameBoardType( previousBoard, firstInLevel );
	}
	
	/// <summary>
	/// gameAnimationSpeed needs an entry for every level the bonus distributions cover, since
	/// MaxLevel is taken only from bonusDistribution.
	/// </summary>
	public float GetGameSimAnimSpeed( int currentLevel )
	{
		return gameAnimationSpeed[currentLevel-1];
	}
	
	#endregion
	
	#region words
	
	/// <summary>
	/// Starting words come from GrabStartingWordEntry and ignore boardSize; later words are drawn
	/// for the given board size.
	/// </summary>
	public string GetNewWord( int boardSize, bool firstWords )
	{
		
		WordEntry rndEntry = new WordEntry(string.Empty, 0, 0);
		
		// get the specific word
		if( firstWords )
		{
			rndEntry = WordDictionary.Instance.GrabStartingWordEntry();
		}
		else
		{
			rndEntry = WordDictionary.Instance.GrabNewWordEntry( boardSize );
		}
	
		return rndEntry._word;
	}
	
	#endregion
	
	#region bonus pickup distribution	
	
	public int GetRandomBonusPickupCategory( int currentLevel )
	{
		return bonusDistribution[currentLevel-1].GetRandomBonusPickupCatgegory();
	}
	
	/// <summary>
	/// Example: with two queued overrides and numCurrentBonuses 2, this returns
	/// BonusPickupType_None rather than a random pickup, because any queued entry blocks sampling.
	/// </summary>
	public GlobalReferences.BonusPickupType GetRandomBonusPickup( int numCurrentBonuses, int currentLevel )
	{
		if( priorityBonusQueue.Count > 0 )
		{
			return GetBonusPickupOverride( numCurrentBonuses );
		}
		
		return bonusDistribution[currentLevel-1].GetRandomBonusPickup( GetRandomBonusPickupCategory(currentLevel) );
	}
	
	public GlobalReferences.BonusPickupType GetRandomBonusPickupWithCategory( int numCurrentBonuses, int currentLevel, int pickupCategory )
	{
		if( priorityBonusQueue.Count > 0 )
		{
			return GetBonusPickupOverride( numCurrentBonuses );
		}
		
		return bonusDistribution[currentLevel-1].GetRandomBonusPickup( pickupCategory );
	}
	
	public int GetScoreNeededToLevel( int currentLevel )
	{
		return bonusDistribution[currentLevel-1].scoreNeededToLevel;
	}
	
	public int GetNumBoardsToLevel( int currentLevel )
	{
		return bonusDistribution[currentLevel-1].boardsToLevel;
	}

	public float GetTetrisBoardInterval( int currentLevel )
	{
		return bonusDistribution[currentLevel-1].tetrisBoardTimeInterval;
	}	
	#endregion
	
	#region bonus pickup override
	
	/// <summary>
	/// Both lists are kept by reference, so the caller's lists become the queue, and
	/// ClearBonusPickupOverrides empties them too.
	/// </summary>
	public void SetBonusPickupOverrides( List<GlobalReferences.BonusPickupType> bonusPickupOverrides, List<int> bonusPickupSpawnIndexOverrides )
	{
		priorityBonusQueue = bonusPickupOverrides;
		priorityBonusPickupSpawnIndexOverrides = bonusPickupSpawnIndexOverrides;
	}
	
	public void ClearBonusPickupOverrides()
	{
		priorityBonusQueue.Clear();
		priorityBonusPickupSpawnIndexOverrides.Clear();
	}
	
	/// <summary>
	/// numBonusesSpawned is the zero-based spawn count: with three queued pickups, counts 0 to 2
	/// return them in order, and 3 or more return BonusPickupType_None.
	/// </summary>
	public GlobalReferences.BonusPickupType GetBonusPickupOverride( int numBonusesSpawned )
	{
		if( numBonusesSpawned <= priorityBonusQueue.Count-1 )
		{
			return priorityBonusQueue[numBonusesSpawned];
		}
		
		// if we've spawned more bonuses then the amount we've queued up, return a default bonus pickup type
		return GlobalReferences.BonusPickupType.BonusPickupType_None;
	}

	/// <summary>
	/// Read in step with GetBonusPickupOverride using the same count; -1 means no spawn index is
	/// queued for that count.
	/// </summary>
	public int GetBonusPickupSpawnIndexOverride( int numBonusesSpawned )
	{
		if( numBonusesSpawned <= priorityBonusPickupSpawnIndexOverrides.Count-1 )
		{
			return priorityBonusPickupSpawnIndexOverrides[numBonusesSpawned];
		}
		
		// if we've spawned more bonuses then the amount we've queued up, return -1
		return -1;
	}
	
	public bool HasPriorityBonusQueued()
	{
		return priorityBonusQueue.Count > 0;
	}
	
	#endregion
	
}
