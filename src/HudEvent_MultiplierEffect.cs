/*
 * Plays a full-screen multiplier flourish. While the event runs, a backdrop shows behind two
 * counter-spinning radial gradients, and a star and flash burst plays whenever the normal or
 * perfect scoring presentation starts or ends a score display. StartEvent launches coStartEvent,
 * which fades the backdrop and gradients in and sets the gradients pulsing. The scoring callbacks,
 * subscribed in Start, halt that pulse and run the star and flash tweens. EndEvent plays the exit
 * tweens and returns control through base.EndEvent, then coWaitToComplete calls ResetEvent once
 * the exit has had time to finish.
 */
using UnityEngine;
using System.Collections;

public class HudEvent_MultiplierEffect : HudEvent {
    public tk2dSprite backgroundDrop;
    public tk2dSprite flashOverlay;
    /// <summary>
    /// The gradients and star keep the originalScale captured in their own Awake, and every scale
    /// tween here multiplies it.
    /// </summary>
    public ScalableHudEventSprite radial_gradient1;
    public ScalableHudEventSprite radial_gradient2;
    public ScalableHudEventSprite star_sprite;
    
    protected override void Awake() {
        base.Awake();
        
        // Everything starts hidden; coStartEvent and cbMultiplierScoreDisplayStart turn the pieces
        // on as they are needed.
        backgroundDrop.renderer.enabled = false;
        radial_gradient1.renderer.enabled = false;
        radial_gradient2.renderer.enabled = false;
        flashOverlay.renderer.enabled = false;
        star_sprite.renderer.enabled = false;
    }

    protected override void Start() {
        base.Start();
        
        // Both presentations feed the same handlers, and each handler checks running, so scores
        // shown while this event is idle leave it untouched.
        GameHudController.Instance.normalScoringPresentation.eventScoreDisplayStart += cbMultiplierScoreDisplayStart;
        GameHudController.Instance.perfectScoringPresentation.eventScoreDisplayStart += cbMultiplierScoreDisplayStart;
        
        GameHudController.Instance.normalScoringPresentation.eventScoreDisplayEnd += cbMultiplierScoreDisplayEnd;
        GameHudController.Instance.perfectScoringPresentation.eventScoreDisplayEnd += cbMultiplierScoreDisplayEnd;
    }
                
    override public void ResetEvent() {            
        base.ResetEvent();
        
        Color invisible = Color.white;
        invisible.a = 0.0f;
    
        // StopCoroutine with a string only stops coroutines started by name, which is why
        // StartEvent and EndEvent start theirs that way.
        StopCoroutine("coStartEvent");
        StopCoroutine("coStartScoringEvent");
        StopCoroutine("coWaitToComplete");
        
        // Each tween is stopped before its alpha is zeroed so no tween still updating writes the
        // alpha back.
        iTween.Stop(flashOverlay.gameObject);
        flashOverlay.color = invisible;
        
        iTween.Stop(star_sprite.gameObject);
        star_sprite.sprite.color = invisible;
        
        iTween.Stop(radial_gradient1.gameObject);
        radial_gradient1.sprite.color = invisible;
        
        iTween.Stop(radial_gradient2.gameObject);
        radial_gradient2.sprite.color = invisible;
        
        iTween.Stop(backgroundDrop.gameObject);
        backgroundDrop.color = invisible;
        
        star_sprite.renderer.enabled = false;
        radial_gradient1.renderer.enabled = false;
        radial_gradient2.renderer.enabled = false;
        backgroundDrop.renderer.enabled = false;
    }

    protected override void Update() {
        base.Update();
        
        // The spin is frame-rate independent, in degrees per second, with gradient2 turning twice
        // as fast as gradient1; it stops whenever running is false.
        if (running) {
            radial_gradient1.gameObject.transform.Rotate(new Vector3(0, 0, GlobalReferences.EFFECT_MULTIPLIER_SPIN_RATE * Time.deltaTime));
            radial_gradient2.gameObject.transform.Rotate(new Vector3(0, 0, GlobalReferences.EFFECT_MULTIPLIER_SPIN_RATE * 2.0f * Time.deltaTime));
        }
    }

    public override void StartEvent() {
        // A completion wait left from a previous run would reset this run midway.
        StopCoroutine("coWaitToComplete");
        base.StartEvent();
        StartCoroutine("coStartEvent");
    }

    IEnumerator coStartEvent() {
        
        // running is read once, before the flash-time wait, and not checked again after it.
        if (running) {
            yield return new WaitForSeconds(GlobalReferences.EFFECT_MULTIPLIER_FLASH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
            
            backgroundDrop.renderer.enabled = true;
            radial_gradient1.sprite.renderer.enabled = true;
            radial_gradient2.sprite.renderer.enabled = true;
            
            // The gradients restart at half size. With an originalScale of 1, gradient1 then
            // pulses between 0.5 and 1.5, and gradient2 pulses between 0.5 and 1 at half that
            // speed, looping until an iTween.Stop.
            radial_gradient1.sprite.transform.localScale = radial_gradient1.originalScale * 0.5f;
            radial_gradient2.sprite.transform.localScale = radial_gradient2.originalScale * 0.5f;
        
            // The backdrop fades in over one second, while the gradients jump to 0.75 alpha almost
            // at once.
            iTween.ValueTo(backgroundDrop.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 0f, "to", 1.0f, "time", 1f, "tween", iTween.EaseType.punch, "onupdate", "OnUpdateTweenAlpha"));
            iTween.ValueTo(radial_gradient1.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 0f, "to", 0.75f, "time", 0.01f, "tween", iTween.EaseType.punch, "onupdate", "OnUpdateTweenAlpha"));
            iTween.ValueTo(radial_gradient2.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 0f, "to", 0.75f, "time", 0.01f, "tween", iTween.EaseType.punch, "onupdate", "OnUpdateTweenAlpha"));
            
            iTween.ScaleTo(radial_gradient1.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "scale", radial_gradient1.originalScale * 1.5f, "time", GlobalReferences.EFFECT_MULTIPLIER_PULSE_RADIAL_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeInSine, "loopType", "pingPong"));
            iTween.ScaleTo(radial_gradient2.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "scale", radial_gradient2.originalScale, "time", GlobalReferences.EFFECT_MULTIPLIER_PULSE_RADIAL_TIME * 2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutSine, "loopType", "pingPong"));
        }
        
        yield return 0;
    }
    
    /// <summary>
    /// Multiplier scoring presentation started.
    /// </summary>
    private void cbMultiplierScoreDisplayStart() {
        // Stopping the gradient tweens also ends their pulse and leaves them at whatever scale
        // they had reached; Update keeps them spinning.
        if (running) {
            // Removes the itween to eliminate the punch fade-in of the effect
            iTween.Stop(radial_gradient1.gameObject);
            iTween.Stop(radial_gradient2.gameObject);
            iTween.Stop(star_sprite.gameObject);
            
            Color invisible = Color.white;
            invisible.a = 0.0f;
        
            star_sprite.sprite.color = invisible;
            // The star starts invisible at a quarter of its original size, and the scale tween
            // below grows it back to full size.
            star_sprite.gameObject.transform.localScale = star_sprite.originalScale * 0.25f;
            star_sprite.sprite.renderer.enabled = true;
            
            flashOverlay.renderer.enabled = true;
            // With S as the star flash time and F as the flash time, both scaled by animation
            // speed, the overlay fades in over F starting at S/2, then fades out over 0.75F
            // starting at S/2 + 1.5F. With S = F = 1 it fades in from 0.5s to 1.5s and out from 2s
            // to 2.75s.
            iTween.ValueTo(flashOverlay.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 0f, "to", 1.0f, "time", GlobalReferences.EFFECT_MULTIPLIER_FLASH_TIME * 1 * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", GlobalReferences.EFFECT_MULTIPLIER_STARFLASH_TIME * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch, "onupdate", "OnUpdateTweenAlpha"));
            iTween.ValueTo(flashOverlay.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 1.0f, "to", 0f, "time", GlobalReferences.EFFECT_MULTIPLIER_FLASH_TIME * 0.75f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", (GlobalReferences.EFFECT_MULTIPLIER_STARFLASH_TIME * 0.5f + GlobalReferences.EFFECT_MULTIPLIER_FLASH_TIME * 1.5f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutQuad, "onupdate", "OnUpdateTweenAlpha"));

            // The star fades in over the first S/2, and only then starts growing, over S.
            iTween.ValueTo(star_sprite.gameObject, iTween.Hash("name", "iTweenMultiplierScoringPresentationEvent", "from", 0f, "to", 1.0f, "time", GlobalReferences.EFFECT_MULTIPLIER_STARFLASH_TIME * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch, "onupdate", "OnUpdateTweenAlpha"));
            iTween.ScaleTo(star_sprite.gameObject, iTween.Hash("name", "iTweenMultiplierScoringPresentationEvent", "scale", star_sprite.originalScale, "time", GlobalReferences.EFFECT_MULTIPLIER_STARFLASH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", GlobalReferences.EFFECT_MULTIPLIER_STARFLASH_TIME * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch));
        }
    }
    
    public void cbMultiplierScoreDisplayEnd() {
        if (running) {
            // Shrinks the star to nothing over the star flash time when a score display ends; its
            // alpha is left as it was.
            iTween.ScaleTo(star_sprite.gameObject, iTween.Hash("name", "iTweenMultiplierScoringPresentationEvent", "scale", Vector3.zero, "time", GlobalReferences.EFFECT_MULTIPLIER_STARFLASH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch));
        }
    }

    /// <summary>
    /// Stops the star, flash and gradient tweens but not the backdrop's.
    /// </summary>
    void OnStopScoringPresentationEvent() {
        iTween.Stop(star_sprite.gameObject);
        iTween.Stop(flashOverlay.gameObject);
        iTween.Stop(radial_gradient1.gameObject);
        iTween.Stop(radial_gradient2.gameObject);    
    }

    /// <summary>
    /// Declared without override, so it hides the base EndEvent; only calls made through a
    /// HudEvent_MultiplierEffect reference play this exit.
    /// </summary>
    public void EndEvent() {                
        if (running) {
            // A glow still waiting to appear would show again during the exit.
            StopCoroutine("coStartEvent");
            OnStopScoringPresentationEvent();
            
            // Over the punch time the gradients shrink to zero while turning half a turn in
            // opposite directions and fading from 0.75. The backdrop fades out from full, and the
            // star shrinks and fades from its current alpha.
            iTween.ScaleTo(radial_gradient1.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "scale", Vector3.zero, "time", GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch));
            iTween.ScaleTo(radial_gradient2.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "scale", Vector3.zero, "time", GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch));
            
            iTween.RotateBy(radial_gradient2.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "amount", new Vector3(0f, 0f, 180f), "time", GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutExpo));
            iTween.RotateBy(radial_gradient1.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "amount", new Vector3(0f, 0f, -180f), "time", GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutExpo));
                        
            iTween.ValueTo(radial_gradient1.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 0.75f, "to", 0f, "time", GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutExpo, "onupdate", "OnUpdateTweenAlpha"));
            iTween.ValueTo(radial_gradient2.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 0.75f, "to", 0f, "time", GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutExpo, "onupdate", "OnUpdateTweenAlpha"));
            iTween.ValueTo(backgroundDrop.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", 1.0f, "to", 0f, "time", GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutExpo, "onupdate", "OnUpdateTweenAlpha"));
            iTween.ScaleTo(star_sprite.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "scale", Vector3.zero, "time", GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutExpo));
            iTween.ValueTo(star_sprite.gameObject, iTween.Hash("name", "iTweenMultiplierEvent", "from", star_sprite.sprite.color.a, "to", 0f, "time", GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutExpo, "onupdate", "OnUpdateTweenAlpha"));
     
            // Started by name so StartEvent and ResetEvent can cancel it.
            StartCoroutine("coWaitToComplete");
            
            // Event is over, let other events run while this one does its own die.
            base.EndEvent();
        }
    }

    IEnumerator coWaitToComplete() {
        // Waits the flash time plus the punch time, scaled by animation speed. With F = 0.5 and P
        // = 1, the reset comes 1.5s after EndEvent, half a second after the exit tweens end.
        yield return new WaitForSeconds((GlobalReferences.EFFECT_MULTIPLIER_FLASH_TIME + GlobalReferences.EFFECT_MULTIPLIER_PUNCH_TIME) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
        ResetEvent();
    }
}
