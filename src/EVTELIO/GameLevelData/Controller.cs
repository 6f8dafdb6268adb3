/*
 * Routes level-difficulty queries from game code to whichever LevelDifficultyData is current,
 * through one lazily created shared instance. Initialize must run first: it binds the
 * LevelDifficultyControllerData kept by SaveData_Local_Controller and makes the first entry of its
 * levelList current, and every other method reads through that data. SetLevelDifficultyData can
 * later swap the current entry, after which all board, word, bonus and level lookups answer from
 * the new one. Level numbers are passed straight through, so the current entry's own indexing
 * rules apply.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVTELIO.GameLevelData
{
	public class Controller
	{
		#region controller data
		private bool											initialized = false;
		public LevelDifficultyControllerData					controllerData;
		protected static Controller 							ins;
		
		#endregion
		
		#region init
		public static Controller Instance
		{
			get
			{
				if ( ins == null )
				{
					ins = new Controller();
				}
				
				return ins;
			}
		}
		
		public void Initialize()
		{
			// to prevent it from trying to re-init itself if
			// it is already connected to the load manager
			if ( initialized == false )
			{
				controllerData = SaveData_Local_Controller.Instance.ceLevelDifficultyData;
				controllerData.currentDifficultyLevel = controllerData.levelList[0];
				initialized = true;
			}
		}
		
		public virtual string GetJsonString ()
		{
			if ( controllerData == null )
			{
				return string.Empty;
			}
			
			return string.Empty;
		}
		
		#endregion
		
		#region rounds
		
		/// <summary>
		/// roundIndex indexes levelList directly, starting at zero, unlike the per-level getters
		/// below, which pass a 1-based level on to the current entry.
		/// </summary>
		public LevelDifficultyData GetRoundLevelDifficultyData( int roundIndex )
		{
			return controllerData.levelList[roundIndex];
		}
		
		public int GetMaximumBonusPickupSpawns( int currentLevel )
		{
			return controllerData.currentDifficultyLevel.GetMaximumBonusPickupSpawns( currentLevel );
		}
		
		/// <summary>
		/// A null argument leaves the current difficulty unchanged and returns false; otherwise the
		/// entry is logged by its key, made current, and true is returned.
		/// </summary>
		public bool SetLevelDifficultyData( LevelDifficultyData difficultyData )
		{
			if ( difficultyData != null )
			{
				Util.Instance.DebugLog( ">>DIFFICULTY CONTROLLER<< SetLevelDifficultyData: " + difficultyData.DifficultyKey, 3);
				controllerData.currentDifficultyLevel = difficultyData;
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Writes the speed for currentLevel into a global static, so the change reaches every
		/// reader of that value, not only this controller.
		/// </summary>
		public void SetGameSimAnimSpeed( int currentLevel )
		{
			GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED = controllerData.currentDifficultyLevel.GetGameSimAnimSpeed( currentLevel );
		}
		
		private void OnUpdateGameSimAnimSpeed( float value )
		{
			GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED = value;
		}
		
		public int GetNewGameBoardType( int currentLevel, int previousBoard, bool firstInLevel )
		{
			return controllerData.currentDifficultyLevel.GetRandomGameBoardType( currentLevel, previousBoard, firstInLevel );
		}
		
		public GlobalReferences.GameBoardCategory GetNewBoardCategory( int currentLevel )
		{
			return controllerData.currentDifficultyLevel.GetNewBoardCategory( currentLevel );
		}
		
		public string GetNewWord( int boardSize, bool firstWords )
		{
			return controllerData.currentDifficultyLevel.GetNewWord( boardSize, firstWords );
		}

		#endregion

		#region bonus pickup distribution
		
		public int GetRandomBonusPickupCategory( int currentLevel )
		{
			return controllerData.currentDifficultyLevel.GetRandomBonusPickupCategory( currentLevel );
		}
		
		public GlobalReferences.BonusPickupType GetRandomBonusPickup( int numCurrentBonuses, int currentLevel )
		{
			return controllerData.currentDifficultyLevel.GetRandomBonusPickup( numCurrentBonuses, currentLevel );
		}
		
		public GlobalReferences.BonusPickupType GetRandomBonusPickupWithCategory( int numCurrentBonuses, int currentLevel, int pickupCategory )
		{
			return controllerData.currentDifficultyLevel.GetRandomBonusPickupWithCategory( numCurrentBonuses, currentLevel, pickupCategory );
		}

		public int GetScoreNeededToLevel( int currentLevel )
		{
			return controllerData.currentDifficultyLevel.GetScoreNeededToLevel( currentLevel );
		}
		
		public int GetNumBoardsToLevel( int currentLevel )
		{
			return controllerData.currentDifficultyLevel.GetNumBoardsToLevel( currentLevel );
		}
		
		public int  GetMaximumLevel()
		{
			return controllerData.currentDifficultyLevel.MaxLevel;
		}

		public float GetTetrisBoardInterval( int currentLevel )
		{
			return controllerData.currentDifficultyLevel.GetTetrisBoardInterval( currentLevel );
		}
		
		#endregion
		
		#region bonus pickup overrides
		
		/// <summary>
		/// The current difficulty entry keeps the given lists; while its queue holds anything,
		/// GetRandomBonusPickup and GetRandomBonusPickupWithCategory return queued overrides
		/// instead of random picks.
		/// </summary>
		public void SetBonusPickupOverrides( List<GlobalReferences.BonusPickupType> bonusPickupOverrides, List<int> bonusPickupSpawnIndexOverrides )
		{
			controllerData.currentDifficultyLevel.SetBonusPickupOverrides( bonusPickupOverrides, bonusPickupSpawnIndexOverrides );
		}
		
		public void ClearBonusPickupOverrides()
		{
			controllerData.currentDifficultyLevel.ClearBonusPickupOverrides();
		}
		
		public GlobalReferences.BonusPickupType GetBonusPickupOverride( int numBonusesSpawned )
		{
			return controllerData.currentDifficultyLevel.GetBonusPickupOverride( numBonusesSpawned );
		}
		
		public int GetBonusPickupSpawnIndexOverride( int numBonusesSpawned )
		{
			return controllerData.currentDifficultyLevel.GetBonusPickupSpawnIndexOverride( numBonusesSpawned );
		}
		
		public bool HasPriorityBonusQueued()
		{
			return controllerData.currentDifficultyLevel.HasPriorityBonusQueued();
		}
		#endregion
		
	}
}
