/*
 * Post dialog that shows an icon and a live count of remaining characters.
 */
using UnityEngine;

public class UIPage_SocialPostMessage : UIPage {
	
	public UIInput text_input;
	public UILabel characters_left;
	public UISprite post_icon;
	public int characters_max;

	protected override void Awake() {
		base.Awake();
		text_input.onInputChange += UpdateTwitterPostDialogDisplay;
	}

	public void Setup(string postIcon, int maxCharacters) {
		post_icon.spriteName = postIcon;
		characters_max = maxCharacters;
	}

	private void UpdateTwitterPostDialogDisplay(string textSubmitted) {
		// A limit of 140 with 25 characters typed shows 115, and typing past the limit gives a
		// negative count.
		characters_left.text = (characters_max - textSubmitted.Length).ToString() + " characters left";
	}
}
