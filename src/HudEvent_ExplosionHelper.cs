/*
 * Plays a list of particle emitters together and, after a fixed half second, raises
 * onExplosionComplete with itself as the argument, so one handler can tell several helpers apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudEvent_ExplosionHelper : MonoBehaviour
{
    public delegate void OnExplosionComplete_EventHandler(HudEvent_ExplosionHelper explosions);
    public event OnExplosionComplete_EventHandler onExplosionComplete;

    public List<ParticleSystem> explosionEmitters;

    void Awake()
    {
        for(int i = 0; i < explosionEmitters.Count; i++)
        {
            // Emitters start stopped so that none plays before Explode.
            explosionEmitters[i].Stop();
        }        
    }

    public void Reset()
    {
        
    }

    public void Explode()
    {
        StartCoroutine(coExplode());
    }

    private IEnumerator coExplode()
    {
        for(int i = 0; i < explosionEmitters.Count; i++)
        {
            // Calling Stop before Play restarts an emitter still running from an earlier
            // explosion.
            explosionEmitters[i].Stop();
            explosionEmitters[i].Play();
        }     

        yield return new WaitForSeconds(0.5f);

        if(onExplosionComplete != null)
            onExplosionComplete(this);
    }
}
