/*
 * Shows a powerup icon by using the given key directly as its sprite name.
 */
using UnityEngine;

public class UIPage_GameBoard_PowerupEntry : MonoBehaviour {

	public UISprite powerupSprite;
	
	public void Initialize(string spriteKey) {
		powerupSprite.spriteName = spriteKey;
	}
}
