/*
 * Loading page that bobs its sprite vertically with a looping iTween value tween.
 */
using UnityEngine;

public class UIPage_Loading : UIPage {

	public UISprite loading_sprite;
	
	protected override void Start() {
		base.Start();
		iTween.Init(this.gameObject);
		iTween.ValueTo(this.gameObject, iTween.Hash("name", "digiclockBody", "from", 0f, "to", 40f,
		                                            "time", tween_time, "easeType", iTween.EaseType.easeOutQuad,
		                                            "loopType", iTween.LoopType.pingPong, "onupdate", "OnUpdateTweenDigiclock"));
	}

	/// <summary>
	/// iTween calls this by name on each update, and values from 0 to 40 move the sprite between y
	/// 30 and y 70.
	/// </summary>
	private void OnUpdateTweenDigiclock(float value) {
		loading_sprite.transform.localPosition = new Vector3(-185f, 30f + value, 0f);
	}
}
