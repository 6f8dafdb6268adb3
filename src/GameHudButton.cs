/*
 * Base class for HUD buttons; it wraps a tk2d button and sprite and tracks an enabled flag. Awake
 * subscribes three virtual callbacks to the game data controller's core-init, session-init and
 * cleanup events, and Start routes tk2d clicks to OnClick and then disables the button. Subclasses
 * override the callbacks to hook their own events and call OnEnableButtonEvent or
 * OnDisableButtonEvent. Both of these funnel into EnableInput, which acts only on a real change of
 * state and raises eventButtonEnabled on each change to enabled.
 */
using UnityEngine;

public class GameHudButton : MonoBehaviour
{
#region Event Handlers/Delegates

    public delegate void eventButtonClicked_EventHandler();
    public event eventButtonClicked_EventHandler eventButtonClicked;

    public delegate void eventButtonEnabled_EventHandler();
    public event eventButtonEnabled_EventHandler eventButtonEnabled;

#endregion

    /// <summary>
    /// Guards Awake so the controller subscriptions are added once per component.
    /// </summary>
    protected bool initialized = false;

    /// <summary>
    /// Whether the button is currently enabled/disabled.
    /// </summary>
    protected bool _enabled = false;

    /// <summary>
    /// Reference to the 2dToolkits button
    /// </summary>
    public tk2dButton button;

    /// <summary>
    /// Reference to the 2dToolkits sprite we use to colorize the button for dimming purposes
    /// </summary>
    public tk2dSprite buttonSprite;
    /// <summary>
    /// When false, EnableInput leaves the sprite colour untouched.
    /// </summary>
    protected bool updateColor = true;

    protected virtual void Awake()
    {
        if (initialized == false)
        {
            // Starting at true makes the EnableInput(false) in Start count as a change, so the
            // grey colour and disabled input are actually applied; starting at false, that call
            // would do nothing.
            _enabled = true;
            initialized = true;

            iTween.Init(this.gameObject);

            GameDataController.Instance.eventInitializeCoreGameplayControllers += new GameDataController.EventInitializeCoreGameplayControllers_EventHandler(cbInitializeCoreGameControllers);
            GameDataController.Instance.eventInitializeGameSessionData += new GameDataController.EventInitializeGameSessionData_EventHandler(cbInitializeGameSessionData);
            GameDataController.Instance.eventCleanupGameSession += new GameDataController.EventCleanupGameSession_EventHandler(cbCleanupGameSession);
        }
    }

    protected virtual void Start()
    {       
        button.onButtonClicked += new tk2dButton.OnButtonClicked_EventHandler(OnClick);
        OnDisableButtonEvent();
    }

    protected virtual void cbInitializeCoreGameControllers()
    {
    }

    protected virtual void cbInitializeGameSessionData()
    {
    }

    protected virtual void cbCleanupGameSession()
    {
        Cleanup();
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnClick()
    {
        if (eventButtonClicked != null)
            eventButtonClicked();
    }

    protected virtual void Cleanup()
    {
    }

    public bool IsEnabled()
    {
        return _enabled;
    }

    /// <summary>
    /// Hides the object and switches the tk2d button off without going through EnableInput, so the
    /// colour is not changed and no event is raised. It does nothing if the button is already
    /// disabled.
    /// </summary>
    protected virtual void OnHideButtonEvent()
    {
        if (_enabled)
        {
            Util.Instance.HideGameObjectAndChildren(this.gameObject, true);
            button.disableOverride = true;
            button.enabled = false;

            _enabled = false;
        }
    }

    protected void OnDisableButtonEvent()
    {
        EnableInput(false);
    }

    protected void OnEnableButtonEvent()
    {
        EnableInput(true);
    }

    /// <summary>
    /// Enable/Disable the controls on the button
    /// </summary>
    /// <param name="enable">Whether to enable/disable input</param>
    public virtual void EnableInput(bool enable)
    {
        // Calls that repeat the current state return early; for example, EnableInput(true) twice
        // in a row changes nothing the second time.
        if (enable != _enabled)
        {
            _enabled = enable;

            Util.Instance.EnableGameObjectCollision(this.gameObject, enable);

            if (updateColor)
            {
                if (enable)
                {
                    buttonSprite.color = Color.white;
                }
                else
                {
                    buttonSprite.color = Color.grey;
                }
            }

            button.disableOverride = !enable;
            button.enabled = enable;

            if (enable)
            {
                if (eventButtonEnabled != null)
                    eventButtonEnabled();
            }
        }
    }
}
