/*
 * Keeps a delete-style HUD button enabled only while the score area holds letters. Entering a
 * letter enables it. Removing one enables it if the remaining word is non-empty and disables it
 * otherwise. Submit, pass and session start disable it. It subscribes to these events when the
 * core controllers initialize.
 */
using UnityEngine;

public class DelButton : GameHudButton
{
    protected override void cbInitializeCoreGameControllers()
    {
        GameHudController.Instance.eventSubmitClicked += new GameHudController.EventSubmitClicked_EventHandler(OnSubmitClickedEvent);
        GameHudController.Instance.eventPassClicked += new GameHudController.EventPassClicked_EventHandler(OnPassClickedEvent);
        GameDataController.Instance.eventLetterEntered += new GameDataController.EventLetterEntered_EventHandler(OnLetterEnteredEvent);
        GameDataController.Instance.eventLetterRemovedFromScoreArea += new GameDataController.EventLetterRemovedFromScoreArea_EventHandler(OnLetterRemovedFromScoreAreaEvent);
        
        base.cbInitializeCoreGameControllers();
    }

    protected override void cbInitializeGameSessionData()
    {
        OnDisableButtonEvent();
        base.cbInitializeGameSessionData();
    }

    void OnSubmitClickedEvent()
    {
        OnDisableButtonEvent();
    }

    void OnLetterEnteredEvent(GameBoardSetupPiece setupPiece, string newWord)
    {
        OnEnableButtonEvent();
    }

    void OnLetterRemovedFromScoreAreaEvent(string newWord)
    {
        // An empty string means the last letter was taken out, so there is nothing left to remove.
        if (newWord.Length > 0)
        {
            OnEnableButtonEvent();
        }
        else
        {
            OnDisableButtonEvent();
        }
    }

    void OnPassClickedEvent()
    {
        OnDisableButtonEvent();
    }
}
