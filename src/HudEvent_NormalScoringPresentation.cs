/*
 * Plays the HUD sequence that presents a word's score. Letter tiles copied from the score area
 * sweep from a start marker to an end marker while glowing. They then shatter and vanish as a "+N"
 * label pops in, switches to its final value and flies to an end marker, after which the event
 * ends and resets itself. StartEvent drives two chained coroutines, the first starting the second
 * after a fixed wait, and the score fields it stores are read again by the second to pick the
 * label text. Every duration is multiplied by GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
 * so raising that value stretches the whole sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudEvent_NormalScoringPresentation : HudEvent {
	/// <summary>
	/// Raised when the score label appears at its display position, in the same frame the letter
	/// tiles are hidden.
	/// </summary>
	public delegate void EventScoreDisplayStart_EventHandler();
	public event EventScoreDisplayStart_EventHandler eventScoreDisplayStart;
	
	/// <summary>
	/// Raised once the label has shown its final value, just before it starts flying to the end
	/// marker.
	/// </summary>
	public delegate void EventScoreDisplayEnd_EventHandler();
	public event EventScoreDisplayEnd_EventHandler eventScoreDisplayEnd;
	
	/// <summary>
	/// Seconds for the tile sweep: the sweep itself runs for 80% of this (0.32s at speed 1), and
	/// the wait factor sets the pause before the label stage (0.4 × 1.2 = 0.48s).
	/// </summary>
	public const float WORD_ANIMATE_IN_TIME					= 0.40f;
	public const float WORD_ANIMATE_IN_TIME_WAIT_FACTOR		= 1.2f;
	
	/// <summary>
	/// Seconds the label takes to scale and fade in, and the hold after its text switches; the hold
	/// before the switch is 1.5 times this.
	/// </summary>
	public const float SCORE_DISPLAY_TIME					= 0.30f;
	public const float SCORE_DISPLAY_TIME_WAIT_FACTOR		= 1.25f;
	public const float SCORE_ANIMATE_IN_TIME				= 0.5f;
	
	public bool completingScoringPresentation				= false;
	
	//-----------------------------------
	public int score						= 0;
	/// <summary>
	/// When positive, this is the amount shown after the label switches, and it takes priority over
	/// perfectScore.
	/// </summary>
	public int multiplierScore				= 0;
	/// <summary>
	/// Used for the label text only when multiplierScore is zero or negative and this is positive.
	/// </summary>
	public int perfectScore					= 0;
	
	public Vector3 originalScoringLetterTilesScale;
	
	Vector3 adjustedScoringLetterTilesScale;
	
	public GameObject scoringLetterTilesRoot;
	/// <summary>
	/// Markers whose local position and rotation are the two ends of the tile sweep.
	/// </summary>
	public GameObject scoringLetterTilesRootStartPos;
	public GameObject scoringLetterTilesRootEndPos;
	
	/// <summary>
	/// Tile helpers filled from the score area's tiles by index; the list must not be empty, since
	/// its count is a divisor in InitializeScoringLetterTiles.
	/// </summary>
	public List<HudEvent_HelperScoringLetterTiles> scoringLetterTiles;
	
	public tk2dTextMesh scoreLabel;
	/// <summary>
	/// Label markers: start is where the label and tile root park on reset, display is where the
	/// label pops in, and end gives the flight target and final scale.
	/// </summary>
	public GameObject scoreLabelStartPos;
	public GameObject scoreLabelDisplayPos;
	public GameObject scoreLabelEndPos;
	
	//---------------------------------------------
	// Use this for initialization on Start
	//---------------------------------------------
	protected override void Start() {
		base.Start();
		
		// Runs the reset once so the label and tiles start hidden before any event plays.
		ResetEvent();
	}
	
	//---------------------------------------------
	// Reset parameters for next event
	//---------------------------------------------
	public override void ResetEvent() {
		base.ResetEvent();
		
		//-----------------------------
		// Set initial alpha to clear
		//-----------------------------
		Color objColor = Color.white;
		// The label starts fully transparent and unrendered; the alpha tween and the renderer
		// switch in the second coroutine bring it back.
		objColor.a = 0.0f;
		scoreLabel.color		= objColor;
		scoreLabel.renderer.enabled		= false;
		
		//-------------------------------------------------
		// Reset gameObject position and display to false
		//-------------------------------------------------
		scoreLabelStartPos.active		= false;
		scoreLabelDisplayPos.active	= false;
		scoreLabelEndPos.active		= false;
		
		// The tile root parks at the label start marker; the sweep callback later overwrites its
		// position from the tile markers.
		scoringLetterTilesRoot.transform.localPosition		= scoreLabelStartPos.transform.localPosition;
		
		scoreLabel.transform.localPosition	= scoreLabelStartPos.transform.localPosition;
		
		ResetLetterTiles();
		
		// Clears any rotation and scale left over from a previous sweep or label tween.
		scoringLetterTilesRoot.transform.localRotation = Quaternion.Euler(Vector3.zero);
		scoringLetterTilesRoot.transform.localScale = Vector3.one;
		
		scoreLabel.transform.localScale		= Vector3.one;
	}
	
	//---------------------------------------------
	// Start triggering event effects
	//---------------------------------------------
	public virtual void StartEvent(int totalScore, int mScore, int pScore) {
		// The reset runs before base.StartEvent, so each event begins from the parked, hidden
		// state.
		ResetEvent();
		base.StartEvent();
		
		completingScoringPresentation = false;
		
		score								= totalScore;
		multiplierScore						= mScore;
		perfectScore						= pScore;
		
		// The first text shown is the total unless only a perfect bonus applies. For example,
		// total 30 with multiplier 10 shows "+30" here and "+10" later, while total 30 with
		// perfect 5 and no multiplier shows "+5" throughout.
		if (multiplierScore > 0) {
			scoreLabel.text = "+" + score.ToString();
			
		} else if (perfectScore > 0) {
			scoreLabel.text = "+" + (perfectScore).ToString();
			
		} else {
			scoreLabel.text = "+" + score.ToString();
		}
		
		//==================================
		// Start the animation sequence
		//==================================
		InitializeScoringLetterTiles();
		
		StartCoroutine(coAnimateInLetterTilesToDisplay());
	}
	
	//======================================================================
	// Animate letters
	//======================================================================
	protected virtual IEnumerator coAnimateInLetterTilesToDisplay() {
		//-----------------------------
		// PLAY ANIMATION SEQUENCE
		//-----------------------------
		iTween.ValueTo(gameObject, iTween.Hash("name", "NormalScoringPresentation",
											 "from", 0f,
											   "to", 1f,
											 "time", WORD_ANIMATE_IN_TIME * 0.8f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
										    "tween", iTween.EaseType.easeOutExpo,
										 "onupdate", "cbUpdateTweenScoreLetterTilesToDisplay"));
		
		// Glow and particles start together with the sweep; each tile gets the label's display
		// time and a 0.1s delay at speed 1.
		StartScoringPresentationLetterTiles(SCORE_DISPLAY_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 0.1f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		// The pause outlasts the 0.8-scaled sweep, so the tiles have settled at the end marker
		// before the label stage starts.
		yield return new WaitForSeconds(WORD_ANIMATE_IN_TIME * WORD_ANIMATE_IN_TIME_WAIT_FACTOR * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		AnimateInScoringLabelToScoreDisplay();
	}
	
	//----------------------------------------------
	protected virtual void cbUpdateTweenScoreLetterTilesToDisplay(float value) {
		// iTween feeds value from 0 to 1, and position and Euler rotation are interpolated
		// linearly between the markers, so 0.5 puts the root halfway. Because the raw Euler angles
		// are lerped, markers at 350° and 10° pass through 180° rather than 0°.
		Vector3 finalPosition = scoringLetterTilesRootEndPos.transform.localPosition - scoringLetterTilesRootStartPos.transform.localPosition;
			finalPosition = finalPosition * value;
		
		Vector3 finalRotation = scoringLetterTilesRootEndPos.transform.localRotation.eulerAngles - scoringLetterTilesRootStartPos.transform.localRotation.eulerAngles;
			finalRotation = finalRotation * value;
		
		scoringLetterTilesRoot.transform.localPosition = scoringLetterTilesRootStartPos.transform.localPosition + finalPosition;
		scoringLetterTilesRoot.transform.localRotation = Quaternion.Euler(scoringLetterTilesRootStartPos.transform.localRotation.eulerAngles + finalRotation);
	}
	
	//---------------------------------------------
	// Animate score to hit display
	//---------------------------------------------
	protected virtual void AnimateInScoringLabelToScoreDisplay() {
		// Starts the second stage; the subclass also calls it at the end of its own tile sequence.
		StartCoroutine(coAnimateInScoringLabelToScoreDisplay());
	}
	
	//------------------------------------------
	protected virtual IEnumerator coAnimateInScoringLabelToScoreDisplay() {
		//------------------------------
		// Housecleaning
		//------------------------------
		StartShatteringPresentationLetterTile();
		// The tiles start their shatter particles and are hidden in the same frame the label
		// appears.
		HideScoringLetterTiles();
		
		scoreLabel.transform.localPosition	= scoreLabelDisplayPos.transform.localPosition;
		// The label pops in at quarter size at the display marker, and the scale tween below grows
		// it to 1.5.
		scoreLabel.transform.localScale		= Vector3.one * 0.25f;
		scoreLabel.renderer.enabled		= true;
		
		if (eventScoreDisplayStart != null) {
			eventScoreDisplayStart();
		}
		
		//------------------------------
		// Tween scale and alpha
		//------------------------------
		iTween.ValueTo(scoreLabel.gameObject, iTween.Hash("name", "NormalScoringPresentation",
											            "from", 0.5f,
											              "to", 1.0f,
											            "time", SCORE_DISPLAY_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
											           "tween", iTween.EaseType.easeOutExpo,
											        "onupdate", "OnUpdateTweenAlpha"));
		
		// The alpha tween above starts at 0.5 rather than 0, so the label is half visible at once;
		// alpha and scale share the same duration and easing.
		iTween.ScaleTo(scoreLabel.gameObject, iTween.Hash("name", "NormalScoringPresentation",
											            "scale", Vector3.one * 1.5f,
											             "time", SCORE_DISPLAY_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
											            "tween", iTween.EaseType.easeOutExpo));
		
		// Holds the first value for 1.5 × SCORE_DISPLAY_TIME (0.45s at speed 1), past the end of
		// the 0.3s pop-in.
		yield return new WaitForSeconds(SCORE_DISPLAY_TIME * 1.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		// Switches to the final value: the multiplier amount if positive, otherwise the perfect
		// bonus, otherwise the total.
		if (multiplierScore > 0) {
			scoreLabel.text = "+" + multiplierScore.ToString();
		} else if (perfectScore > 0) {
			scoreLabel.text = "+" + perfectScore.ToString();
		} else {
			scoreLabel.text = "+" + score.ToString();
		}
		
		// Commit pushes the new text into the tk2d mesh so the change shows.
		scoreLabel.Commit();
		
		yield return new WaitForSeconds(SCORE_DISPLAY_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		if (eventScoreDisplayEnd != null) {
			eventScoreDisplayEnd();
		}
		
		// World position of the end marker, moved further left below for longer numbers.
		Vector3 targetPosition = scoreLabelEndPos.transform.position;
		
		// Parsing "+N" accepts the leading plus sign. For example, "+150" gives 150, which is over
		// 99, so the target moves 48 units left; values of 9 or less keep the marker's x.
		int deltaScore = int.Parse(scoreLabel.text);
		
		if (deltaScore > 999) {
			targetPosition.x -= 71.0f;
		} else if (deltaScore > 99) {
			targetPosition.x -= 48.0f;
		} else if (deltaScore > 9) {
			targetPosition.x -= 25.0f;
		}
		
		// The fade starts after 0.375s and lasts 0.125s, so it ends with the 0.5s scale tween and
		// the final wait.
		iTween.ValueTo(scoreLabel.gameObject, iTween.Hash("name", "NormalScoringPresentation",
											            "from", 1.0f,
											              "to", 0.0f,
											            "time", 0.125f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
											           "delay", 0.375f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
											           "tween", iTween.EaseType.easeOutExpo,
											        "onupdate", "OnUpdateTweenAlpha"));
		
		iTween.ScaleTo(scoreLabel.gameObject, iTween.Hash("name", "NormalScoringPresentation",
											            "scale", scoreLabelEndPos.transform.localScale,
											             "time", 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
											            "tween", iTween.EaseType.easeOutExpo));
		
		iTween.MoveTo(scoreLabel.gameObject, iTween.Hash("name", "NormalScoringPresentation",
											           "position", targetPosition,
											               "time", 0.45f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
											               "tween", iTween.EaseType.easeOutExpo));
		
		// Waits for the longest of the closing tweens before ending.
		yield return new WaitForSeconds(0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		// EndEvent, hiding and ResetEvent run in this order, which returns the label and tiles to
		// their start state for the next StartEvent.
		EndEvent();
		
		scoreLabel.renderer.enabled		= false;
		
		ResetEvent();
	}
	
	protected virtual void InitializeScoringLetterTiles() {
		// The number of tiles to show is the length of the current written word.
		int tileCount = GameDataController.Instance.wwGameData.current_written_word.Length;
		int scoringTileCount = scoringLetterTiles.Count;
		
		adjustedScoringLetterTilesScale.x = originalScoringLetterTilesScale.x * (tileCount / scoringLetterTiles.Count);
		adjustedScoringLetterTilesScale.y = originalScoringLetterTilesScale.y * (tileCount / scoringLetterTiles.Count);
		adjustedScoringLetterTilesScale.z = originalScoringLetterTilesScale.z * (tileCount / scoringLetterTiles.Count);
		
		//-----------------------------------------------
		for (int i=0; i < scoringLetterTiles.Count; i++) {
			// Helper i copies score area tile i for each letter, and helpers past the word's
			// length are hidden; a 4-letter word with 7 helpers hides helpers 4 to 6.
			if (i < tileCount) {
				scoringLetterTiles[i].Initialize(ScoreAreaController.Instance.GetScoreAreaTileByIndex(i));
			} else if (i < scoringTileCount) {
				scoringLetterTiles[i].HideLetterTile();
			}
		}
	}
	
	/// <summary>
	/// Every helper gets the glow and scoring particles, including those hidden for a shorter word.
	/// </summary>
	protected virtual void StartScoringPresentationLetterTiles(float launchTime, float launchTimeDelay) {
		for (int i=0; i < scoringLetterTiles.Count; i++) {
			scoringLetterTiles[i].GlowLetterTile(launchTime, launchTimeDelay);
			scoringLetterTiles[i].EnableScoringPresentationParticles();			
		}
	}
	
	protected virtual void StartShatteringPresentationLetterTile() {
		for (int i=0; i < scoringLetterTiles.Count; i++) {
			scoringLetterTiles[i].EnableShatteringPresentationParticles();
		}
	}
	
	protected virtual void HideScoringLetterTiles() {
		for (int i=0; i < scoringLetterTiles.Count; i++) {
			scoringLetterTiles[i].HideLetterTile();
		}
	}
	
	/// <summary>
	/// Called from ResetEvent, so every helper returns to its initial state between events.
	/// </summary>
	protected virtual void ResetLetterTiles() {
		//-----------------------------------------------
		// Reset score letter tiles
		//-----------------------------------------------
		for (int i=0; i < scoringLetterTiles.Count; i++) {
			scoringLetterTiles[i].Reset();
		}
	}
}
