/*
 * Plays a freeze overlay and its shattering end. StartEvent grows ice pieces from four corner
 * lists in two randomly ordered waves, fades the score-area and preview-board sprites in one after
 * another at stepped depths, and can fade in a background. EndEvent shrinks the corner pieces in
 * the same wave pattern and starts coShatterIcePieces, which hides each area sprite and throws a
 * physics-driven copy taken from debrisPieces. coWaitToComplete then calls EndEvent and
 * ResetEvent, which stop every tween, zero the corner pieces and move all falling copies back into
 * debrisPieces. The activated flag on each corner piece is shared by the grow and shrink passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudEvent_FreezeEffect : HudEvent 
{
    /// <summary>
    /// When set, StartEvent fades frozen_background in over four spawn times and EndEvent fades it
    /// back out.
    /// </summary>
    public bool freezeBackground = false;

    public tk2dSprite frozen_background;

    /// <summary>
    /// Spare sprites that ShatterSprite takes from the front. Each shatter needs one per score-area
    /// and preview piece, and an empty list makes debrisPieces[0] throw.
    /// </summary>
    public List<tk2dSprite> debrisPieces;
    /// <summary>
    /// Copies currently in flight; ResetEvent returns every one to debrisPieces.
    /// </summary>
    public List<tk2dSprite> fallingPieces;

    public List<tk2dSprite> scoreAreaPieces;
    public List<tk2dSprite> previewBoardPieces;

    /// <summary>
    /// Each ScaleSprite or ShrinkSprite call changes at most one piece of a list, chosen by its
    /// activated flag.
    /// </summary>
    public List<ScalableHudEventSprite> topLeftPieces;
    public List<ScalableHudEventSprite> topRightPieces;
    public List<ScalableHudEventSprite> bottomRightPieces;
    public List<ScalableHudEventSprite> bottomLeftPieces;

    // The z each area sprite had before its first freeze, which every start offsets from.
    private Dictionary<tk2dSprite, float> areaStartZ = new Dictionary<tk2dSprite, float>();

    protected override void Awake()
    {
        base.Awake();

        // This list starts empty whatever the inspector held, since only ShatterSprite fills it.
        fallingPieces = new List<tk2dSprite>();

        // Prepares each piece for iTween ahead of its first tween; the same is done for every list
        // below.
        for(int i = 0; i < scoreAreaPieces.Count; i++)
        {                     
            iTween.Init(scoreAreaPieces[i].gameObject);
        }

        for(int i = 0; i < previewBoardPieces.Count; i++)
        {
            iTween.Init(previewBoardPieces[i].gameObject);
        }

        for(int i = 0; i < debrisPieces.Count; i++)
        {
            iTween.Init(debrisPieces[i].gameObject);
        }

        for(int i = 0; i < topLeftPieces.Count; i++)
        {
            iTween.Init(topLeftPieces[i].gameObject);
        }

        for(int i = 0; i < topRightPieces.Count; i++)
        {
            iTween.Init(topRightPieces[i].gameObject);
        }

        for(int i = 0; i < bottomRightPieces.Count; i++)
        {
            iTween.Init(bottomRightPieces[i].gameObject);
        }

        for(int i = 0; i < bottomLeftPieces.Count; i++)
        {
            iTween.Init(bottomLeftPieces[i].gameObject);
        }

        // The whole effect starts out hidden.
        Util.Instance.HideGameObjectAndChildren (gameObject, true);
    }

    public override void ResetEvent()
    {
        base.ResetEvent ();

        Color color = Color.white;
        color.a = 0;

        // Each coroutine named here is started by the same name, so the string stops reach it.
        StopCoroutine("coWaitToComplete");

        StopCoroutine("coFreezeEffect");
        StopCoroutine("coShatterIcePieces");

        // Only alpha is cleared, so each sprite keeps its own tint for the next fade-in.
        for(int i = 0; i < scoreAreaPieces.Count; i++)
        {                     
            iTween.Stop(scoreAreaPieces[i].gameObject);

            color = scoreAreaPieces[i].color;
            color.a = 0;
            scoreAreaPieces[i].color = color;
        }

        for(int i = 0; i < previewBoardPieces.Count; i++)
        {
            iTween.Stop(previewBoardPieces[i].gameObject);

            color = previewBoardPieces[i].color;
            color.a = 0;
            previewBoardPieces[i].color = color;
        }

        for(int i = 0; i < debrisPieces.Count; i++)
        {
            iTween.Stop(debrisPieces[i].gameObject);
        }

        // Zero scale and a cleared activated flag make each corner piece eligible for the next
        // StartEvent's ScaleSprite pass.
        for(int i = 0; i < topLeftPieces.Count; i++)
        {
            iTween.Stop(topLeftPieces[i].gameObject);

            topLeftPieces[i].gameObject.transform.localScale = Vector3.zero;
            topLeftPieces[i].activated = false;
        }

        for(int i = 0; i < topRightPieces.Count; i++)
        {
            iTween.Stop(topRightPieces[i].gameObject);

            topRightPieces[i].gameObject.transform.localScale = Vector3.zero;
            topRightPieces[i].activated = false;
        }

        for(int i = 0; i < bottomRightPieces.Count; i++)
        {
            iTween.Stop(bottomRightPieces[i].gameObject);

            bottomRightPieces[i].gameObject.transform.localScale = Vector3.zero;
            bottomRightPieces[i].activated = false;
        }

        for(int i = 0; i < bottomLeftPieces.Count; i++)
        {
            iTween.Stop(bottomLeftPieces[i].gameObject);

            bottomLeftPieces[i].gameObject.transform.localScale = Vector3.zero;
            bottomLeftPieces[i].activated = false;
        }

        // The count is read once because each pass removes the front sprite; with three copies in
        // flight, three passes each take fallingPieces[0].
        int fallingCount = fallingPieces.Count;

        for(int i = 0; i < fallingCount; i++)
        {
            tk2dSprite sprite = fallingPieces[0];

            color = sprite.color;
            color.a = 1f;
            sprite.color = color;
            // Kinematic stops gravity and leftover force, so the piece stays parked at the fixed
            // spot below until ShatterSprite throws it again.
            sprite.gameObject.rigidbody.isKinematic = true;

            sprite.transform.rotation = Quaternion.identity;

            sprite.transform.position = new Vector3(650, 390, 0);

            debrisPieces.Add(sprite);
            fallingPieces.Remove(sprite);
        }

        // The background is reset to opaque white here; StartEvent sets its alpha back to zero
        // before fading it in.
        frozen_background.color = Color.white;

        Util.Instance.HideGameObjectAndChildren(gameObject, true);
    }

    public override void StartEvent()
    {
        base.StartEvent ();

        float delay = 0;

        // Two waves run, each growing two corner lists and then the other two one spawn time
        // later. With spawn time T, wave one runs at 0 and T, wave two at 2T and 3T, and delay
        // ends at 4T; each list gets up to two grown pieces.
        for(int i = 0; i < 2; i++)
        {
            // Integer Random.Range excludes the maximum, so this picks one of the six orderings 0
            // to 5.
            int setOfPiecesToAnimate = UnityEngine.Random.Range(0, 6);

            if(setOfPiecesToAnimate == 0)
            {
                ScaleSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                ScaleSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay); 
            }
            else if(setOfPiecesToAnimate == 1)
            {
                ScaleSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                ScaleSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);           
            }
            else if(setOfPiecesToAnimate == 2)
            {
                ScaleSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                ScaleSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);  
            }
            else if(setOfPiecesToAnimate == 3)
            {
                ScaleSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                ScaleSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);   
            }
            else if(setOfPiecesToAnimate == 4)
            {
                ScaleSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                ScaleSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);       
            }
            else if(setOfPiecesToAnimate == 5)
            {
                ScaleSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                ScaleSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                ScaleSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
            }

            //Next wave of pieces...
            delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
        }

        Color color = Color.white;
        color.a = 0;
        
        // The background fade always starts at once and runs over four spawn times, scaled by
        // animation speed.
        if(freezeBackground)
        {
            frozen_background.color = color;
            frozen_background.renderer.enabled = true;
            iTween.ValueTo(frozen_background.gameObject, iTween.Hash("name", "iTweenFreezeBackground", "from", 0f, "to", 1f,  "time", (GlobalReferences.EFFECT_FREEZE_SPAWN_TIME * 4f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", 0f, "tween", iTween.EaseType.easeInSine, "onupdate", "OnUpdateTweenAlpha"));
        }

        // Pieces are staggered by index. The third piece (i = 2) starts fading at twice the spawn
        // time and sits 2 below its first-freeze z; the preview pieces follow the same pattern.
        for(int i = 0; i < scoreAreaPieces.Count; i++)
        {
            FreezeHudAreas (scoreAreaPieces[i], GlobalReferences.EFFECT_FREEZE_SPAWN_TIME * i, -(1f * i), -(1f * i));
        }
      
        //Preview Area
        for(int i = 0; i < previewBoardPieces.Count; i++)
        {
            FreezeHudAreas (previewBoardPieces[i], GlobalReferences.EFFECT_FREEZE_SPAWN_TIME * i, -(1f * i), -(1f * i));
        }

        // Started by name so ResetEvent can stop it; it only waits out the accumulated delay,
        // which is 4T after the loop above.
        StartCoroutine("coFreezeEffect", delay);
    }

    private IEnumerator coFreezeEffect(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    /// <summary>
    /// Shows the sprite at its offset depth and fades alpha from 0 to 1 over one spawn time, scaled
    /// by animation speed, after the given delay.
    /// </summary>
    protected void FreezeHudAreas(tk2dSprite sprite, float delay, float zOffset1, float zOffset2)
    {               
        Vector3 spritePos = sprite.gameObject.transform.position;
        // The offset is applied to the z the sprite had before its first freeze, so repeated
        // starts leave it at the same depth.
        if(!areaStartZ.ContainsKey(sprite))
            areaStartZ[sprite] = spritePos.z;
        spritePos.z = areaStartZ[sprite] + zOffset1;

        // The renderer is turned on while alpha is still at the zero ResetEvent left, so the fade
        // starts invisible.
        sprite.renderer.enabled = true;
        sprite.gameObject.transform.position = spritePos;

        iTween.ValueTo(sprite.gameObject, iTween.Hash("name", "iTweenFreezeEvent", "from", 0f, "to", 1f,  "time", GlobalReferences.EFFECT_FREEZE_SPAWN_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", delay, "tween", iTween.EaseType.easeInSine, "onupdate", "OnUpdateTweenAlpha"));
    }

    /// <summary>
    /// Grows one piece that is not yet activated, searching in a circle from a random index: with
    /// three pieces and a start of 2, it checks 2, then 0, then 1. If every piece is already
    /// activated, or the list is empty, nothing happens.
    /// </summary>
    protected void ScaleSprite(ref List<ScalableHudEventSprite> spriteList, float time, float delay)
    {
        int index = UnityEngine.Random.Range(0, spriteList.Count);

        for(int i = 0; i < spriteList.Count; i++)
        {
            ScalableHudEventSprite spriteToAnimate = spriteList[index];

            if(!spriteToAnimate.activated)
            {
                //Grow
                iTween.ScaleTo(spriteToAnimate.gameObject, iTween.Hash("name", "iTweenFreezeEvent", "scale", spriteToAnimate.originalScale * 1.5f, "time", time * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", delay * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch));

                //Normalize
                iTween.ScaleTo(spriteToAnimate.gameObject, iTween.Hash("name", "iTweenFreezeEvent", "scale", spriteToAnimate.originalScale, "time", time * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", (delay + (time * 0.5f)) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch));

                spriteToAnimate.sprite.renderer.enabled = true;

                // Marking it activated makes the second call on this list in the same StartEvent
                // pick a different piece, and lets ShrinkSprite find it later.
                spriteToAnimate.activated = true;

                break;
            }

            index++;

            if(index >= spriteList.Count)
                index = 0;
        }
    }

    /// <summary>
    /// Does nothing unless running is set. It reverses StartEvent's waves with ShrinkSprite, fades
    /// out the background if used, and starts the shatter.
    /// </summary>
    public override void EndEvent()
    {
        if(running)
        {
            Util.Instance.DebugLog(">>HUD EVENT - FREEZE EFFECT<< Freeze powerup END EVENT!!!", (int) Util.iTweenDebug_Type.Function_Trace);

            base.EndEvent();

            float delay = 0;

            // Uses the same six random orderings as StartEvent; with spawn time T, the shrinks run
            // at 0, T, 2T and 3T.
            for(int i = 0; i < 2; i++)
            {
                int setOfPiecesToAnimate = UnityEngine.Random.Range(0, 6);
                
                if(setOfPiecesToAnimate == 0)
                {
                    ShrinkSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                    ShrinkSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay); 
                }
                else if(setOfPiecesToAnimate == 1)
                {
                    ShrinkSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                    ShrinkSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);           
                }
                else if(setOfPiecesToAnimate == 2)
                {
                    ShrinkSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                    ShrinkSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);  
                }
                else if(setOfPiecesToAnimate == 3)
                {
                    ShrinkSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                    ShrinkSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);   
                }
                else if(setOfPiecesToAnimate == 4)
                {
                    ShrinkSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                    ShrinkSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);       
                }
                else if(setOfPiecesToAnimate == 5)
                {
                    ShrinkSprite(ref topRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref bottomLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
                    ShrinkSprite(ref bottomRightPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                    ShrinkSprite(ref topLeftPieces, GlobalReferences.EFFECT_FREEZE_SPAWN_TIME, delay);
                }
              
                //Next wave of pieces...
                delay += GlobalReferences.EFFECT_FREEZE_SPAWN_TIME;
            }
            
            if(freezeBackground)
            {
                iTween.ValueTo(frozen_background.gameObject, iTween.Hash("name", "iTweenFreezeBackground", "from", 1f, "to", 0f, "time", (GlobalReferences.EFFECT_FREEZE_SPAWN_TIME * 4f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", 0f, "tween", iTween.EaseType.easeInOutSine, "onupdate", "OnUpdateTweenAlpha"));
            }
            
            StartCoroutine("coShatterIcePieces");
        }
    }

    /// <summary>
    /// Mirrors ScaleSprite but looks for an activated piece instead; clearing the flag at once
    /// makes the next call on the same list pick another piece.
    /// </summary>
    protected void ShrinkSprite(ref List<ScalableHudEventSprite> spriteList, float time, float delay)
    {
        int index = Random.Range(0, spriteList.Count);
        
        for(int i = 0; i < spriteList.Count; i++)
        {
            ScalableHudEventSprite spriteToAnimate = spriteList[index];

            if(spriteToAnimate.activated)
            {
                spriteToAnimate.activated = false;
                // Snapping to originalScale first gives the punch a known starting size even if a
                // grow tween was still running; the second tween then takes the piece to zero.
                spriteToAnimate.gameObject.transform.localScale = spriteToAnimate.originalScale;
                iTween.ScaleTo(spriteToAnimate.gameObject, iTween.Hash("name", "iTweenCompleteFreezeEvent", "scale", spriteToAnimate.originalScale * 1.5f, "time", time * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", delay * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch));
                iTween.ScaleTo(spriteToAnimate.gameObject, iTween.Hash("name", "iTweenCompleteFreezeEvent", "scale", Vector3.zero, "time", time * 0.5f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", (delay + time * 0.5f) * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.punch));

                break;
            }

            index++;
            
            if(index >= spriteList.Count)
                index = 0;
        }
    }

    /// <summary>
    /// Every score-area and preview piece shatters, each fade starting after a random delay between
    /// 0 and the shatter time. This uses as many debris sprites as there are pieces.
    /// </summary>
    private IEnumerator coShatterIcePieces()
    {
        for(int i = 0; i < scoreAreaPieces.Count; i++)
        {                     
            ShatterSprite(scoreAreaPieces[i], GlobalReferences.EFFECT_FREEZE_SHATTER_TIME, Random.Range(0f, GlobalReferences.EFFECT_FREEZE_SHATTER_TIME));
        }

        for(int i = 0; i < previewBoardPieces.Count; i++)
        {                     
            ShatterSprite(previewBoardPieces[i], GlobalReferences.EFFECT_FREEZE_SHATTER_TIME, Random.Range(0f, GlobalReferences.EFFECT_FREEZE_SHATTER_TIME));
        }

        StartCoroutine("coWaitToComplete");

        yield return 0;
    }
    
    /// <summary>
    /// Hides the original by alpha and renderer, then moves the front debris sprite into
    /// fallingPieces and dresses it as the same image at the same transform.
    /// </summary>
    protected void ShatterSprite(tk2dSprite sprite, float time, float delay)
    {
        Color color = sprite.color;
        color.a = 0;

        sprite.color = color;
        sprite.renderer.enabled = false;

        //Create new Falling Sprite
        tk2dSprite fallingSprite = debrisPieces[0];
        debrisPieces.Remove(fallingSprite);
        fallingPieces.Add (fallingSprite);

        fallingSprite.transform.localScale = sprite.transform.localScale;

        fallingSprite.transform.position = sprite.transform.position;
        fallingSprite.transform.rotation = sprite.transform.rotation;

        color.a = 1;
        // The copy reuses the original's colour with alpha restored to 1.
        fallingSprite.color = color;
        fallingSprite.collection = sprite.collection;
        fallingSprite.spriteId = sprite.spriteId;
        fallingSprite.renderer.enabled = true;
        // Turning kinematic off hands the copy to the physics engine, so the forces below can move
        // it.
        fallingSprite.gameObject.rigidbody.isKinematic = false;    
        
        // random is an angle between -90 and 90 degrees in radians, about ±1.571, so the torque
        // about z is at most about 314 in either direction.
        float random = Random.Range(-90.0f * Mathf.Deg2Rad, 90.0f * Mathf.Deg2Rad);
        fallingSprite.gameObject.rigidbody.AddTorque (200.0f * Vector3.forward * random);

		// A fresh value scales the sideways push: 600 × 0.25–0.75 × up to ±1.571 gives at most
		// about 707 left or right, while the upward push ranges from 50 to 150.
		random = Random.Range(-90.0f * Mathf.Deg2Rad, 90.0f * Mathf.Deg2Rad);

        //Don't go as high
        fallingSprite.gameObject.rigidbody.AddForce (200 * Random.Range(0.25f, 0.75f) * Vector3.up);
        fallingSprite.gameObject.rigidbody.AddForce (600 * Random.Range(0.25f, 0.75f) * (Vector3.right * random));

        //Fade away falling sprite
        iTween.ValueTo(fallingSprite.gameObject, iTween.Hash("name", "iTweenCompleteFreezeEvent", "from", 1f, "to", 0f, "time", time * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", delay * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "tween", iTween.EaseType.easeInOutSine, "onupdate", "OnUpdateTweenAlpha"));
    }

    /// <summary>
    /// Fades in ShatterSprite start after up to the shatter time and last the shatter time, both
    /// scaled by speed, so waiting twice that covers the latest one.
    /// </summary>
    private IEnumerator coWaitToComplete()
    {
        yield return new WaitForSeconds(GlobalReferences.EFFECT_FREEZE_SHATTER_TIME * 2f * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED);

        // EndEvent comes first; ResetEvent then stops tweens and coroutines, hides the object and
        // returns the falling copies to the pool.
        EndEvent();
        ResetEvent();
    }
}
