/*
 * Implements a pass button with a cooldown. A click disables it, starts a five-second countdown
 * shown on its label, and raises the click event. Update counts down only while gameplay logic
 * runs; when the countdown ends, the label returns to "Pass" and the button re-enables unless a
 * board is still animating. A submit or the start of a shuffle marks the board as animating and
 * disables the button. A new board initializing clears that mark and re-enables the button if no
 * countdown remains.
 */
using UnityEngine;

/// <summary>
/// Pass button class used to skip puzzle puzzles
/// </summary>
public class PassButton : GameHudButton
{
#region Constants

    /// <summary>
    /// Seconds the button stays disabled after a pass; OnClick starts the countdown from it.
    /// </summary>
    const float PASS_BUTTON_COOLDOWN = 5.0f;

#endregion

    public tk2dTextMesh passUILabel;
    /// <summary>
    /// Seconds left in the cooldown; zero means no countdown is running.
    /// </summary>
    float timer;

    /// <summary>
    /// True from a submit or shuffle start until the next board initializes; while true, it blocks
    /// re-enabling when the cooldown ends.
    /// </summary>
    bool gameBoardAnimating = false;

    protected override void cbInitializeCoreGameControllers()
    {
        // event registration
        GameHudController.Instance.submitButton.eventButtonClicked += new GameHudButton.eventButtonClicked_EventHandler(OnWordSubmittedEvent);
        GameBoardController.Instance.eventGameBoardPrepareToShuffleBegin += new GameBoardController.EventGameBoardPrepareToShuffleBegin_EventHandler(OnGameBoardShuffledEvent);
        GameDataController.Instance.eventGameBoardInitialized += new GameDataController.EventGameBoardInitialized_EventHandler(OnGameBoardInitializedEvent);
        
        base.cbInitializeCoreGameControllers();
    }

    protected override void cbInitializeGameSessionData()
    {
        OnDisableButtonEvent();
        base.cbInitializeGameSessionData();
    }

    protected void OnStartGameSessionEvent()
    {
        OnDisableButtonEvent();
    }


    protected override void Update()
    {
        if (timer > 0.0f && GameDataController.Instance.IsGameplayLogicRunning())
        {
            timer -= Time.deltaTime;

            if (timer <= 0.0f)
            {
                OnDowntimeTimerEnded();
            }
            else
            {
                // The label shows whole seconds, truncated, so 4.7 seconds left displays as 4 and
                // the final fraction of a second shows 0.
                int time = (int)timer;
                passUILabel.text = time.ToString();
                passUILabel.Commit();
            }
        }
    }

    void OnDowntimeTimerEnded()
    {
        timer = 0.0f;
        passUILabel.text = "Pass";
        passUILabel.Commit();

        if (gameBoardAnimating == false)
            OnEnableButtonEvent();
    }



    void OnGameBoardShuffledEvent(GameObject gameBoard)
    {
        gameBoardAnimating = true;

        OnDisableButtonEvent();
    }

    void OnWordSubmittedEvent()
    {
        gameBoardAnimating = true;

        OnDisableButtonEvent();
    }

    void OnGameBoardInitializedEvent(int boardIndex, string scrambledWord, GlobalReferences.GameBoardType boardType, GlobalReferences.GameBoardCategory boardCategory)
    {
        gameBoardAnimating = false;

        // An exact zero holds whenever the countdown is idle, because OnDowntimeTimerEnded resets
        // the timer to 0.0 instead of leaving a negative remainder.
        if (timer == 0.0f)
        {
            OnEnableButtonEvent();
        }
    }

    protected override void OnClick()
    {
        OnDisableButtonEvent();
        timer = PASS_BUTTON_COOLDOWN;

        base.OnClick();
    }

    public override void EnableInput(bool enable)
    {
        base.EnableInput(enable);
    }
}
