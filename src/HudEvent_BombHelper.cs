/*
 * Drives one pooled bomb visual. Awake caches its scale and hides it, StartBomb shows the sprite
 * and turns on both smoke emitters, and Reset undoes that. OnArrivedAtTargetEvent relays the end
 * of a move as the onArrivedAtTarget event.
 */
using UnityEngine;

public class HudEvent_BombHelper : MonoBehaviour 
{
    public delegate void OnArrivedAtTarget_EventHandler(HudEvent_BombHelper bomb);
    public event OnArrivedAtTarget_EventHandler onArrivedAtTarget;

    //////////////////
    public tk2dSprite bombSprite;
    public ParticleEmitter smokeEmitter;
    public ParticleEmitter smokeFireEmitter;
    
    public Vector3 originalScale;

    private void Awake()
    {
        originalScale = gameObject.transform.localScale;

        bombSprite.renderer.enabled = false;
        smokeEmitter.emit = false;
        smokeFireEmitter.emit = false;
    }

    public void Reset()
    {
        gameObject.transform.localScale = originalScale;

        bombSprite.renderer.enabled = false;
        smokeEmitter.emit = false;
        smokeFireEmitter.emit = false;
    }

    public void StartBomb()
    {
        smokeEmitter.emit = true;
        smokeFireEmitter.emit = true;
        bombSprite.renderer.enabled = true;
    }

    /// <summary>
    /// Called by name when a tween on this object sends its oncomplete message, as the bomb flight
    /// does.
    /// </summary>
    private void OnArrivedAtTargetEvent()
	{
        if (onArrivedAtTarget != null)
        {
            onArrivedAtTarget(this);
        }
	}
}
