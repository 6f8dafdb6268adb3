/*
 * Implements a single powerup button that shows a powerup icon and a remaining-use count and
 * spends one use per click. SetupPowerupButton fills in type and count and then disables the
 * button. EnableInput turns it on only when the input controller allows powerup input, uses
 * remain, and, for hints, hint mode is off. Clicks raise eventPowerupClicked instead of the base
 * click event. For the hint type, it also disables itself on word submission and tries to
 * re-enable when a new board initializes.
 */
using UnityEngine;

public class PowerupButton : GameHudButton
{
    public delegate void EventPowerupClicked_EventHandler(PowerupButton powerupButton);
    public event EventPowerupClicked_EventHandler eventPowerupClicked;

    public tk2dSprite powerupButtonSprite;
    public tk2dSprite powerupSprite;
    public tk2dTextMesh countText;
    public tk2dTextMesh countTextBack;
    public int count = 0;
    public bool powerupEnabled = false;

    public GlobalReferences.PowerupType powerupType = GlobalReferences.PowerupType.PowerupType_None;

    protected override void cbInitializeCoreGameControllers()
    {
        OnDisableButtonEvent();
        base.cbInitializeCoreGameControllers();
    }

    protected override void Update()
    {
        base.Update();
    }

    public void SetupPowerupButton(GlobalReferences.PowerupType type, int numCount)
    {
        count = numCount;
        powerupType = type;
        
        if (type == GlobalReferences.PowerupType.PowerupType_FreezeTime)
        {
            powerupSprite.spriteId = powerupSprite.GetSpriteIdByName(GlobalReferences.POWERUP_FREEZE);
        }
        else if (type == GlobalReferences.PowerupType.PowerupType_Hint)
        {
            powerupSprite.spriteId = powerupSprite.GetSpriteIdByName(GlobalReferences.POWERUP_HINT);
            // Any subscription from an earlier Hint setup is removed first, so each handler runs once.
            GameHudController.Instance.eventSubmitClicked -= new GameHudController.EventSubmitClicked_EventHandler(OnWordSubmittedEvent);
            GameDataController.Instance.eventGameBoardInitialized -= new GameDataController.EventGameBoardInitialized_EventHandler(OnGameBoardInitializedEvent);
            GameHudController.Instance.eventSubmitClicked += new GameHudController.EventSubmitClicked_EventHandler(OnWordSubmittedEvent);
            GameDataController.Instance.eventGameBoardInitialized += new GameDataController.EventGameBoardInitialized_EventHandler(OnGameBoardInitializedEvent);
        }
        else if (type == GlobalReferences.PowerupType.PowerupType_Star)
        {
            powerupSprite.spriteId = powerupSprite.GetSpriteIdByName(GlobalReferences.POWERUP_STAR);
        }

        countText.text = numCount.ToString();
        countTextBack.text = numCount.ToString();
        // Visuals are shown for every type except None. With a count of 0, the EnableInput(false)
        // below hides the count texts and icon again, while the button frame stays visible.
        countText.renderer.enabled = (type == GlobalReferences.PowerupType.PowerupType_None) ? false : true;
        countTextBack.renderer.enabled = (type == GlobalReferences.PowerupType.PowerupType_None) ? false : true;
        countText.Commit();
        countTextBack.Commit();
        powerupButtonSprite.renderer.enabled = (type == GlobalReferences.PowerupType.PowerupType_None) ? false : true;
        powerupSprite.renderer.enabled = (type == GlobalReferences.PowerupType.PowerupType_None) ? false : true;

        EnableInput(false);
    }

    protected override void Cleanup()
    {
        // Resetting type and count first makes the following disable hide the icon and count.
        powerupType = GlobalReferences.PowerupType.PowerupType_None;
        count = 0;

        OnDisableButtonEvent();

        base.Cleanup();
    }

    public override void EnableInput(bool enable)
    {
        if (enable)
        {
            // If any condition fails, nothing is changed, so the button keeps its previous state
            // rather than being disabled.
            if (GameInput_Controller.Instance.powerupButtonInputEnabled == true && count > 0)
            {
                // not hint mode
                if (powerupType != GlobalReferences.PowerupType.PowerupType_Hint || GameDataController.Instance.IsInHintMode() == false)
                {
                    // On an already enabled button, this refreshes the count and colours, while
                    // the base call returns without a change.
                    buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(GlobalReferences.LETTER_TILE_SPRITE);
                    countText.text = count.ToString();
                    countTextBack.text = count.ToString();
                    countText.color = Color.white;
                    countTextBack.color = Color.white;
                    countText.Commit();
                    countTextBack.Commit();
                    powerupSprite.color = Color.white;
                    countText.renderer.enabled = true;
                    countTextBack.renderer.enabled = true;
                    powerupSprite.renderer.enabled = true;

                    base.EnableInput(enable);
                }
            }
        }
        else
        {
            countText.color = Color.grey;
            countTextBack.color = Color.grey;
            powerupSprite.color = Color.grey;
            // The grey styling is reapplied on every disable call, even when the button is already
            // disabled.
            buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(GlobalReferences.GREY_TILE_SPRITE);

            // With no powerup or no uses left, the icon and counts are hidden, as happens after
            // Cleanup sets the type to None.
            if (powerupType == GlobalReferences.PowerupType.PowerupType_None || count == 0)
            {
                countText.renderer.enabled = false;
                countTextBack.renderer.enabled = false;
                powerupSprite.renderer.enabled = false;
            }
            
            base.EnableInput(enable);
        }
    }

    protected override void OnClick()
    {
        // A disabled button ignores clicks. With count 1, a click drops it to 0, updates both
        // texts and disables the button, which hides the count.
        if (_enabled == true && powerupType != GlobalReferences.PowerupType.PowerupType_None && count >= 0)
        {
            count--;
            countText.text = count.ToString();
            countTextBack.text = count.ToString();
            countText.Commit();
            countTextBack.Commit();

            if (count > 0)
            {
                OnEnableButtonEvent();
            }
            else
            {
                OnDisableButtonEvent();
            }

            // Raised after the count and state are updated; base.OnClick is not called, so this
            // click does not raise eventButtonClicked.
            if (eventPowerupClicked != null)
                eventPowerupClicked(this);
        }
    }

    void OnWordSubmittedEvent()
    {
        // Other powerup types stay usable across a word submission.
        if (powerupType == GlobalReferences.PowerupType.PowerupType_Hint)
        {
            OnDisableButtonEvent();
        }
    }

    void OnGameBoardInitializedEvent(int boardIndex, string scrambledWord, GlobalReferences.GameBoardType boardType, GlobalReferences.GameBoardCategory boardCategory)
    {
        // Goes through EnableInput, so the button still stays off while hint mode is active or
        // powerup input is blocked.
        if (count > 0 && powerupType == GlobalReferences.PowerupType.PowerupType_Hint)
        {
            OnEnableButtonEvent();
        }
    }
}
