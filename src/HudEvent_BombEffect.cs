/*
 * Launches three pooled bombs toward the first three used board slots, then recycles them and
 * pooled explosions. SetupBombEffect fixes the launch point. StartEvent moves each bomb from
 * availableBombs to usedBombs while it schedules that bomb's flight. OnBombArrivedAtTargetEvent,
 * given a bomb that has landed, places an explosion at its position, raises onBombExploded and
 * returns the bomb to the pool. ResetEvent drains both used lists back into their available lists
 * before the base reset runs. ScaleSprite pops in one idle sprite from a list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HudEvent_BombEffect : HudEvent
{
    public delegate void OnBombExploded_EventHandler(Vector3 position);
    public event OnBombExploded_EventHandler onBombExploded;

    //////////////////

    public List<HudEvent_BombHelper> availableBombs;
    /// <summary>
    /// Bombs taken from availableBombs by StartEvent; ResetEvent and OnBombArrivedAtTargetEvent
    /// hand them back.
    /// </summary>
    private List<HudEvent_BombHelper> usedBombs = new List<HudEvent_BombHelper>();

    public List<HudEvent_ExplosionHelper> availableExplosions;
    /// <summary>
    /// Explosions taken by OnBombArrivedAtTargetEvent go back to availableExplosions only in
    /// ResetEvent, so the available pool must hold one explosion per bomb that lands between
    /// resets.
    /// </summary>
    private List<HudEvent_ExplosionHelper> usedExplosions = new List<HudEvent_ExplosionHelper>();

    public Vector3 launchPos;

    public GameObject offscreenObj;

    protected override void Awake()
    {
    }

    public override void ResetEvent()
    {
        // The i--, i++ pair leaves i at 0, so each pass moves the head item and the loop ends once
        // the list is empty; with three used bombs it runs three times.
        for (int i = 0; i < usedBombs.Count; i--, i++)
        {
            HudEvent_BombHelper bomb = usedBombs[i];
            availableBombs.Add(bomb);
            usedBombs.Remove(bomb);
        }

        // Same draining loop, for explosions.
        for (int i = 0; i < usedExplosions.Count; i--, i++)
        {
            HudEvent_ExplosionHelper explosion = usedExplosions[i];
            availableExplosions.Add(explosion);
            usedExplosions.Remove(explosion);
        }

        // The base reset comes last; it clears running and stops tweens on this object only, while
        // the bomb tweens live on the bombs' own objects.
        base.ResetEvent();
    }

    protected void OnBombArrivedAtTargetEvent(HudEvent_BombHelper bomb)
    {
        // Takes the head of the explosion pool; an empty availableExplosions throws here.
        HudEvent_ExplosionHelper explosion = availableExplosions[0];
        availableExplosions.Remove(explosion);
        usedExplosions.Add(explosion);

        explosion.gameObject.transform.position = bomb.gameObject.transform.position;
        explosion.Explode();

        if (onBombExploded != null)
        {
			// Reports the bomb's position before the bomb is moved away below.
			onBombExploded( bomb.transform.position );
        }
        
        //Move bomb off screen
        bomb.gameObject.transform.position = gameObject.transform.position;
        // Reset restores the bomb's root scale, hides its sprite and stops both smoke emitters, so
        // the bomb is idle when it returns to the pool.
        bomb.Reset();

        usedBombs.Remove(bomb);
        availableBombs.Add(bomb);
    }

    public void SetupBombEffect(Vector3 origin)
    {
        // Keeps this object's z and takes x and y from origin; for example, origin (3, 4, 9) with
        // this object at z 5 gives a launch point of (3, 4, 5).
        launchPos = gameObject.transform.position;
        launchPos.x = origin.x;
        launchPos.y = origin.y;
    }

    public override void StartEvent()
    {
        // The base call comes first so onStart listeners run before any bomb is scheduled.
        base.StartEvent();

        float totalDelay = 0.0f;
        // Needs at least three bombs in availableBombs; each pass takes the head, so a shorter
        // pool throws at index 0.
        for (int i = 0; i < 3; i++)
        {
            HudEvent_BombHelper bomb = availableBombs[0];

            // Bomb i targets the i-th used slot counted from the left.
            Vector3 dest = PreviewGameBoardController.Instance.GetUsedSlotPosFromLeft(i);

            bomb.gameObject.transform.position = launchPos;
            bomb.bombSprite.transform.position = launchPos;
            // Keeps the destination at the launch depth so the flight stays in one plane.
            dest.z = launchPos.z;

            bomb.StartBomb();

            // The paired MoveBy calls push the sprite by the arch amount in the first half of the
            // flight and back by the same amount in the second half, so their net displacement is
            // zero at arrival.
            iTween.MoveBy(bomb.bombSprite.gameObject, iTween.Hash(
                "x", GlobalReferences.EFFECT_BOMB_X_ARCH, 
                      "time", GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME/2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                      "delay", totalDelay * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                      "easeType", iTween.EaseType.easeOutExpo));

            iTween.MoveBy(bomb.bombSprite.gameObject, iTween.Hash(
                "x", -GlobalReferences.EFFECT_BOMB_X_ARCH,
                      "time", GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME/2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                      "delay", (totalDelay + GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME/2.0f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                      "easeType", iTween.EaseType.easeOutExpo));

            // The same out-and-back on y, timed to match the x pair.
            iTween.MoveBy(bomb.bombSprite.gameObject, iTween.Hash(
                "y", GlobalReferences.EFFECT_BOMB_Y_ARCH,
                      "time", GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME/2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                      "delay", totalDelay * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                      "easeType", iTween.EaseType.easeOutExpo));

            iTween.MoveBy(bomb.bombSprite.gameObject, iTween.Hash(
                "y", -GlobalReferences.EFFECT_BOMB_Y_ARCH,
                      "time", GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME/2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                      "delay", (totalDelay + GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME/2.0f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                      "easeType", iTween.EaseType.easeOutExpo));

            // The sprite grows to 1.5 times originalScale over the first half and returns to
            // originalScale over the second.
            iTween.ScaleTo(bomb.bombSprite.gameObject, iTween.Hash("scale", bomb.originalScale * 1.5f,
                                                                   "time", GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME/2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                                   "delay", totalDelay * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                                   "easeType", iTween.EaseType.easeOutExpo));

            iTween.ScaleTo(bomb.bombSprite.gameObject, iTween.Hash("scale", bomb.originalScale,
                                                                   "time", GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME/2.0f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                                   "delay", (totalDelay + GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME/2.0f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                                   "easeType", iTween.EaseType.easeOutExpo));

            // This is the full-length linear move; when it ends, iTween sends
            // OnArrivedAtTargetEvent to the bomb's own object, whose helper method raises
            // onArrivedAtTarget.
            iTween.MoveTo(bomb.gameObject, iTween.Hash("position", dest,
                                                       "time", GlobalReferences.EFFECT_BOMB_ARRIVE_AT_TARGET_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                       "delay", totalDelay * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                       "easeType", iTween.EaseType.linear,
                                                       "oncomplete", "OnArrivedAtTargetEvent"));

            // Staggers the launches: bomb i starts after i times EFFECT_BOMB_SPAWN_DELAY, before
            // the speed factor is applied.
            totalDelay += GlobalReferences.EFFECT_BOMB_SPAWN_DELAY;

            // The bomb moves to usedBombs only after it is scheduled, so the next pass takes a
            // fresh head.
            availableBombs.Remove(bomb);
            usedBombs.Add(bomb);
        }
    }

    /// <summary>
    /// Shows the sprite, shifts it in depth by zOffset1 and tweens a value from 0 to 1 after delay.
    /// It then advances delay by one spawn time, so calls that share the variable start one after
    /// another: 0, then EFFECT_FREEZE_SPAWN_TIME, then twice that.
    /// </summary>
    protected void FreezeHudAreas(tk2dSprite sprite, ref float delay, float totalDelay, float zOffset1, float zOffset2)
    {
        Vector3 spriteOrigPos = sprite.gameObject.transform.position;
        spriteOrigPos.z += zOffset1;

        sprite.renderer.enabled = true;
        sprite.gameObject.transform.position = spriteOrigPos;

        iTween.ValueTo(sprite.gameObject, iTween.Hash(
            "name", "iTweenFreezeEvent",
            "from", 0.0f,
            "to", 1.0f,
            "time", GlobalReferences.EFFECT_FREEZE_SPAWN_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
            "delay", delay * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
            "tween", iTween.EaseType.easeInSine,
            "onupdate", "OnUpdateTweenAlpha"));

        delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
    }

    //Trys to pick a random hud freeze sprite and scale their size up as long as the sprite isn't in use
    protected void ScaleSprite(ref List<ScalableHudEventSprite> spriteList, float time, float delay)
    {
        // Starts at a random index and walks the list circularly at most once; with four entries
        // and a start of 2 it checks 2, 3, 0 and 1. It activates the first sprite not yet
        // activated and returns, and it does nothing if every sprite is active or the list is
        // empty.
        int randIndex = Random.Range(0, spriteList.Count);

        for (int i = 0; i < spriteList.Count; i++)
        {
            ScalableHudEventSprite currSprite = spriteList[randIndex];

            if (!currSprite.activated)
            {
                // Zero scale so the pop starts from nothing.
                currSprite.gameObject.transform.localScale = Vector3.zero;

                // Grows to 1.5 times originalScale over half of time; the second tween settles
                // back to originalScale over the other half.
                iTween.ScaleTo(currSprite.gameObject, iTween.Hash("name", "iTweenFreezeEvent",
                                                                  "scale", currSprite.originalScale * 1.5f,
                                                                  "time", time * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                                  "delay", delay * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                                  "tween", iTween.EaseType.punch));

                iTween.ScaleTo(currSprite.gameObject, iTween.Hash("name", "iTweenFreezeEvent",
                                                                  "scale", currSprite.originalScale,
                                                                  "time", time * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                                  "delay", (delay + time * 0.5f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED,
                                                                  "tween", iTween.EaseType.punch));

                currSprite.sprite.renderer.enabled = true;
                // Marks the sprite as taken so later calls skip it; nothing here clears the flag.
                currSprite.activated = true;

                return;
            }

            randIndex++;
            if (randIndex >= spriteList.Count)
                randIndex = 0;
        }
    }
}
