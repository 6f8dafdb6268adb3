using UnityEngine;

public class TimeDisplay : MonoBehaviour
{
    public tk2dTextMesh timeValue;
    public tk2dSprite timeSprite;

    void Awake()
    {
        GameDataController.Instance.eventInitializeGameSessionData += cbInitializeGameSessionData;
        GameDataController.Instance.eventInitializeCoreGameplayControllers += cbInitializeCoreGameplayControllers;
    }

    public void cbInitializeCoreGameplayControllers()
    {
        // Time and powerup events are hooked only once the core controllers initialize, so no time
        // change arrives before then.
        GameDataController.Instance.eventGameTimeChange += cbGameTimeChangeEvent;

        GameDataController.Instance.eventPowerupActivated += cbPowerupActivatedEvent;
		GameDataController.Instance.eventPowerupEnd += cbPowerupEndedEvent;
    }

    public void cbInitializeGameSessionData()
    {
        // The normal timer sprite is restored here in case the frozen sprite is still showing.
        timeSprite.spriteId = timeSprite.GetSpriteIdByName("Timer");

        cbGameTimeChangeEvent(GameDataController.Instance.wwGameData.current_round_time);
    }

    /// <summary>
    /// Event triggered when a powerup is activated
    /// </summary>
    /// <param name="powerupType">Powerup that was activated that triggered the event</param>
    void cbPowerupActivatedEvent(GlobalReferences.PowerupType powerupType)
    {
        // Only freeze time changes the sprite; other powerups are ignored.
        if (powerupType == GlobalReferences.PowerupType.PowerupType_FreezeTime)
        {
            timeSprite.spriteId = timeSprite.GetSpriteIdByName("Timer_Frozen");
        }
    }

	/// <summary>
	/// Event triggered when a powerup is ended
	/// </summary>
	/// <param name="powerupType">Powerup that was activated that triggered the event</param>
	void cbPowerupEndedEvent(GlobalReferences.PowerupType powerupType)
	{
        if (powerupType == GlobalReferences.PowerupType.PowerupType_FreezeTime)
        {
			timeSprite.spriteId = timeSprite.GetSpriteIdByName("Timer");
        }
	}

    /// <summary>
    /// Event triggered when the time for the level is being changed
    /// </summary>
    /// <param name="time">Current time remaining</param>
    void cbGameTimeChangeEvent( float time )
    {
        // Fractions are truncated, not rounded. 125.7 gives mins 2 and seconds 5, shown as "2:05";
        // 59.9 shows as "0:59".
        int mins = (int)(time/60);
        int seconds = (int)(time - (mins*60));

        if (seconds > 9)
        {
            timeValue.text = mins.ToString() + ":" + seconds.ToString();
        }
        else
        {
            timeValue.text = mins.ToString() + ":0" + seconds.ToString();
        }

        timeValue.Commit();
    }
}
