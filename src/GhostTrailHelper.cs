/*
 * Shows one fading copy of another sprite as a ghost-trail segment and hands itself back to the
 * spawn controller when its fade ends. The renderer's enabled flag marks whether the copy is in
 * use. Initialize ignores calls while the copy is visible, and Reset hides it again on session
 * init.
 */
using UnityEngine;

public class GhostTrailHelper : MonoBehaviour 
{
	public tk2dSprite ghostTrailSprite;
	
	void Start () 
	{
		GameDataController.Instance.eventInitializeGameSessionData += new GameDataController.EventInitializeGameSessionData_EventHandler(cbInitializeGameSessionData);
		iTween.Init(this.gameObject);
	}
	
	public void cbInitializeGameSessionData()
	{
		Reset();
	}
	
	public void Initialize(tk2dSprite sourceSprite, float initAlpha, float lifetime, float delay)
	{
		// A ghost still fading ignores new requests, so each copy shows one segment at a time.
		if (!ghostTrailSprite.renderer.enabled)
		{
			ghostTrailSprite.collection = sourceSprite.collection;
			ghostTrailSprite.spriteId = sourceSprite.spriteId;
			
			Color color = sourceSprite.color;
			color.a = initAlpha;
			ghostTrailSprite.color = color;
			ghostTrailSprite.transform.localScale = sourceSprite.transform.localScale;
			ghostTrailSprite.scale = sourceSprite.scale;
			Vector3 worldPosition = sourceSprite.transform.position;
			// The copy sits 2 units further along z than its source.
			worldPosition.z += 2f;
			ghostTrailSprite.transform.position = worldPosition;
			
			// The copy holds at initAlpha for one lifetime, then fades to 0 over another. With
			// lifetime 0.2 and speed 1, it shows for 0.2 s and then fades for 0.2 s.
			iTween.ValueTo(ghostTrailSprite.gameObject, iTween.Hash("name", "bonusLineGlow", "from", initAlpha, "to", 0f, "time", lifetime * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "delay", lifetime * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, "easeType", iTween.EaseType.easeInExpo, "onupdate","OnUpdateTweenAlpha", "oncomplete", "OnGhostTrailEffectComplete" ) );
			ghostTrailSprite.renderer.enabled = true;
		}
	}
	
	private void OnGhostTrailEffectComplete()
	{
		SpawnHelperController.Instance.OnResetGhostTrailHelperEvent(this);
	}
	
	public void Reset()
	{
		ghostTrailSprite.renderer.enabled = false;
	}
}
