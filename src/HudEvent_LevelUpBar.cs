/*
 * Animates a level progress bar by tweening its sliced sprite's x scale between 0 and 112 at a
 * fixed thickness of 200. UpdateLevelUpBar starts the tween, the update callback writes each value
 * into the scale, and completion empties the bar if a level-up is flagged before raising onEnd.
 * The bar resets whenever game session data is initialized.
 */
using UnityEngine;

public class HudEvent_LevelUpBar : HudEvent
{
    private const float MAX_LEVELUP_BAR_LENGTH = 112f;
    private const float MAX_LEVELUP_BAR_THICKNESS = 200f;

    public tk2dSlicedSprite _levelUpBar;
    
    protected override void Start()
    {
        base.Start();

        iTween.Init(_levelUpBar.gameObject);

        GameDataController.Instance.eventInitializeGameSessionData += cbInitializeGameSessionData;

        // Covers the case where data was initialized before this Start subscribed to the event.
        if (GameDataController.Instance.wwGameData != null)
            ResetEvent();
    }

    void cbInitializeGameSessionData()
    {
        ResetEvent();
    }

    public void UpdateLevelUpBar(float percentage)
    {
        // Tweens from the bar's current width; for example, a bar at 40 updated with 0.75 goes
        // from 40 to 84. The tween runs on this object, so base.ResetEvent stops it.
        iTween.ValueTo(gameObject, iTween.Hash("name", "coUpdateBarProgression",
                                               "from", _levelUpBar.scale.x,
                                               "to", MAX_LEVELUP_BAR_LENGTH * percentage,
                                               "time", GlobalReferences.LEVEL_BAR_MOVE_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                               "easeType", iTween.EaseType.easeInOutQuad,
                                               "onupdate", "OnUpdateLevelUpBarScale",
                                               "oncomplete", "OnUpdateLevelUpBarScaleComplete"));
    }

    public override void ResetEvent()
    {
        base.ResetEvent();

        StopCoroutine("coUpdateBarProgression");
        iTween.Stop(_levelUpBar.gameObject);

        ResetLevelUpBar();
    }
    
    private void ResetLevelUpBar()
    {
        _levelUpBar.scale = new Vector3(0.0f, MAX_LEVELUP_BAR_THICKNESS, 1.0f);
    }

    void OnUpdateLevelUpBarScale(float value)
    {
        Vector3 scale = _levelUpBar.scale;
        scale.x = value;

        _levelUpBar.scale = scale;
    }

    private void OnUpdateLevelUpBarScaleComplete()
    {
        bool leveledUp = GameDataController.Instance.wwGameData.leveled_up_dirty;
        if (leveledUp)
        {
            ResetLevelUpBar();
        }
        
        EndEvent();
    }
}
