using UnityEngine;
using System.Collections;

/// <summary>
/// Event to handle and display the starting ready countdown.
/// </summary>
public class HudEvent_GetReady : HudEvent {
    public EffectHelper getShowEffect;
    public EffectHelper timerShowEffect;
    public EffectHelper readyShowEffect;
    public EffectHelper getHideEffect;
    public EffectHelper readyHideEffect;
    public EffectHelper timerHideEffect;
    public tk2dTextMesh timerLabel;
    
    protected override void Start() {
        base.Start();
        // Only the get hide effect triggers the reset, so the other two hide effects are assumed
        // to finish no later than it.
        getHideEffect.eventEffectEnded += HideEventComplete;
    }
    
    /// <summary>
    /// Resets the event.
    /// </summary>
    public override void ResetEvent() {
        base.ResetEvent();
    }
    
    public override void StartEvent() {
        base.StartEvent();
        
        // The countdown starts at "3" here; the coroutine only begins stepping it down once
        // ShowEventComplete is called.
        timerLabel.text = "3";
        timerLabel.Commit();
        
        getShowEffect.StartEffect();
        timerShowEffect.StartEffect();     
        readyShowEffect.StartEffect();
    }

    /// <summary>
    /// Called when the event handler that handles showing effects is complete.
    /// This begins the countdown/timer.
    /// </summary>
    public void ShowEventComplete() {
        StartCoroutine(coStartGetReady());
    }

    /// <summary>
    /// Coroutine to handle running the count down/ready timer.
    /// </summary>
    /// <returns>The start get ready.</returns>
    private IEnumerator coStartGetReady() {
        // Each step waits one second, so the label reads 3, 2, 1, 0 over about three seconds
        // before hiding.
        yield return new WaitForSeconds(1f);
        timerLabel.text = "2";
        timerLabel.Commit();
        yield return new WaitForSeconds(1f);
        timerLabel.text = "1";
        timerLabel.Commit();
        yield return new WaitForSeconds(1f);
        timerLabel.text = "0";
        timerLabel.Commit();

        // All done
        HideGetReadyComponent();
    }

    /// <summary>
    /// Hides the Get Ready HUD component.
    /// </summary>
    public void HideGetReadyComponent() {
        // EndEvent runs before the hide effects start; ResetEvent waits until the get hide effect
        // reports its end.
        EndEvent();
        getHideEffect.StartEffect();
        timerHideEffect.StartEffect();     
        readyHideEffect.StartEffect();
    }

    /// <summary>
    /// Resets the event when the hide effect is complete.
    /// </summary>
    private void HideEventComplete() {
        ResetEvent();
    }
}
