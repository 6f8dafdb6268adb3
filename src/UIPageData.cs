/*
 * Per-page settings: the camera type, the page type (default none) and the transition style
 * (default pop-up).
 */
using UnityEngine;

[System.Serializable]
public class UIPageData : MonoBehaviour {
	
	// Camera type.
	public GlobalReferences.CameraType cameraType;
	
	// Script and transition properties.
	public GlobalReferences.UIPageType dialogType = GlobalReferences.UIPageType.UIPage_None;
	public GlobalReferences.UIPageTransition transition_type = GlobalReferences.UIPageTransition.Show_PopUp;
	
	
	public UIPageData() {
		
	}

}
