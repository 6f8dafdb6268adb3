using UnityEngine;
using System.Collections;

/// <summary>
/// Event to handle and display the Level Up screen that comes
/// up after the player completes a board well enough.
/// </summary>
public class HudEvent_LevelUp : HudEvent {

    public EffectHelper levelShowEffect;
    public EffectHelper upShowEffect;
    public EffectHelper levelDisplayShowEffect;
    public EffectHelper levelHideEffect;
    public EffectHelper upHideEffect;
    public EffectHelper levelDisplayHideEffect;
    public tk2dTextMesh levelLabel;
    
    protected override void Update() {
        base.Update();
    }
    
    /// <summary>
    /// Resets the event.
    /// </summary>
    public override void ResetEvent() {
        base.ResetEvent();
    }
    
    /// <summary>
    /// Setups the event.
    /// </summary>
    /// <param name="setupString">Setup string.</param>
    public void SetupEvent(string setupString) {   
        // Call this before StartEvent so the label already shows the new level when the show
        // effects run.
        levelLabel.text = setupString;
        levelLabel.Commit();
    }
    
    public override void StartEvent() {
        base.StartEvent();
        levelShowEffect.StartEffect();
        upShowEffect.StartEffect();     
        levelDisplayShowEffect.StartEffect();
    }

    /// <summary>
    /// Called when the effects are done showing, we just wait one second
    /// and then hide the level up component.
    /// </summary>
    public void ShowEventComplete() {
        // Start hide timer!
        StartCoroutine(coLevelUpTimer());
    }

    private IEnumerator coLevelUpTimer() {
        // The banner stays up for one second after the show effects finish, then hides.
        yield return new WaitForSeconds(1f);        
        HideLevelUpComponent();
    }

    public void HideLevelUpComponent() {
        EndEvent();
        levelHideEffect.StartEffect();     
        upHideEffect.StartEffect();
        levelDisplayHideEffect.StartEffect();
    }

    /// <summary>
    /// Resets the event when the hide effect is complete.
    /// </summary>
    public void HideEventComplete() {
        // The hide effects are ended explicitly before reset so they do not leave the banner parts
        // in a half-hidden state.
        levelHideEffect.EndEffect();
        upHideEffect.EndEffect();
        levelDisplayHideEffect.EndEffect();
        ResetEvent();
    }
}
