/*
 * Extends the page settings with a prompt's title and description, accept and decline labels
 * (default OK and Cancel), per-button web links and a button arrangement.
 */
using UnityEngine;

[System.Serializable]
public class UIPageData_CustomPrompt : UIPageData {

	//setup
	public string title;
	public string description;
	
	public string accept = "OK";
	public string decline = "Cancel";
	
	//web link
	public string accept_web_link;
	public string accept_web_title;
	public string decline_web_link;
	public string decline_web_title;
	
	public GlobalReferences.UIPageButtonArrangement button_arrangement;

	
	public UIPageData_CustomPrompt() {
	
	}

}
