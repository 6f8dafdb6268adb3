/*
 * Runs a one-shot effect. StartEffect enables the start emitter and either plays animationName on
 * animationObject or, without an animation object, starts a wait of effectTimer seconds. Update
 * polls each frame until the animation stops or the wait ends. It then sends messageFunction to
 * messageTarget and calls EndEffect. EndEffect clears and disables both emitters, stops and
 * deactivates the animation object and raises eventEffectEnded.
 */
using UnityEngine;
using System.Collections;

public class EffectHelper : MonoBehaviour {

	public delegate void EventEffectEnded_EventHandler();
	public event EventEffectEnded_EventHandler eventEffectEnded;

	public GameObject
		animationObject;
	public string
		animationName;

	public ParticleEmitter
		startEmitter,
		endEmitter;
	
	/// <summary>
	/// The default of -1 starts no timer, so without an animationObject the effect runs until
	/// EndEffect is called directly.
	/// </summary>
	public float effectTimer = -1f;

	public GameObject 
		messageTarget;
	public string 
		messageFunction;

	private bool
		_timerEnded = false,
		_animationPlaying = false,
		_animationStarted = false;

	void Start () {
		
		if(startEmitter != null) {
			startEmitter.enabled = false;
		}
		
		if(endEmitter != null) {
			endEmitter.enabled = false;
		}
	}
	
	IEnumerator coEffectWait() {
		
		yield return new WaitForSeconds(effectTimer);
		
		_timerEnded = true;
	}

	void Update() {

		if(_animationStarted) {
			// With an animationObject, the first frame its animation is not playing ends the
			// effect.
			if((animationObject != null && !animationObject.animation.isPlaying) || _timerEnded) {
				_timerEnded = false;
				
				if(messageTarget != null) {
					messageTarget.SendMessage(messageFunction, SendMessageOptions.DontRequireReceiver);
				}
				
				EndEffect();
			}
		}
	}

	public void StartEffect() {
		
		// Calls while an effect is running are ignored; it must end before it can restart.
		if(!_animationStarted) {
			_animationStarted = true;
			
			if(startEmitter != null) {
				startEmitter.enabled = true;
			}
			
			if(endEmitter != null) {
				endEmitter.enabled = false;
			}
			
			if(animationObject != null) {
				if(!animationObject.gameObject.active) {
					animationObject.SetActiveRecursively(true);
				}
				animationObject.animation.Play(animationName);
			} else {
				if(effectTimer > 0f) {
					_timerEnded = false;
					StartCoroutine(coEffectWait());
				}
			}
		}
	}
	
	public void EndEffect() {
		
		// Once ended, repeat calls do nothing, so eventEffectEnded fires once per run.
		if(_animationStarted || _animationPlaying) {
			
			_animationPlaying = false;
			_animationStarted = false;
			
			if(startEmitter != null) {
				startEmitter.ClearParticles();
				startEmitter.enabled = false;
			}
			
			if(endEmitter != null) {
				endEmitter.ClearParticles();
				endEmitter.enabled = false;
			}
			
			if(animationObject != null) {
				animationObject.animation.Stop();
			}
			
			if(animationObject != null && animationObject.gameObject.active) {
				animationObject.SetActiveRecursively(false);
			}
			
			if(eventEffectEnded != null) {
				eventEffectEnded();
			}
		}
	}
}
