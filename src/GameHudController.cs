/*
 * Acts as the HUD hub: holds scene references to gameplay buttons, score display, HUD event
 * presentations and particle prefabs, and turns their low-level callbacks into its own public
 * events. Other objects reach it through Instance and subscribe to events such as
 * eventSubmitClicked or eventHudEventEnded. Awake subscribes to the game data controller.
 * Core-gameplay init then wires button clicks and effect callbacks. Session init resets effects,
 * disables submit and pass, restores the saved board display and sets up the powerup button.
 * Powerup activation and end events start and stop the matching HUD effect.
 */
using UnityEngine;
using System;

public class GameHudController : MonoBehaviour
{
    #region Delegate/Event Handlers

    public delegate void EventSubmitEnabled_EventHandler();
    /// <summary>
    /// Raised each time the submit button goes from disabled to enabled, relayed from its
    /// eventButtonEnabled.
    /// </summary>
    public event EventSubmitEnabled_EventHandler eventSubmitEnabled;

    public delegate void EventSubmitClicked_EventHandler();
    public event EventSubmitClicked_EventHandler eventSubmitClicked;

    public delegate void EventPassClicked_EventHandler();
    public event EventPassClicked_EventHandler eventPassClicked;

    public delegate void EventDelClicked_EventHandler();
    public event EventDelClicked_EventHandler eventDelClicked;

    public delegate void EventClearClicked_EventHandler();
    public event EventClearClicked_EventHandler eventClearClicked;

    public delegate void EventPauseGame_EventHandler();
    public event EventPauseGame_EventHandler eventPauseGame;

    public delegate void EventBonusTime_EventHandler();
    public event EventBonusTime_EventHandler eventBonusTime;

    public delegate void EventPowerupEnabled_EventHandler(GlobalReferences.PowerupType powerupType);
    public event EventPowerupEnabled_EventHandler eventPowerupEnabled;

    public delegate void EventPowerupClicked_EventHandler(PowerupButton powerupButton);
    /// <summary>
    /// Carries the clicked powerup button, which has already spent one use by the time this is
    /// raised.
    /// </summary>
    public event EventPowerupClicked_EventHandler eventPowerupClicked;
    
    public delegate void EventPowerupChangedState_EventHandler();
    /// <summary>
    /// Raised on every EnablePowerupsInput call, whether or not the button's state actually
    /// changed.
    /// </summary>
    public event EventPowerupChangedState_EventHandler eventPowerupChangedState;

    public delegate void EventHudEventEnded_EventHandler(HudEvent hudEvent);
    /// <summary>
    /// PauseButton listens here to re-enable itself when the get-ready transition ends.
    /// </summary>
    public event EventHudEventEnded_EventHandler eventHudEventEnded;

    public delegate void EventHudEventStarted_EventHandler(HudEvent hudEvent);
    public event EventHudEventStarted_EventHandler eventHudEventStarted;
    
    public delegate void EventBombExploded_EventHandler();
    public event EventBombExploded_EventHandler eventBombExploded;

    public delegate void EventBonusPickupHudEventCompleted_EventHandler();
    public event EventBonusPickupHudEventCompleted_EventHandler eventBonusPickupHudEventCompleted;
   
    #endregion

    #region Hud UI References

    public ScoreDisplay score_display;
    public HudEvent_LevelUpBar level_up_bar;

    public Camera gameHudCamera;

    /// <summary>
    /// Reference to all of the Input Buttons used in the gameplay
    /// </summary>
    public SubmitButton submitButton;
    public PassButton passButton;
    /// <summary>
    /// Both are DelButton instances, so the clear button follows the same letter-driven enable
    /// rules as delete, while its clicks are relayed as eventClearClicked.
    /// </summary>
    public DelButton delButton, clearButton;
    public PauseButton pauseButton;
    public PowerupButton powerupButton;

    public GameObject hudEventStartPosObj;
    public GameObject hudEventEndPosObj;

    public HudEvent_NormalScoringPresentation normalScoringPresentation;
    public HudEvent_PerfectScoringPresentation perfectScoringPresentation;
    public HudEvent_GetReady getReadyEvent;
    public HudEvent_LevelUp levelUpEvent;
    public HudEvent_HintEffect hintEffect;
    public HudEvent_FreezeEffect freezeEffect;
    public HudEvent_MultiplierEffect multiplierEffect;
    public HudEvent_BombEffect bombEffect;
    
    public GameObject gameBoardControllerObj;
    public GameObject previewGameBoardControllerObj;

    /// <summary>
    /// Default value only; cbInitializeGameSessionData overwrites it with the locally saved display
    /// choice.
    /// </summary>
    public GameHudStackDisplay hudDisplayBoardStack = GameHudStackDisplay.eHUD_DISPLAY_BOARD_STACK;

    // particles
    public ParticleSystem letterTileScoringParticle;
    public ParticleSystem pointBonusScoringParticle;
    public ParticleSystem DLBonusScoringParticle;
    public ParticleSystem DWBonusScoringParticle;
    public ParticleSystem TLBonusScoringParticle;
    public ParticleSystem TWBonusScoringParticle;
    public ParticleSystem QLBonusScoringParticle;
    public ParticleSystem QWBonusScoringParticle;

    /// <summary>
    /// These shatter prefabs pair one for one with the scoring prefabs above;
    /// GetParticleSystemFromBonusType chooses a set and clones one prefab from it.
    /// </summary>
    public ParticleSystem letterTileShatterParticle;
    public ParticleSystem pointBonusShatterParticle;
    public ParticleSystem DLBonusShatterParticle;
    public ParticleSystem DWBonusShatterParticle;
    public ParticleSystem TLBonusShatterParticle;
    public ParticleSystem TWBonusShatterParticle;
    public ParticleSystem QLBonusShatterParticle;
    public ParticleSystem QWBonusShatterParticle;

    public ScoreStinger scoreStingerPrefab;

    /// <summary>
    /// NONE (-1) acts as a no-change value that SetStackDisplay ignores.
    /// </summary>
    public enum GameHudStackDisplay
    {
        eHUD_DISPLAY_NONE = -1,
        eHUD_DISPLAY_BOARD_STACK,
        eHUD_DISPLAY_GAME_BOARD_ONLY,
    }

    /// <summary>
    /// GetParticleSystemFromBonusType treats every value other than letter-tile scoring, NONE
    /// included, as shatter.
    /// </summary>
    public enum GameHudParticleType
    {
        ePARTICLE_NONE = -1,
        ePARTICLE_LETTER_TILE_SCORING,
        ePARTICLE_SHATTER_SCORING,
    }

#endregion

    /// <summary>
    /// Guards Awake so the subscriptions and camera registration happen once.
    /// </summary>
    bool initialized = false;

    // Singleton
    protected static GameHudController instance = null;
    /// <summary>
    /// Each access searches the scene with FindObjectOfType. If none is found, it instantiates the
    /// GameHudController prefab from Resources. The static field is reassigned on every read, and
    /// the scene search runs each time.
    /// </summary>
    public static GameHudController Instance
    {
        get
        {
            instance = FindObjectOfType(typeof(GameHudController)) as GameHudController;
            // If we didn't find the GameHudController object in the scene, lets create one (this is for testing purposes only)
            if (instance == null)
            {
                GameObject controllerObj = (GameObject)Instantiate(Resources.Load("GameHudController"));
                instance = controllerObj.GetComponent<GameHudController>();
            }
            return instance;
        }
    }

    #region Initialization

    protected virtual void Awake()
    {
        if (initialized == false)
        {
            initialized = true;
            iTween.Init(this.gameObject);
            // Event Registration
            GameDataController.Instance.eventInitializeCoreGameplayControllers += new GameDataController.EventInitializeCoreGameplayControllers_EventHandler(cbInitializeCoreGameplayControllers);
            GameDataController.Instance.eventInitializeGameSessionData += new GameDataController.EventInitializeGameSessionData_EventHandler(cbInitializeGameSessionData);

            // Register Gameboard Camera
            CameraController.instance.RegisterCamera(GlobalReferences.CameraType.GAME_CAMERA, gameHudCamera);
        }
    }

    /// <summary>
    /// Wires HUD buttons and effects by dereferencing each serialized reference, so all of them
    /// must be assigned in the scene. Button clicks become this controller's events through the
    /// cb*ClickedEvent relays further down.
    /// </summary>
    public virtual void cbInitializeCoreGameplayControllers()
    {
        // hud event registration
        passButton.eventButtonClicked += new GameHudButton.eventButtonClicked_EventHandler(cbPassClickedEvent);
        // These use method-group syntax, which subscribes the same way as the explicit delegate
        // constructions around them.
        delButton.eventButtonClicked += cbDelClickedEvent;
        clearButton.eventButtonClicked += cbClearClickedEvent;
        pauseButton.eventButtonClicked += cbPauseClickedEvent;
        submitButton.eventButtonEnabled += new GameHudButton.eventButtonEnabled_EventHandler(cbSubmitButtonEnabled);
        submitButton.eventButtonClicked += new GameHudButton.eventButtonClicked_EventHandler(cbSubmitClickedEvent);
        GameDataController.Instance.eventBonusTimeEarned += new GameDataController.EventBonusTimeEarned_EventHandler(cbBonusTimeEarnedEvent);    
        GameDataController.Instance.eventPowerupActivated += new GameDataController.EventPowerupActivate_EventHandler(cbPowerupActivatedEvent);
        GameDataController.Instance.eventPowerupEnd += new GameDataController.EventPowerupEnd_EventHandler(cbPowerupEndEvent);

        // hud effect events
        freezeEffect.onStart += new HudEvent.OnStart_EventHandler(cbHudEventStarted);
        multiplierEffect.onStart += new HudEvent.OnStart_EventHandler(cbHudEventStarted);
        hintEffect.onStart += new HudEvent.OnStart_EventHandler(cbHudEventStarted);
        bombEffect.onStart += new HudEvent.OnStart_EventHandler(cbHudEventStarted);

        // End reports come from eight HUD events: the freeze, multiplier and hint effects,
        // get-ready, the level-up bar and event, and both scoring presentations.
        freezeEffect.onEnd += new HudEvent.OnEnd_EventHandler(cbHudEventEnded);
        multiplierEffect.onEnd += new HudEvent.OnEnd_EventHandler(cbHudEventEnded);
        hintEffect.onEnd += new HudEvent.OnEnd_EventHandler(cbHudEventEnded);
        getReadyEvent.onEnd += new HudEvent.OnEnd_EventHandler(cbHudEventEnded);
        level_up_bar.onEnd += new HudEvent.OnEnd_EventHandler(cbHudEventEnded);
        levelUpEvent.onEnd += new HudEvent.OnEnd_EventHandler(cbHudEventEnded);
        normalScoringPresentation.onEnd += new HudEvent.OnEnd_EventHandler(cbHudEventEnded);
        perfectScoringPresentation.onEnd += new HudEvent.OnEnd_EventHandler(cbHudEventEnded);
        
        // The powerup button reports through its own eventPowerupClicked, which carries the button
        // itself.
        powerupButton.eventPowerupClicked += new PowerupButton.EventPowerupClicked_EventHandler(cbPowerupButtonClickedEvent);
    }

    public virtual void cbInitializeGameSessionData()
    {
        getReadyEvent.ResetEvent();
        levelUpEvent.ResetEvent();
        hintEffect.ResetEvent();
        freezeEffect.ResetEvent();
        multiplierEffect.ResetEvent();

        // Submit and pass start each session disabled; PassButton also disables itself in its own
        // session callback.
        submitButton.EnableInput(false);
        passButton.EnableInput(false);
        // If the saved value is NONE, the field still becomes NONE here, but SetStackDisplay then
        // skips both board updates.
        hudDisplayBoardStack = SaveData_Local_Controller.Instance.gameStackDisplay;
        SetStackDisplay(hudDisplayBoardStack);
        // Uses the type and count currently held by the game data controller, so those must be set
        // before session init runs.
        InitializeGameRoundPowerups();
    }

    #endregion


    #region GameHudController Implementation

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Destroy(this) removes only this component and leaves its GameObject in the scene.
    /// </summary>
    protected virtual void Cleanup()
    {
        Destroy(this);
    }

    /// <summary>
    /// Reset is called before StartEvent on every start, the same order used for the level-up
    /// presentation.
    /// </summary>
    public virtual void StartGetReady()
    {
        getReadyEvent.ResetEvent();
        getReadyEvent.StartEvent();
    }

    protected virtual void InitializeGameRoundPowerups()
    {
        // gameround powerups
        int powerupCount = GameDataController.Instance.powerupCount;
        GlobalReferences.PowerupType powerupType = GameDataController.Instance.powerupButtonType;
        SetupPowerupButton(powerupType, powerupCount);
    }

    public void SetupPowerupButton(GlobalReferences.PowerupType type, int count)
    {
        powerupButton.SetupPowerupButton(type, count);
    }

    /// <summary>
    /// The powerup button's own EnableInput can refuse to enable (no uses, input blocked, hint
    /// mode), yet eventPowerupChangedState is raised regardless.
    /// </summary>
    public void EnablePowerupsInput(bool enable, string parameters = "")
    {
        powerupButton.EnableInput(enable);

        if (eventPowerupChangedState != null)
            eventPowerupChangedState();
    }

    public void EnableHintPowerups(bool enable)
    {
        // Checks the data controller's type and count, not the button's. With any other powerup
        // type, or with no uses, the call does nothing.
        if (GameDataController.Instance.powerupButtonType == GlobalReferences.PowerupType.PowerupType_Hint && GameDataController.Instance.powerupCount > 0)
        {
            powerupButton.EnableInput(enable);
        }
    }

    public bool IsPowerupEnabled()
    {
        return powerupButton.IsEnabled();
    }

    public tk2dButton GetPowerupTk2dButton(string parameters)
    {
        return powerupButton.button;
    }
    
#endregion

    #region Hud Button Event Handlers

    /// <summary>
    /// These relays turn each button's generic click or enabled event into the specific event named
    /// for that button.
    /// </summary>
    protected virtual void cbSubmitButtonEnabled()
    {
        if (eventSubmitEnabled != null)
            eventSubmitEnabled();
    }

    protected virtual void cbSubmitClickedEvent()
    {
        if (eventSubmitClicked != null)
            eventSubmitClicked();
    }

    protected virtual void cbPassClickedEvent()
    {
        if (eventPassClicked != null)
            eventPassClicked();
    }

    protected virtual void cbDelClickedEvent()
    {
        if (eventDelClicked != null)
            eventDelClicked();
    }

    protected virtual void cbClearClickedEvent()
    {
        if (eventClearClicked != null)
            eventClearClicked();
    }

    protected virtual void cbPauseClickedEvent()
    {
        if (eventPauseGame != null)
            eventPauseGame();
    }
    #endregion

    #region GameDataController EventHandlers

    /// <summary>
    /// Subscribed during core init but empty at this level; because it is virtual, a subclass can
    /// give it behaviour.
    /// </summary>
    protected virtual void cbBonusTimeEarnedEvent(float bonusTime)
    {
    }

    #endregion

    #region Hud Events

    /// <summary>
    /// A positive pScore selects the perfect presentation, while a pScore of 0 gives the normal
    /// one. Both receive their arguments in the order score, mScore, pScore, not the parameter
    /// order.
    /// </summary>
    public virtual void StartWordScoringPresentation(string word, int score, int pScore, int mScore)
    {
        if (pScore > 0)
        {
            perfectScoringPresentation.StartEvent(score, mScore, pScore);
        }
        else
        {
            normalScoringPresentation.StartEvent(score, mScore, pScore);
        }
    }

    public virtual void UpdateHudScoreAndLevelUpBar(int deltaScore, float percentage)
    {
        // A delta of zero or less skips both the score and the level-up bar, so any percentage
        // passed with it is ignored.
        if (deltaScore > 0)
        {
            score_display.UpdateTotalScore(deltaScore);
            level_up_bar.UpdateLevelUpBar(percentage);
        }
    }

    public virtual void StartLevelUpPresentation(int newLevel)
    {
        levelUpEvent.ResetEvent();
        // The level number is shown as text; for example, 3 becomes "3".
        levelUpEvent.SetupEvent(newLevel.ToString());
        levelUpEvent.StartEvent();
    }

    #endregion

    #region HudEvents

    /// <summary>
    /// Relays start notifications from the four effects wired in
    /// cbInitializeCoreGameplayControllers.
    /// </summary>
    protected virtual void cbHudEventStarted(HudEvent hudEvent)
    {
        if (eventHudEventStarted != null)
            eventHudEventStarted(hudEvent);
    }

    protected virtual void cbHudEventEnded(HudEvent hudEvent)
    {
        if (eventHudEventEnded != null)
            eventHudEventEnded(hudEvent);
    }

    #endregion

    /// <summary>
    /// This method will be get called after the BonusPickupGainedHudEvent
    /// </summary>
    protected virtual void cbBonusPickupGainedCompleteEvent()
    {
        if (eventBonusPickupHudEventCompleted != null)
            eventBonusPickupHudEventCompleted();
    }

    protected virtual void cbPowerupButtonClickedEvent(PowerupButton powerupButton)
    {
        if (eventPowerupClicked != null)
            eventPowerupClicked(powerupButton);
    }

    #region Event Handlers

    /// <summary>
    /// Maps the activated powerup to its HUD effect, and any other type, None included, starts
    /// nothing. For hints, the powerup button is also switched off through EnableHintPowerups,
    /// which acts only while the data controller still reports Hint with uses left.
    /// </summary>
    protected virtual void cbPowerupActivatedEvent(GlobalReferences.PowerupType type)
    {
        if (type == GlobalReferences.PowerupType.PowerupType_FreezeTime)
        {
            freezeEffect.StartEvent();
        }
        else if (type == GlobalReferences.PowerupType.PowerupType_Star)
        {
            multiplierEffect.StartEvent();
        }
        else if (type == GlobalReferences.PowerupType.PowerupType_Hint)
        {
            hintEffect.StartEvent();
            EnableHintPowerups(false);
        }

    }

    protected virtual void cbPowerupEndEvent(GlobalReferences.PowerupType type)
    {
        Util.Instance.DebugLog(">>GAME HUD<< OnPowerupEndEvent " + type.ToString("g"), 3);

        // Ending the hint effect does not re-enable the powerup button here; PowerupButton may
        // re-enable itself when the next board initializes.
        if (type == GlobalReferences.PowerupType.PowerupType_FreezeTime)
        {
            freezeEffect.EndEvent();
        }
        else if (type == GlobalReferences.PowerupType.PowerupType_Star)
        {
            multiplierEffect.EndEvent();
        }
        else if (type == GlobalReferences.PowerupType.PowerupType_Hint)
        {
            hintEffect.EndEvent();
        }

    }

    /// <summary>
    /// Only the hint effect is interrupted; freeze and multiplier effects keep running.
    /// </summary>
    public void StopAllEffects()
    {
        hintEffect.InterruptEffect();
    }

    /// <summary>
    /// The explosion position is not forwarded, so listeners only learn that an explosion happened.
    /// </summary>
    protected virtual void cbBombExplodedEvent(Vector3 position)
    {
        if (eventBombExploded != null)
            eventBombExploded();
    }
    #endregion

    #region Particle Effects

    /// <summary>
    /// Every call clones a prefab, so each caller receives a new particle system instance of its
    /// own. The bonus type picks the prefab pair and particleType picks scoring or shatter; for
    /// example, TripleWord with ePARTICLE_SHATTER_SCORING returns a copy of TWBonusShatterParticle.
    /// </summary>
    public ParticleSystem GetParticleSystemFromBonusType(GlobalReferences.BonusPickupType bonusType, GameHudParticleType particleType)
    {
        switch (bonusType)
        {
            case GlobalReferences.BonusPickupType.BonusPickupType_DoubleLetter:
                {
                    if (particleType == GameHudParticleType.ePARTICLE_LETTER_TILE_SCORING)
                        return (ParticleSystem)Instantiate(DLBonusScoringParticle);
                    else
                        return (ParticleSystem)Instantiate(DLBonusShatterParticle);
                }
            case GlobalReferences.BonusPickupType.BonusPickupType_TripleLetter:
                {
                    if (particleType == GameHudParticleType.ePARTICLE_LETTER_TILE_SCORING)
                        return (ParticleSystem)Instantiate(TLBonusScoringParticle);
                    else
                        return (ParticleSystem)Instantiate(TLBonusShatterParticle);
                }
            case GlobalReferences.BonusPickupType.BonusPickupType_QuadLetter:
                {
                    if (particleType == GameHudParticleType.ePARTICLE_LETTER_TILE_SCORING)
                        return (ParticleSystem)Instantiate(QLBonusScoringParticle);
                    else
                        return (ParticleSystem)Instantiate(QLBonusShatterParticle);
                }

            case GlobalReferences.BonusPickupType.BonusPickupType_DoubleWord:
                {
                    if (particleType == GameHudParticleType.ePARTICLE_LETTER_TILE_SCORING)
                        return (ParticleSystem)Instantiate(DWBonusScoringParticle);
                    else
                        return (ParticleSystem)Instantiate(DWBonusShatterParticle);
                }

            case GlobalReferences.BonusPickupType.BonusPickupType_TripleWord:
                {
                    if (particleType == GameHudParticleType.ePARTICLE_LETTER_TILE_SCORING)
                        return (ParticleSystem)Instantiate(TWBonusScoringParticle);
                    else
                        return (ParticleSystem)Instantiate(TWBonusShatterParticle);
                }

            case GlobalReferences.BonusPickupType.BonusPickupType_QuadWord:
                {
                    if (particleType == GameHudParticleType.ePARTICLE_LETTER_TILE_SCORING)
                        return (ParticleSystem)Instantiate(QWBonusScoringParticle);
                    else
                        return (ParticleSystem)Instantiate(QWBonusShatterParticle);
                }

            // All five flat point bonuses share one pair of prefabs.
            case GlobalReferences.BonusPickupType.BonusPickupType_PlusOne:
            case GlobalReferences.BonusPickupType.BonusPickupType_PlusTwo:
            case GlobalReferences.BonusPickupType.BonusPickupType_PlusThree:
            case GlobalReferences.BonusPickupType.BonusPickupType_PlusFour:
            case GlobalReferences.BonusPickupType.BonusPickupType_PlusFive:
                {
                    if (particleType == GameHudParticleType.ePARTICLE_LETTER_TILE_SCORING)
                        return (ParticleSystem)Instantiate(pointBonusScoringParticle);
                    else
                        return (ParticleSystem)Instantiate(pointBonusShatterParticle);
                }

            // Any bonus type not listed above falls back to the plain letter tile particles.
            default:
                {
                    if (particleType == GameHudParticleType.ePARTICLE_LETTER_TILE_SCORING)
                        return (ParticleSystem)Instantiate(letterTileScoringParticle);
                    else
                        return (ParticleSystem)Instantiate(letterTileShatterParticle);
                }
        };
    }

    #endregion

    /// <summary>
    /// Pushes the display mode to both the preview and main boards even when it equals the current
    /// one; NONE is ignored entirely.
    /// </summary>
    public void SetStackDisplay(GameHudStackDisplay displayStack)
    {
        if (displayStack != GameHudStackDisplay.eHUD_DISPLAY_NONE)
        {
            hudDisplayBoardStack = displayStack;

            PreviewGameBoardController.Instance.SetGameBoardDisplay(hudDisplayBoardStack);
            GameBoardController.Instance.SetGameBoardDisplay(hudDisplayBoardStack);
        }
    }

    /// <summary>
    /// Unlike SetStackDisplay, this acts only when the mode differs from the current one, calls the
    /// boards' Update variant, and does not filter out NONE.
    /// </summary>
    public void UpdatePreviewGameBoards(GameHudStackDisplay displayStack)
    {
        if (hudDisplayBoardStack != displayStack)
        {
            hudDisplayBoardStack = displayStack;

            PreviewGameBoardController.Instance.UpdateGameBoardDisplay(hudDisplayBoardStack);
            GameBoardController.Instance.UpdateGameBoardDisplay(hudDisplayBoardStack);
        }
    }
}
