/*
 * Runs timed HUD presentations. StartEvent marks the event running and raises onStart, EndEvent
 * clears the flag and raises onEnd, and ResetEvent clears it and halts every iTween on this
 * object. Subclasses override these and call the base version so the flag and the events stay in
 * step.
 */
using UnityEngine;

public class HudEvent : MonoBehaviour
{
    /// <summary>
    /// Set by StartEvent and cleared by EndEvent and ResetEvent.
    /// </summary>
    public bool running = false;

    public delegate void OnStart_EventHandler(HudEvent hudEvent);
    public event OnStart_EventHandler onStart;

    public delegate void OnEnd_EventHandler(HudEvent hudEvent);
    public event OnEnd_EventHandler onEnd;

    public delegate void OnReset_EventHandler();
    public event OnReset_EventHandler onReset;

    public enum HudEventType
    {
        HudEventType_None = -1,
        HudEventType_MultiplierPowerup = 0,
        HudEventType_FreezePowerup,
        HudEventType_HintPowerup,
        HudEventType_BombPowerup,
        HudEventType_GetReadyTransition,
        HudEventType_NormalScoringTransition,
        HudEventType_PerfectScoringTransition,
        HudEventType_LevelUpBar,
        HudEventType_LevelUpTransition,
        HudEventType_GameOverTransition,
        HudEventType_BonusTime,
    }
    public HudEventType hudEventType = HudEventType.HudEventType_None;

	protected virtual void Awake()
	{
	}

    protected virtual void Start()
    {
        iTween.Init(gameObject);
    }

    public virtual void ResetEvent()
    {
        running = false;
        iTween.Stop(gameObject);
    }

    protected virtual void Update()
    {
    }

    public virtual void StartEvent()
    {
        running = true;

        // The null check means raising with no subscribers does nothing instead of throwing.
        if (onStart != null)
        {
            onStart(this);
        }
    }

    public virtual void EndEvent()
    {
        running = false;

        if (onEnd != null)
        {
            onEnd(this);
        }
    }
}
