/*
 * Disables the pause button when the game is paused and enables it again only when the get-ready
 * transition HUD event ends; other HUD event endings are ignored.
 */
using UnityEngine;

public class PauseButton : GameHudButton
{
    protected override void cbInitializeCoreGameControllers()
    {
        base.cbInitializeCoreGameControllers();

        GameHudController.Instance.eventPauseGame += new GameHudController.EventPauseGame_EventHandler(OnDisableButtonEvent);
        GameHudController.Instance.eventHudEventEnded += new GameHudController.EventHudEventEnded_EventHandler(cbHudEffectEnded);
    }

    void cbHudEffectEnded(HudEvent hudEvent)
    {
        if (hudEvent.hudEventType == HudEvent.HudEventType.HudEventType_GetReadyTransition)
        {
            OnEnableButtonEvent();
        }
    }
}
