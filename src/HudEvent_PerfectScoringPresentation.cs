/*
 * Extends the scoring presentation for perfect words by running a bonus-arrow sequence before the
 * shared label stage. Its tile coroutine keeps the same sweep and glow, then slides the bonus line
 * onscreen, flashes the glowing lines and fades in the perfect text. After a pause it stops the
 * glow, moves the arrow offscreen and hands off to AnimateInScoringLabelToScoreDisplay. A tween on
 * this object's own GameObject calls OnBonusLineFlashSequenceDisplayed when the flash ends, and
 * that starts a looping glow pulse which only StartBonusLineHidePresentation stops. ResetEvent
 * also hides these sprites and puts the arrow parts back in place.
 */
using UnityEngine;
using System.Collections;

public class HudEvent_PerfectScoringPresentation : HudEvent_NormalScoringPresentation {
	//-----------------------------------
	protected bool animatedPerfectArrow						= false;
	
	public GameObject bonusArrowRoot;
	/// <summary>
	/// Markers whose world positions are the arrow's hidden and shown places; the bonus line starts
	/// at the offscreen one and slides to the onscreen one.
	/// </summary>
	public GameObject bonusArrowOffscreen;
	public GameObject bonusArrowOnscreen;
	
	public tk2dTextMesh perfectTextLabel;
	public tk2dSlicedSprite bonusLine;
	public tk2dSlicedSprite glowingBonusLines;
	
	public override void ResetEvent() {
		// The base reset runs first, parking the label and tiles before the bonus sprites are
		// cleared.
		base.ResetEvent();
		
		//-----------------------------
		// Set initial alpha to clear
		//-----------------------------
		Color objColor = Color.white;
		objColor.a						= 0.0f;
		perfectTextLabel.color			= objColor;
		bonusLine.color					= objColor;
		glowingBonusLines.color			= objColor;

		// The sprites are both transparent and unrendered; each animate-in method turns the
		// renderer on before fading it up.
		perfectTextLabel.renderer.enabled		= false;
		bonusLine.renderer.enabled		= false;
		glowingBonusLines.renderer.enabled		= false;
		
		ResetBonusLines();
	}
	
	//======================================================================
	// Animate letters
	//======================================================================
	protected override IEnumerator coAnimateInLetterTilesToDisplay() {
		//-----------------------------
		// PLAY ANIMATION SEQUENCE
		//-----------------------------
		iTween.ValueTo(gameObject, iTween.Hash("name", "NormalScoringPresentation",
											 "from", 0f,
											   "to", 1f,
											 "time", WORD_ANIMATE_IN_TIME * 0.8f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
										    "tween", iTween.EaseType.easeOutExpo,
										 "onupdate", "cbUpdateTweenScoreLetterTilesToDisplay"));
		
		// Same sweep and glow as the base sequence; the bonus line then slides in over the first
		// 0.2s at speed 1.
		StartScoringPresentationLetterTiles(SCORE_DISPLAY_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 0.1f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		StartBonusLineAnimateInPresentation(0.2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 0.0f);
		
		yield return new WaitForSeconds(0.2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		// The flash starts once the slide has finished.
		StartBonusLineFlashPresentation(0.1f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 0.0f);
		
		yield return new WaitForSeconds(0.1f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		// The perfect text appears 0.3s in and fades up over 0.1s.
		perfectTextLabel.renderer.enabled				= true;
		
		iTween.ValueTo(perfectTextLabel.gameObject, iTween.Hash("name", "iTweenMultiplierEvent",
											 "from", 0f,
											   "to", 1f,
											 "time", 0.1f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
										    "tween", iTween.EaseType.easeInExpo,
										 "onupdate", "OnUpdateTweenAlpha"));
		
		// Holds for WORD_ANIMATE_IN_TIME (0.4s at speed 1), so the label stage begins 0.7s after
		// the start, against 0.48s in the base sequence.
		yield return new WaitForSeconds(WORD_ANIMATE_IN_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);
		
		// The glow is stopped before the hand-off; otherwise the pingPong pulse started after the
		// flash would keep looping.
		StartBonusLineHidePresentation();
		AnimateInScoringLabelToScoreDisplay();
	}
	
	protected virtual void StartBonusLineAnimateInPresentation(float time, float delay) {
		bonusLine.renderer.enabled = true;
		
		iTween.ValueTo(bonusLine.gameObject, iTween.Hash("name", "iTweenMultiplierEvent",
										 "from", 0f,
										   "to", 1f,
										 "time", time,
										"delay", delay,
										 "tween", iTween.EaseType.easeInExpo,
									  "onupdate", "OnUpdateTweenAlpha"));
		
		// The line moves in world space from where ResetBonusLines placed it to the onscreen
		// marker.
		iTween.MoveTo(bonusLine.gameObject, iTween.Hash("name", "NormalScoringPresentation",
											"position", bonusArrowOnscreen.transform.position,
											      "time", time,
											      "tween", iTween.EaseType.easeOutExpo));
	}
	
	protected virtual void StartBonusLineFlashPresentation(float time, float delay) {
		glowingBonusLines.renderer.enabled = true;
		
		iTween.ValueTo(glowingBonusLines.gameObject, iTween.Hash("name", "iTweenMultiplierEvent",
										 "from", 0f,
										   "to", 1f,
										 "time", time,
										"delay", delay,
										 "tween", iTween.EaseType.easeInExpo,
									  "onupdate", "OnUpdateTweenAlpha"));
		
		// This tween on the component's own GameObject runs with the same timing as the glow fade,
		// and its oncomplete calls OnBonusLineFlashSequenceDisplayed when the flash ends.
		iTween.ValueTo(gameObject, iTween.Hash("name", "iTweenMultiplierEvent",
										 "from", 0f,
										   "to", 1f,
										 "time", time,
										"delay", delay,
										 "tween", iTween.EaseType.easeInExpo,
									  "onupdate", "OnUpdateTweenAlpha",
								   "oncomplete", "OnBonusLineFlashSequenceDisplayed"));
	}
	
	protected virtual void OnBonusLineFlashSequenceDisplayed() {

		// Restores the score label to opaque white in place of the transparent color set by
		// ResetEvent; its renderer stays off until the base label stage.
		scoreLabel.color = Color.white;
		
		// The glow dims from full to half over 0.2s, then after a 0.1s delay a pingPong tween
		// pulses it between 0.5 and 0.75 until stopped.
		iTween.ValueTo(glowingBonusLines.gameObject, iTween.Hash("name", "iTweenMultiplierEvent",
											 "from", 1f,
											   "to", 0.5f,
											 "time", 0.2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
											 "tween", iTween.EaseType.easeInExpo,
										  "onupdate", "OnUpdateTweenAlpha"));
		
		iTween.ValueTo(glowingBonusLines.gameObject, iTween.Hash("name", "iTweenMultiplierEvent",
											 "from", 0.5f,
											   "to", 0.75f,
											 "time", 0.2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
											"delay", 0.1f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
											 "tween", iTween.EaseType.easeOutExpo,
										     "loopType", "pingPong",
										  "onupdate", "OnUpdateTweenAlpha"));
	}
	
	protected virtual void StartBonusLineHidePresentation() {
		// iTween.Stop removes every tween on the glowing lines, including the looping pulse.
		iTween.Stop(glowingBonusLines.gameObject);
		
		iTween.MoveTo(bonusArrowRoot, iTween.Hash("name", "NormalScoringPresentation",
									  	        "position", bonusArrowOffscreen.transform.position,
										              "time", 0.45f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
										              "tween", iTween.EaseType.easeOutExpo));
	}
	
	protected virtual void ResetBonusLines() {
		// The arrow root returns onscreen while the bonus line waits at the offscreen marker,
		// ready for the next slide-in.
		bonusArrowRoot.transform.position = bonusArrowOnscreen.transform.position;
		
		bonusLine.transform.position = bonusArrowOffscreen.transform.position;
	}
}
