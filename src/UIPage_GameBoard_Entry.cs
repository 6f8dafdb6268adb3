/*
 * Fills one summary row for a game board: its board-type sprite, the player's word score and one
 * letter tile per submitted character. Each tile carries the bonus at the same position in a
 * comma-separated bonus list. Tiles are instantiated from a resource prefab and parented to the
 * letter table, and then the table is centred and laid out again.
 */
using UnityEngine;

public class UIPage_GameBoard_Entry : MonoBehaviour {

	protected DB_GameBoard data;
	public UISprite boardTypeSprite;
	public UILabel player1WordScoreLabel;
	public UITable player1PowerupsTable;
	public UITable player1LettersSubmittedTable;
	
	public virtual void Initialize(DB_GameBoard boardData) {

		// Null input leaves the row untouched and data unset.
		if (boardData == null) {
			return;
		}

		data = boardData;

		boardTypeSprite.spriteName = GlobalReferences.GetBoardTypeSpriteName((GlobalReferences.GameBoardType)data.board_type);

		if (data.player1_word_submitted != null) {
			player1WordScoreLabel.text = data.player1_word_score.ToString();
			UIPage_GameBoard_LetterEntry letterEntry = null;
			string[] bonusArray = null;
			// Bonuses are matched to letters by index, and letters past the end of the list get
			// the None bonus name.
			if ( data.player1_bonuses_scored != null && data.player1_bonuses_scored.Length > 0) {
				bonusArray = data.player1_bonuses_scored.Split(',');
			}
			int bonusCount = 0;
			for (int i = 0; i < data.player1_word_submitted.Length; i++) {
				GameObject go = (GameObject)MonoBehaviour.Instantiate(Resources.Load(GlobalReferences.PF_UIPAGE_SINGLEPLAYERSUMMARY_LETTERETRY));
				letterEntry = go.GetComponent<UIPage_GameBoard_LetterEntry>();
				if (bonusArray != null && bonusArray.Length > i) {
					letterEntry.Initialize(data.player1_word_submitted[i].ToString(), GlobalReferences.GetLetterPointValue(data.player1_word_submitted[i].ToString()).ToString(), bonusArray[i]);
				} else {
					letterEntry.Initialize(data.player1_word_submitted[i].ToString(), GlobalReferences.GetLetterPointValue(data.player1_word_submitted[i].ToString()).ToString(),GlobalReferences.BonusPickupType.BonusPickupType_None.ToString("g"));
				}
				// Counts the letters whose bonus sprite is not the plain score tile; that count
				// decides the table height below.
				if (letterEntry.bonusSprite.spriteName != GlobalReferences.SCOREAREA_TILE) {
					bonusCount++;
				}
				letterEntry.transform.parent = player1LettersSubmittedTable.transform;
				player1LettersSubmittedTable.children.Add(letterEntry.transform);
				letterEntry.transform.localScale = Vector3.one;
			}

			Vector3 newPosition = new Vector3(0f, 10f, 0f);
			// Centres the row on a letter width of 20: five letters give 5 * 20 / 2 = 50, so x =
			// -50.
			newPosition.x -= (data.player1_word_submitted.Length * 20) / 2;
			if (bonusCount > 0) {
				newPosition.y = 15;
			}
			player1LettersSubmittedTable.transform.localPosition = newPosition;
			player1LettersSubmittedTable.Reposition();
		} else {
			player1WordScoreLabel.text = "-";
		}
	}

	private string GetPowerupSprite(string spriteKey) {
		if (spriteKey == "Perfect_Score") {
			return GlobalReferences.SPRITE_PERFECT;
		}
		switch(spriteKey) {
		case "PowerupType_FreezeTime":
			return GlobalReferences.POWERUP_FREEZE;
		case "PowerupType_Hint":
			return GlobalReferences.POWERUP_HINT;
		case "PowerupType_Star":
			return GlobalReferences.POWERUP_STAR;
		}

		return string.Empty;
	}
}
