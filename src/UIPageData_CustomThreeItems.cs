/*
 * Adds three sprite names, one per item, to the custom prompt settings.
 */
using UnityEngine;

[System.Serializable]
public class UIPageData_CustomThreeItems : UIPageData_CustomPrompt {
	
	
	public string item_sprite1;
	public string item_sprite2;
	public string item_sprite3;
	
	public UIPageData_CustomThreeItems() {
	
	}

}
