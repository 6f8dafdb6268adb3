/*
 * A page with no behaviour of its own beyond UIPage.
 */
using UnityEngine;

public class UIPage_HighScores : UIPage {
}
