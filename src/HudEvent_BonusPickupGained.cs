/*
 * Shows a bonus points readout. StartEvent runs a coroutine that reveals the value and label,
 * slides the label to the HUD end position over half the move-in time, waits the full move-in time
 * and then ends the event. ResetEvent stops tweens and both coroutines, returns the object to the
 * start position and hides the reset texts. ResumeScoringEvent raises its event at once, and its
 * coroutine only yields for one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudEvent_BonusPickupGained : HudEvent
{
    public delegate void OnHudEvent_CompleteMoveEvent();
    public event OnHudEvent_CompleteMoveEvent onHudEvent_CompleteMoveEvent;

    public delegate void OnHudEvent_ResumeScoringEvent();
    public event OnHudEvent_ResumeScoringEvent onHudEvent_ResumeScoringEvent;
    
    //////////////////
    public tk2dTextMesh bonusValue;
    public tk2dTextMesh bonusLabel;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        iTween.Stop(gameObject);

        // These by-name stops match the by-name StartCoroutine calls; a coroutine started by
        // reference would not be stopped here.
        StopCoroutine("coDisplayScoringEvent");
        StopCoroutine("coResumeScoringEvent");

        gameObject.transform.position = GameHudController.Instance.hudEventStartPosObj.transform.position;

        bonusValue.text = "0";
        bonusLabel.text = "POINTS";

        bonusValue.color = Color.white;
        bonusLabel.color = Color.white;

        // Commit applies the text and colour changes to the meshes.
        bonusValue.Commit();
        bonusLabel.Commit();

        bonusValue.renderer.enabled = false;
        bonusLabel.renderer.enabled = false;
    }

    public override void StartEvent()
    {
        base.StartEvent();

        StartCoroutine("coDisplayScoringEvent");
    }

    IEnumerator coDisplayScoringEvent()
    {
        bonusValue.renderer.enabled = true;
        bonusLabel.renderer.enabled = true;

        Color curColor = Color.white;
        curColor.a = 1.0f;

        bonusValue.color = curColor;
        bonusValue.transform.localScale = new Vector3(1, 1, 1);
        bonusValue.Commit();

        Vector3 targetPosition = GameHudController.Instance.hudEventEndPosObj.transform.position;
        iTween.MoveTo(bonusLabel.gameObject, iTween.Hash("name", "animateInScoring", "position", targetPosition, "time", GlobalReferences.SCOREAREA_MOVEIN_TIME / 2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeOutExpo));

        // Waits the whole move-in time although the label tween takes only half of it, so the
        // label rests at the end position before EndEvent.
        yield return new WaitForSeconds(GlobalReferences.SCOREAREA_MOVEIN_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);

        EndEvent();
    }

    public void ResumeScoringEvent()
    {
        StartCoroutine("coResumeScoringEvent");
        
        if (onHudEvent_ResumeScoringEvent != null)
        {
            onHudEvent_ResumeScoringEvent();
        }
    }

    IEnumerator coResumeScoringEvent()
    {
        yield return 0;
    }
}
