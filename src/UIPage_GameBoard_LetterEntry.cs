/*
 * Shows one submitted letter with its bonus sprite, and hides the sprite when the bonus maps to
 * the plain score tile.
 */
using UnityEngine;

public class UIPage_GameBoard_LetterEntry : MonoBehaviour {

	public UISprite bonusSprite;
	public UILabel letterLabel;
	
	public void Initialize(string letter, string score, string bonus) {
		letterLabel.text = letter;
		bonus = GlobalReferences.GetBonusPickupSpriteName(bonus, true, false);
		bonusSprite.spriteName = bonus;
		bonusSprite.enabled = bonus != GlobalReferences.SCOREAREA_TILE;
	}
}
