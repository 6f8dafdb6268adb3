/*
 * Shows a bonus-time value as a text label and a sprite that fade in, stay for the score area's
 * move-in time, then fade out once EndEvent has been called. ResetEvent stops running tweens and
 * coroutines, restores the default label and hides every sprite; SetupEvent then sets the label,
 * and StartEvent runs coDisplayScoringEvent. ResumeScoringEvent raises its event for listeners,
 * and AnimateArrow is a separate overridable squash, settle and fade of the arrow sprite. All
 * durations scale with SCOREAREA_MOVEIN_TIME and WORDWAYS_GAMESIM_ANIMATION_SPEED.
 */
using UnityEngine;
using System.Collections;

public class HudEvent_BonusTime : HudEvent
{
    public delegate void OnHudEvent_CompleteMoveEvent();
    public event OnHudEvent_CompleteMoveEvent onHudEvent_CompleteMoveEvent;
    
    public delegate void OnHudEvent_ResumeScoringEvent();
    public event OnHudEvent_ResumeScoringEvent onHudEvent_ResumeScoringEvent;

    public tk2dSprite bonusTimeSprite;
    public tk2dTextMesh bonusValue;
    public tk2dSlicedSprite flashSprite;
    public tk2dSlicedSprite arrowSprite;

    /// <summary>
    /// World positions of the two marker objects, captured in Awake before base.Awake runs.
    /// </summary>
    public Vector3 originalScoringPosition;
    public Vector3 originalMultiplierPosition;

    public GameObject normalScoringPosition;
    public GameObject multiplierScoringPosition;

    protected override void Awake()
    {       
        originalScoringPosition = normalScoringPosition.transform.position;
        originalMultiplierPosition = multiplierScoringPosition.transform.position;

        base.Awake();
    }

    public override void ResetEvent()
    {
        base.ResetEvent ();

        // Stops any fade or arrow tween still running on this object and its sprites so a restarted
        // event does not inherit a half-finished alpha.
        iTween.Stop(gameObject);
        iTween.Stop(bonusValue.gameObject);
        iTween.Stop(bonusTimeSprite.gameObject);
        iTween.Stop(arrowSprite.gameObject);

        // These string stops reach the coroutines only because StartEvent and ResumeScoringEvent
        // start them by the same names.
        StopCoroutine("coDisplayScoringEvent");
        StopCoroutine("coResumeScoringEvent");

        bonusValue.text = "3s";
        bonusValue.color = Color.white;
        
        bonusTimeSprite.color = Color.white;

        // Commit rebuilds the text mesh so the reset label and colour are drawn; tk2d text changes
        // do not show until then.
        bonusValue.Commit();

        bonusValue.renderer.enabled = false;
        bonusTimeSprite.renderer.enabled = false;
        arrowSprite.renderer.enabled = false;
        flashSprite.renderer.enabled = false;     
    }

    /// <summary>
    /// Call this after ResetEvent and before StartEvent: ResetEvent overwrites the text with its
    /// default, and the Commit in coDisplayScoringEvent is what makes this text appear.
    /// </summary>
    public void SetupEvent(string bonusString)
    {
        bonusValue.text = bonusString;      
    }

    public override void StartEvent()
    {
        base.StartEvent ();

        StartCoroutine("coDisplayScoringEvent");     
    }

    private IEnumerator coDisplayScoringEvent()
    {
        // Alpha is set to zero and committed before the renderers are enabled, so the label never
        // shows a frame at full opacity.
        Color color = Color.white;
        color.a = 0f;
        bonusValue.color = color;
        bonusTimeSprite.color = color;
        bonusValue.Commit();

        bonusValue.renderer.enabled = true;
        bonusTimeSprite.renderer.enabled = true;

        // Fade-in takes a quarter of the move-in time. With move-in 1 and speed 1, both fade to
        // full over 0.25 s and stay visible until 1 s; EndEvent then runs and they fade out over
        // another 0.25 s. Each frame's value is sent by name to OnUpdateTweenAlpha on the tweened
        // object.
        iTween.ValueTo(bonusValue.gameObject, iTween.Hash("name", "animateBonusTime", "from", 0f, "to", 1f,  "time", (GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.25f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
        iTween.ValueTo(bonusTimeSprite.gameObject, iTween.Hash("name", "animateBonusTime", "from", 0f, "to", 1f,  "time", (GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.25f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));

        yield return new WaitForSeconds(GlobalReferences.SCOREAREA_MOVEIN_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);

        EndEvent();

        iTween.ValueTo(bonusValue.gameObject, iTween.Hash("name", "animateBonusTime", "from", 1f, "to", 0f,  "time", (GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.25f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
        iTween.ValueTo(bonusTimeSprite.gameObject, iTween.Hash("name", "animateBonusTime", "from", 1f, "to", 0f,  "time", (GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.25f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));

        yield return 0;
    }

    public void ResumeScoringEvent()
    {
        StartCoroutine("coResumeScoringEvent");    
   
        // Subscribers are told as soon as the coroutine is started, not when it finishes.
        if(onHudEvent_ResumeScoringEvent != null)
            onHudEvent_ResumeScoringEvent();
    }

    private IEnumerator coResumeScoringEvent()
    {        
        yield return 0;
    }

    /// <summary>
    /// Let Q be a quarter of the scaled move-in time. The arrow stretches from half size to (1.5,
    /// 0.9, 1) over Q and settles to unit scale between Q and 2Q. It fades in over Q and fades out
    /// from 2Q to 4Q, so at move-in 1 and speed 1 it is gone after 1 s.
    /// </summary>
    protected virtual void AnimateArrow()
    {
        Color color = Color.white;
        color.a = 0;
        arrowSprite.color = color;
        arrowSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        arrowSprite.renderer.enabled = true;

        iTween.ScaleTo(arrowSprite.gameObject, iTween.Hash("name", "animateArrow", "scale", new Vector3(1.5f, 0.9f, 1f), "time", GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.25f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", 0f, "tween", iTween.EaseType.easeOutExpo));
        iTween.ScaleTo(arrowSprite.gameObject, iTween.Hash("name", "animateArrow", "scale", new Vector3(1f, 1f, 1f), "time", GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.25f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.25f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutExpo));

        iTween.ValueTo(arrowSprite.gameObject, iTween.Hash("name", "animateArrow", "from", 0f, "to", 1f,  "time", (GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.25f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
        iTween.ValueTo(arrowSprite.gameObject, iTween.Hash("name", "animateArrow", "from", 1f, "to", 0f, "delay", (GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.5f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "time", (GlobalReferences.SCOREAREA_MOVEIN_TIME * 0.5f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
    }
}
