using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One per-level table of bonus and board chances; LevelDifficultyData keeps a list of these,
/// indexed by level minus one.
/// </summary>
public class BonusDistributionData : MonoBehaviour
{
	#region data
	
	// ##################### -> BONUS
	// intial distributions
	public List<GlobalReferences.BonusPickupType> bonusPickupDistribution; 		// ALPHABET: BONUS
	public List<GlobalReferences.BonusPickupType> letterBonusDistribution; 		// LETTER: LETTER BONUS	
	public List<GlobalReferences.BonusPickupType> wordBonusDistribution; 		// WORD: WORD BONUS	

	// bonus pickup values
	public int scoreNeededToLevel; 							// how many points needed to level up
	public int boardsToLevel;								// how many boards needed to level up	
	public float tetrisBoardTimeInterval;					// time inbetween tetris boards

	// spawn percents
	public float pointBonusChance;							// chance to give bonus pickup
	public float letterBonusChance;							// chance to give letter bonus pickup
	public float wordBonusChance;							// chance to give word bonus pickup
	
	// array for storing the bonus chances
	private float[] _bonusChances;
	
	// ###################### -> BOARDS
	// board type, how many (these indexes are equal)
	public List<GlobalReferences.GameBoardType> boardDistribution;
	/// <summary>
	/// Must have the same length and order as boardDistribution, since the sampled index is used to
	/// read that list.
	/// </summary>
	public List<float> boardPercentSpawn;
	
	// boards to use when leveled up with special effects
	public List<GlobalReferences.GameBoardType> levelInitBoardDistribution;
	/// <summary>
	/// Same pairing rule as boardPercentSpawn, but against levelInitBoardDistribution.
	/// </summary>
	public List<float> levelInitBoardPercentSpawn;
	
	// ###################### -> PROPERTY
	// value max of bonus pickups awarded
	public int maxBonusPickupsAwarded;
	
	// board propert, category chances
	// [0] : chance for non special board
	// [1] : chance for special board
	public List<float> gameBoardPropertyPercentSpawn;
	
	#endregion
	
	#region init
	
	// Use this for initialization
	void Start ()
	{
		// setup the boad chances array
		_bonusChances = new float[3] { pointBonusChance, letterBonusChance, wordBonusChance };
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	#endregion
	
	#region get board and bonus type interval
	
	/// <summary>
	/// The sampled index is cast straight to the enum, so entry 0 maps to the first category and
	/// entry 1 to the second.
	/// </summary>
	public GlobalReferences.GameBoardCategory GetNewBoardCategory()
	{
		return (GlobalReferences.GameBoardCategory)RandFuncs.Sample( gameBoardPropertyPercentSpawn.ToArray() );
	}
	
	/// <summary>
	/// Uses the array built in Start, so calling this before Start has run passes a null array to
	/// the sampler.
	/// </summary>
	public int GetRandomBonusPickupCatgegory()
	{
		return RandFuncs.Sample( _bonusChances );
	}
	
	/// <summary>
	/// Category 0, 1 and 2 pick uniformly from the point, letter and word lists; any other value
	/// returns PlusOne.
	/// </summary>
	public GlobalReferences.BonusPickupType GetRandomBonusPickup( int pickupCategory )
	{	
		if ( pickupCategory == 0 )
		{
			int 					randomIndex = RandFuncs.RndRange( bonusPickupDistribution.Count );
			return bonusPickupDistribution[randomIndex];
		}
		else if ( pickupCategory == 1)
		{
			int 					randomIndex = RandFuncs.RndRange( letterBonusDistribution.Count );
			return letterBonusDistribution[randomIndex];
		}
		else if ( pickupCategory == 2)
		{
			int 					randomIndex = RandFuncs.RndRange( wordBonusDistribution.Count );
			return wordBonusDistribution[randomIndex];
		}
		
		
		return GlobalReferences.BonusPickupType.BonusPickupType_PlusOne;
	}
	
	/// <summary>
	/// prevBoard is not used. On level-up with a non-empty level-init table, that table is sampled
	/// instead of the normal one.
	/// </summary>
	public int GetRandomGameBoardType( int prevBoard, bool leveledUp )
	{
		int distributionIndex = -1;
		
		if( leveledUp && levelInitBoardPercentSpawn.Count > 0 )
		{
			distributionIndex = RandFuncs.Sample( levelInitBoardPercentSpawn.ToArray() );
			return (int)levelInitBoardDistribution[distributionIndex];
		}
		
		distributionIndex = RandFuncs.Sample( boardPercentSpawn.ToArray() );
		return (int)boardDistribution[distributionIndex];
	}
	#endregion
}
