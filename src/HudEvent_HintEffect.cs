using UnityEngine;
using System.Collections;

// Will interrupt any currently running score presentations that
// are pending; will disallow incoming score events from taking effect.
// VERY important this is active if player clicks powerup.
public class HudEvent_HintEffect : HudEvent {
    bool effectStarted = false;
    bool effectRunning = false;
    
    protected override void Awake() {
    }
    
    public override void ResetEvent() {
        base.ResetEvent();
    }
    
    public override void StartEvent() {
        base.StartEvent();
        
        // Both flags are set before the coroutine starts, so an InterruptEffect arriving in the
        // same frame still stops it.
        effectStarted = true;
        effectRunning = true;
                
        // Disable input from the Player!
        GameInput_Controller.Instance.EnableInput(GlobalReferences.InputControllerType.Input_All, false, false, string.Empty);

        // Clear the current cursor highlighted letters for the characters
        GameDataController.Instance.cbLettersClearedEvent();
        
        // Show the hint text on the Score Area
        ScoreAreaController.Instance.ShowHintedWord();
        
        // Start the hint event!
        StartCoroutine(coHintEffect());
    }
    
    public void InterruptEffect() {
        // If any effects are running, kill those effects
        if (effectRunning) {
            // No more effects
            effectRunning = false;
            
            // StopCoroutine by name only stops coroutines that were started by name; the loop also
            // checks effectRunning on every letter, so clearing the flag is what reliably ends it.
            StopCoroutine("coHintEffect");
            EndEvent();
        }
    }
    
    IEnumerator coHintEffect() {       
        // Setup effect to start!
        effectRunning = true;

        // Get the current word
        string currentWord = GameDataController.Instance.wwGameData.original_word;
        
        // Set the database to let it know the Hint is activated
        // For Stats purposes, hinting is considered using a Powerup
        GameDataController.Instance.wwGameData.powerup_hint_activated = 1;
        
        yield return new WaitForSeconds(0.2f);
        
        tk2dButton letterTileButton = null;
        int i = 0;
        for (i = 0; i < currentWord.Length; i++) {
            if (effectRunning) {
                // Each letter of the word is looked up as a one-character string and clicked,
                // which spells the word out on the board one tile per step.
                letterTileButton = GameBoardController.Instance.GetLetterTileTk2dButtonFromCharacter(currentWord[i].ToString());
                // The override is cleared first so the simulated click goes through while player
                // input is disabled.
                letterTileButton.disableOverride = false;
                letterTileButton.OnClickedEvent();
                yield return new WaitForSeconds(0.2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
            }
        }
             
        // Input is only re-enabled on a normal finish; after an interrupt, whoever interrupted
        // must restore input.
        if (effectRunning) {
            // Enable input from the Player!
            yield return new WaitForSeconds(0.2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
            GameInput_Controller.Instance.EnableInput(GlobalReferences.InputControllerType.Input_All, true, false, string.Empty);  
                      
            EndEvent();
        }
    }
}
