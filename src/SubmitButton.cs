/*
 * Keeps the submit button's enabled state and effects in step with the word being built. Letter
 * entry, deletion, removal from the score area, clearing and pass each send the new word through
 * CheckWord. CheckWord disables the button on an empty word and otherwise passes on whether the
 * dictionary knows the word. EnableInput then applies gating from the input controller, hint mode
 * and an optional word or length target, and sets the button sprite and checkmark.
 * InitializeSubmitButtonEffects chooses between the glow alone and glow plus particles by
 * comparing the written word's length with the scrambled word's.
 */
using UnityEngine;

public class SubmitButton : GameHudButton
{    
    // Submit button particle effects ---------
    public ParticleSystem checkmarkParticles;
    public ParticleSystem submitButtonParticles;

    public tk2dSprite checkmarkSprite;
    public tk2dSprite checkmarkGlowSprite;
    public tk2dSprite submitButtonGlowSprite;

    public delegate void EventWordTargetHit_EventHandler();
    public event EventWordTargetHit_EventHandler eventWordTargetHit;
    
    /// <summary>
    /// Set by either SetWordTarget or SetWordLengthTarget; while it is true, EnableInput changes
    /// nothing until the target is met.
    /// </summary>
    private bool wordTargetEnabled = false;
    /// <summary>
    /// -1 means no length target; EnableInput only compares lengths when this value is positive.
    /// </summary>
    private int wordTargetLength = -1;
    private string wordTarget = string.Empty;

	/**********************
     * monoES
    ***********************/
    protected override void Start()
    {
        updateColor = false;

        // The button starts with no target, no glow and no particles.
        ClearWordTarget();
        ResetButtonEnabledEffect();
        ResetPerfectWordEffect();
        
        base.Start();
    }

	/**********************
     * GameEventES
    ***********************/
    protected override void cbInitializeCoreGameControllers()
    {
        // Subscribed once the core controllers exist, so every letter change re-checks the word.
        GameHudController.Instance.eventPassClicked += OnPassClickedEvent;

        GameDataController.Instance.eventLetterEntered += OnLetterEnteredEvent;
        GameDataController.Instance.eventLetterRemovedFromScoreArea += OnLetterRemovedFromScoreAreaEvent;
        GameDataController.Instance.eventLetterDeleted += OnLetterDeletedEvent;
        GameDataController.Instance.eventLettersCleared += OnLettersClearedEvent;

        base.cbInitializeCoreGameControllers();
    }
    
    protected override void cbInitializeGameSessionData()
    {
        ClearWordTarget();
        ResetButtonEnabledEffect();
        ResetPerfectWordEffect();
        // A new session starts with the button disabled until a valid word is built.
        EnableInput(false);

        base.cbInitializeGameSessionData();
    }
    
    protected override void OnClick()
    {
        // Disable the button when the submit button is pressed
        OnDisableButtonEvent();
        
        base.OnClick();
    }
    
    private void OnLetterEnteredEvent(GameBoardSetupPiece setupPiece, string newWord)
    {
        CheckWord(newWord);
    }

    private void OnLetterDeletedEvent(string newWord)
    {
        CheckWord(newWord);

        // The word was at the full scrambled length before this deletion, so the full-word
        // particles stop; with a six-letter scrambled word, deleting down to five letters triggers
        // this.
        if (newWord.Length + 1 == GameDataController.Instance.wwGameData.current_scrambled_word.Length)
            GameHudController.Instance.submitButton.ResetPerfectWordEffect();
    }

    private void OnLetterRemovedFromScoreAreaEvent(string newWord)
    {
        CheckWord(newWord);

        // The same full-length check, after a letter leaves the score area.
        if (newWord.Length + 1 == GameDataController.Instance.wwGameData.current_scrambled_word.Length)
            GameHudController.Instance.submitButton.ResetPerfectWordEffect(); 
    }

    private void OnLettersClearedEvent()
    {
        CheckWord(string.Empty);
    }

    private void OnPassClickedEvent()
    {
        CheckWord(string.Empty);
    }

	/**********************
     * Others
    ***********************/
    private void CheckWord(string newWord)
    {
        // An empty word disables the button directly, with no dictionary lookup.
        if (newWord == string.Empty)
        {
            OnDisableButtonEvent();
            return;
        }

        bool doesWordExist = WordDictionary.Instance.DoesWordExist(newWord);
        // The lookup result only picks the branch in EnableInput; true does not mean the button
        // ends up enabled.
        EnableInput(doesWordExist);
    }

    // Enables input for the submit button and updates the checkmark and button sprites
    public override void EnableInput(bool enable)
    {
        // Disabling always runs, whatever the input controller flag says.
        if (enable == false)
        {
            ResetButtonEnabledEffect();
            ResetPerfectWordEffect();

            checkmarkSprite.renderer.enabled = false;

            // Make sure the submit button is back to its normal state
            buttonSprite.color = Color.white;
            buttonSprite.spriteId = buttonSprite.GetSpriteIdByName("SubmitButtonDisabled");

            base.EnableInput(false);
        }
        else if (GameInput_Controller.Instance.submitButtonInputEnabled)
        {
            // Enable input if the player is hinting and has the right number of letters
            bool gameInHintMode = GameDataController.Instance.IsInHintMode();
            // The enable branch re-reads the written word from game data instead of using the word
            // passed to CheckWord.
            string currentWrittenWord = GameDataController.Instance.wwGameData.current_written_word;

            // The lookup is done once and used by whichever branch below applies.
            bool doesWordExist = WordDictionary.Instance.DoesWordExist(currentWrittenWord);
            // In hint mode the button changes only when the word reaches the scrambled length; a
            // shorter word returns and leaves the previous state in place.
            if (gameInHintMode)
            {
                if (currentWrittenWord.Length == GameDataController.Instance.wwGameData.current_scrambled_word.Length)
                {
                    UpdateSubmitButtonSprite(doesWordExist);
                    base.EnableInput(doesWordExist);
                }
                return;
            }

            // Tell interested parties that something has happened
            if (wordTargetEnabled)
            {
                // The target is met by an exact word match, or by a word at least as long as a set
                // length target; for example, a length target of 4 is met by a four- or
                // five-letter word. Otherwise nothing changes.
                if (currentWrittenWord == wordTarget || (wordTargetLength > 0 && currentWrittenWord.Length >= wordTargetLength))
                {
                    if (eventWordTargetHit != null)
                    {
                        // Raised each time EnableInput(true) finds the target met, so further
                        // letters can raise it more than once.
                        eventWordTargetHit();
                    }

                    UpdateSubmitButtonSprite(doesWordExist);
                    base.EnableInput(doesWordExist);
                }

                return;
            }

            // When no mode applies, the dictionary result alone sets the sprite and input.
            UpdateSubmitButtonSprite(doesWordExist);
            base.EnableInput(doesWordExist);
        }
    }

    #region UTILITY
    /// <summary>
    /// A valid word shows the checkmark and the active sprite; an invalid one hides the checkmark
    /// and shows the disabled sprite. This method does not change input.
    /// </summary>
    public void UpdateSubmitButtonSprite(bool doesWordExist)
    {
        if (doesWordExist)
        {
            checkmarkSprite.renderer.enabled = true;

            buttonSprite.spriteId = buttonSprite.GetSpriteIdByName("SubmitButton");
        }
        else
        {
            checkmarkSprite.renderer.enabled = false;
            
            buttonSprite.spriteId = buttonSprite.GetSpriteIdByName("SubmitButtonDisabled");
        }
    }

    public void SetWordTarget(string word)
    {
        wordTarget = word;
        // Setting either target turns on target mode, and only ClearWordTarget turns it off.
        wordTargetEnabled = true;
    }

    public void SetWordLengthTarget(int length)
    {
        wordTargetLength = length;
        wordTargetEnabled = true;
    }

    public void ClearWordTarget()
    {
        wordTarget = string.Empty;
        wordTargetLength = -1;
        wordTargetEnabled = false;
    }

	public void InitializeSubmitButtonEffects()
	{
		// _enabled comes from the base class; when it is false, both effects are cleared.
		if (_enabled)
		{
			string currentWrittenWord = GameDataController.Instance.wwGameData.current_written_word;
			bool doesWordExist = WordDictionary.Instance.DoesWordExist(currentWrittenWord);
			// A word shorter than the scrambled word gets the glow only; a word at full length or
			// longer also plays the particles.
			if (currentWrittenWord.Length < GameDataController.Instance.wwGameData.current_scrambled_word.Length)
			{
				ResetPerfectWordEffect();
				InitializeButtonEnabledEffect();
			}
			else
            {
				InitializePerfectWordEffect();
            }
		}
		else
		{
			ResetButtonEnabledEffect();
			ResetPerfectWordEffect();
		}
	}

    public void InitializeButtonEnabledEffect()
    {
        // Stop the glow
        iTween.Stop(submitButtonGlowSprite.gameObject);
        iTween.Stop(checkmarkGlowSprite.gameObject);

        // Alpha starts at 0 so the sprites are enabled but invisible and the tweens fade them in.
        Color color = Color.white;
        color.a = 0f;

        submitButtonGlowSprite.color = color;
        submitButtonGlowSprite.renderer.enabled = true;

        checkmarkGlowSprite.color = color;
        checkmarkGlowSprite.renderer.enabled = true;

        // Each glow fades to 0.6 alpha over 0.5, holds until 0.7, then fades out over 0.5, ending
        // at 1.2; all times are scaled by the animation speed. The two sprites run the same pair
        // in parallel.
        iTween.ValueTo(submitButtonGlowSprite.gameObject, iTween.Hash(
            "name", "submitButtonGlow",
            "from", 0.0f,
            "to", 0.6f,
            "time", 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
            "tween", iTween.EaseType.easeInExpo,
            "onupdate", "OnUpdateTweenAlpha"
        ));

        iTween.ValueTo(submitButtonGlowSprite.gameObject, iTween.Hash(
            "name", "submitButtonGlow",
            "from", 0.6f,
            "to", 0.0f,
            "time", 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
            "delay", 0.7f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
            "tween", iTween.EaseType.easeOutExpo,
            "onupdate", "OnUpdateTweenAlpha"
        ));

        iTween.ValueTo(checkmarkGlowSprite.gameObject, iTween.Hash(
            "name", "submitButtonGlow",
            "from", 0.0f,
            "to", 0.6f,
            "time", 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
            "tween", iTween.EaseType.easeInExpo,
            "onupdate", "OnUpdateTweenAlpha"
        ));

        iTween.ValueTo(checkmarkGlowSprite.gameObject, iTween.Hash(
            "name", "submitButtonGlow",
            "from", 0.6f,
            "to", 0.0f,
            "time", 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
            "delay", 0.7f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
            "tween", iTween.EaseType.easeOutExpo,
            "onupdate", "OnUpdateTweenAlpha"
        ));
    }

    public void ResetButtonEnabledEffect()
    {
        iTween.Stop(submitButtonGlowSprite.gameObject);
        iTween.Stop(checkmarkGlowSprite.gameObject);

        submitButtonGlowSprite.renderer.enabled = false;
        checkmarkGlowSprite.renderer.enabled = false;
    }

    public void InitializePerfectWordEffect()
    {
        submitButtonParticles.Play();
        checkmarkParticles.Play();
    	// Particles plus the same glow used for a merely enabled button.
    	InitializeButtonEnabledEffect();
    }

    public void ResetPerfectWordEffect()
    {
        // false stops only these systems, not any child systems.
        checkmarkParticles.Stop(false);
        submitButtonParticles.Stop(false);
    }
    #endregion UTILITY
}
