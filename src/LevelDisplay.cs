using UnityEngine;

/// <summary>
/// Shows the current level. After a level-up, the number changes only when the level bar animation
/// ends.
/// </summary>
public class LevelDisplay : MonoBehaviour 
{
    public tk2dTextMesh levelValue;
    
    /**********************
     * monoES
    ***********************/
    void Start()
    {
        GameHudController.Instance.level_up_bar.onEnd += cbLevelUpBarPresentationEnded;
        
        GameDataController.Instance.eventInitializeGameSessionData += cbInitializeGameSessionData;

        // Without session data there is nothing to show yet; cbInitializeGameSessionData fills it
        // in later.
        if (GameDataController.Instance.wwGameData != null)
            Reset();
    }
    
    
    /**********************
     * GameEventES
    ***********************/
    /**
     * GameDataController eventInitializeGameSessionData Event Callback
     */
    private void cbInitializeGameSessionData()
    {
        Reset();
    }

    private void Reset()
    {
        levelValue.text = GameDataController.Instance.wwGameData.current_game_level.ToString();
        levelValue.Commit();
    }

    private void cbLevelUpBarPresentationEnded(HudEvent hudEvent)
    {
        // Update Global display level data
        // This is only for the UI... the actual game level is determined by GameDataController.Instance.wwGameData.current_game_level
        if (GameDataController.Instance.wwGameData.leveled_up_dirty)
            OnGameLevelUpEvent(GameDataController.Instance.wwGameData.current_game_level);
    }

    /// <summary>
    /// Event triggered when the user levels up
    /// </summary>
    /// <param name="currentLevel">Level to display</param>
    public void OnGameLevelUpEvent(int currentLevel)
    {
        levelValue.text = currentLevel.ToString();
        levelValue.Commit();
    }
}
