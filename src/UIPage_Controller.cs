/*
 * Keeps one stack of UI pages per camera and moves pages between a pool of loaded pages and those
 * stacks, raising events as pages open and close. Start registers each listed camera with
 * CameraController and wraps it in a UICameraStack keyed by its camera type. The push and pop
 * methods look up that stack, so they throw if called before Start or for a type with no camera.
 * GetUIPage returns a pooled page or loads one from Resources. Pushing takes the page out of the
 * pool; the stack then parents the page under the camera, initializes it and starts the show
 * animation chosen by its transition type. Popping starts the matching hide animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static GlobalReferences;
using CameraType = GlobalReferences.CameraType;

/// <summary>
/// A struct, but its uiStack is a shared List reference, so a copy read from the dictionary still
/// changes the stack stored there.
/// </summary>
public struct UICameraStack {
	public CameraType cameraType;
	public Camera cameraRoot;
	public List<UIPage> uiStack;

	public UICameraStack(Camera camera, CameraType type) {
		uiStack = new List<UIPage>();

		cameraRoot = camera;
		cameraType = type;
	}

	/// <summary>
	/// Slides enter from x = 800 and leave toward x = -800, so a page moves right to left both when
	/// shown and when hidden. The top and bottom rows differ only by y = ±250.
	/// </summary>
	public static Vector3 offscreen_left_position = new Vector3( -800, 0, -1 );
	public static Vector3 offscreen_right_position = new Vector3( 800, 0, -1 );
	public static Vector3 onscreen_position = new Vector3( 0, 0, -1 );

	public static Vector3 offscreen_topLeft_position = new Vector3( -800, 250, -1 );
	public static Vector3 offscreen_topRight_position = new Vector3( 800, 250, -1 );
	public static Vector3 onscreen_top_position = new Vector3( 0, 250, -1 );

	public static Vector3 offscreen_bottomLeft_position = new Vector3( -800, -250, -1 );
	public static Vector3 offscreen_bottomRight_position = new Vector3( 800, -250, -1 );
	public static Vector3 onscreen_bottom_position = new Vector3( 0, -250, -1 );

	/// <summary>
	/// Parenting and resetting the scale come before Initialize. A transition type missing from the
	/// switch gets no show animation, but the page is still stacked.
	/// </summary>
	public void AddUIPageToTop( UIPage uiPage ) {
		uiPage.transform.parent = cameraRoot.gameObject.transform;
		uiPage.transform.localScale = Vector3.one;
		
		uiPage.Initialize();

		switch( uiPage.uiPageData.transition_type ) {
		case UIPageTransition.Show_PopUp:
			uiPage.ShowPopUp( onscreen_position );
			break;
		case UIPageTransition.Show_PopUpTop:
			uiPage.ShowPopUp( onscreen_top_position );
			break;
		case UIPageTransition.Show_PopUpBottom:
			uiPage.ShowPopUp( onscreen_bottom_position );
			break;

		case UIPageTransition.Transition_PopUp:
			uiPage.DisplayPopUp( onscreen_position );
			break;
		case UIPageTransition.Transition_PopUpTop:
			uiPage.DisplayPopUp( onscreen_top_position );
			break;
		case UIPageTransition.Transition_PopUpBottom:
			uiPage.DisplayPopUp( onscreen_bottom_position );
			break;

		case UIPageTransition.Transition_SlideBottom:
			uiPage.DisplayTransition( offscreen_bottomRight_position, onscreen_bottom_position );
			break;
		case UIPageTransition.Transition_SlideRight:
			uiPage.DisplayTransition( offscreen_right_position, onscreen_position );
			break;
		case UIPageTransition.Transition_SlideTop:
			uiPage.DisplayTransition( offscreen_topRight_position, onscreen_top_position );
			break;
		}

		// Pages are appended, so the last index is the top of the stack and index 0 is the oldest
		// page.
		uiStack.Add( uiPage );
	}

	/// <summary>
	/// Returns null on an empty stack. Otherwise it starts the hide animation and removes the page
	/// from the list at once, without waiting for the animation to finish.
	/// </summary>
	public UIPage PopUIPageFromTop() {
		if( uiStack.Count == 0 ) {
			return null;
		}

		UIPage uiPage = uiStack[ uiStack.Count - 1 ];

		switch( uiPage.uiPageData.transition_type ) {
		case UIPageTransition.Show_PopUp:
			uiPage.HidePopup( onscreen_position );
			break;
		case UIPageTransition.Show_PopUpTop:
			uiPage.HidePopup( onscreen_top_position );
			break;
		case UIPageTransition.Show_PopUpBottom:
			uiPage.HidePopup( onscreen_bottom_position );
			break;
			
		case UIPageTransition.Transition_PopUp:
			uiPage.HideTransitionPopup( onscreen_position );
			break;
		case UIPageTransition.Transition_PopUpTop:
			uiPage.HideTransitionPopup( onscreen_top_position );
			break;
		case UIPageTransition.Transition_PopUpBottom:
			uiPage.HideTransitionPopup( onscreen_bottom_position );
			break;
			
		case UIPageTransition.Transition_SlideBottom:
			uiPage.HideTransition( onscreen_bottom_position, offscreen_bottomLeft_position );
			break;
		case UIPageTransition.Transition_SlideRight:
			uiPage.HideTransition( onscreen_position, offscreen_left_position );
			break;
		case UIPageTransition.Transition_SlideTop:
			uiPage.HideTransition( onscreen_top_position, offscreen_topLeft_position );
			break;
		}
		
		uiStack.Remove( uiPage );
		return uiPage;
	}

	/// <summary>
	/// Same as PopUIPageFromTop, but it closes index 0, the oldest page still in the stack.
	/// </summary>
	public UIPage PopUIPageFromBottom() {
		if( uiStack.Count == 0 ) {
			return null;
		}

		UIPage uiPage = uiStack[ 0 ];
		
		switch( uiPage.uiPageData.transition_type ) {
		case UIPageTransition.Show_PopUp:
			uiPage.HidePopup( onscreen_position );
			break;
		case UIPageTransition.Show_PopUpTop:
			uiPage.HidePopup( onscreen_top_position );
			break;
		case UIPageTransition.Show_PopUpBottom:
			uiPage.HidePopup( onscreen_bottom_position );
			break;
		
		case UIPageTransition.Transition_PopUp:
			uiPage.HideTransitionPopup( onscreen_position );
			break;
		case UIPageTransition.Transition_PopUpTop:
			uiPage.HideTransitionPopup( onscreen_top_position );
			break;
		case UIPageTransition.Transition_PopUpBottom:
			uiPage.HideTransitionPopup( onscreen_bottom_position );
			break;
		
		case UIPageTransition.Transition_SlideBottom:
			uiPage.HideTransition( onscreen_bottom_position, offscreen_bottomLeft_position );
			break;
		case UIPageTransition.Transition_SlideRight:
			uiPage.HideTransition( onscreen_position, offscreen_left_position );
			break;
		case UIPageTransition.Transition_SlideTop:
			uiPage.HideTransition( onscreen_top_position, offscreen_topLeft_position );
			break;
		}
		
		uiStack.Remove( uiPage );
		return uiPage;
	}

	/// <summary>
	/// Scans the whole list and keeps the last match, so with two pages of one type the upper one
	/// is returned. Returns null if none match.
	/// </summary>
	public UIPage GetUIPageFromStack( UIPageType pageType ) {
		UIPage uiPage = null;
		for( int i=0; i < uiStack.Count; i++ ) {
			if( uiStack[i].uiPageData.dialogType == pageType ) {
				uiPage = uiStack[i];
			}
		}
		return uiPage;
	}
}

public class UIPage_Controller : MonoBehaviour {
	/// <summary>
	/// Built in Start. Dictionary.Add throws if uiCameraTypes holds the same type twice.
	/// </summary>
	public Dictionary<CameraType, UICameraStack> uiCameraHash;
	/// <summary>
	/// Parallel lists: uiCameras[i] is registered under uiCameraTypes[i], so the types list must be
	/// at least as long as the cameras list.
	/// </summary>
	public List<Camera> uiCameras;
	public List<CameraType> uiCameraTypes;

	public enum ePAGE_LAYER {
		eLAYER_MENU         = 0,
		eLAYER_POPUP1       = 1,
		eLAYER_POPUP2       = 2,
	}
	
	/// <summary>
	/// Pages that are loaded but not pushed. Both push methods remove the page from this list, and
	/// nothing in this class puts a popped page back.
	/// </summary>
	public List<UIPage> availableUIPages;
	public List<UIPage> usedUIPages;

	public delegate void EventButtonClicked_EventHandler( UIPageType pageType, string buttonName );
	public event EventButtonClicked_EventHandler eventButtonClicked;
	
	public delegate void EventPageClosed_EventHandler( UIPageType pageType );
	public event EventPageClosed_EventHandler eventPageClosed;
	
	public delegate void EventPageOpened_EventHandler( UIPageType pageType );
	public event EventPageOpened_EventHandler eventPageOpened;

	public UIPageHelper_CallToAction call_to_action;
	public bool uiPageAnimatingIn = false;

	public static UIPage_Controller ins;
	/// <summary>
	/// Uses the first controller found in the scene; otherwise it creates one on a new object that
	/// survives scene loads. Awake keeps the first controller to wake, and later ones do not
	/// replace it.
	/// </summary>
	public static UIPage_Controller instance { 
		get {
			if( ins == null ) {
				ins = FindObjectOfType( typeof( UIPage_Controller ) ) as UIPage_Controller;
				if( ins == null ) {
					GameObject container = new GameObject("UIPage_Controller");
					DontDestroyOnLoad( container );
					ins = container.AddComponent( typeof(UIPage_Controller) ) as UIPage_Controller;
				}
			}
			return ins;
		}
	}
	
	protected virtual void Awake() {
		if( ins == null ) {
			ins = this;
		}
	}
	
	/// <summary>
	/// Start, not Awake, builds the stacks, so pushes made during another object's Awake would find
	/// uiCameraHash null.
	/// </summary>
	protected virtual void Start() {
		uiCameraHash = new Dictionary<CameraType, UICameraStack>();

		UICameraStack sCamera;
		for( int i=0; i < uiCameras.Count; i++ ) {
			CameraController.instance.RegisterCamera( uiCameraTypes[i], uiCameras[i] );

			sCamera = new UICameraStack( uiCameras[i], uiCameraTypes[i] );
			uiCameraHash.Add( sCamera.cameraType, sCamera );
		}
	}

	/// <summary>
	/// Returns the first pooled page of the requested type. Otherwise it instantiates the Resources
	/// prefab named after the enum value, e.g. "UIPage_PlayGame", and pools it. Repeated calls made
	/// without pushing therefore return the same object.
	/// </summary>
	public virtual UIPage GetUIPage( UIPageType type ) {
		Util.Instance.DebugLog (">>UIPAGE_CONTROLLER<< GetUIPage type.ToString()" + type.ToString (), 14);

		for( int i=0; i < availableUIPages.Count; i++ ) {
			if( availableUIPages[i].uiPageData.dialogType == type ) {
				return availableUIPages[ i ];
			}
		}
		GameObject resource = Instantiate( Resources.Load( type.ToString() ) ) as GameObject;
		UIPage uiPage = resource.GetComponent<UIPage>();
		availableUIPages.Add(uiPage);
		return uiPage;
	}

	/// <summary>
	/// An empty ok or decline leaves the prompt data's earlier text in place, but the arrangement
	/// depends only on these arguments. For example, ok "Retry" with decline "" gives
	/// Arrangement_Ok. A null callback or errback likewise leaves any earlier one set on the reused
	/// page.
	/// </summary>
	public virtual void PushException( string exception, string description, string ok="", string decline="", Action callback=null, Action errback=null ) {
		UIPage_CustomPrompt uiPage = GetUIPage( UIPageType.UIPage_CustomNormal ) as UIPage_CustomPrompt;
		UIPageData_CustomPrompt uiData = (UIPageData_CustomPrompt)uiPage.uiPageData;

		uiData.title = exception;
		uiData.description = description;
		
		if( ok != string.Empty ) {
			uiData.accept = ok;
		}
		
		if( callback != null ) {
			uiPage.callback = callback;
		}
		
		if( decline != string.Empty ) {
			uiData.decline = decline;
		}
		
		if( errback != null ) {
			uiPage.errback = errback;
		}

		if( ok != string.Empty && decline != string.Empty ) {
			uiData.button_arrangement = UIPageButtonArrangement.Arrangement_OkCancel;
		} else {
			uiData.button_arrangement = UIPageButtonArrangement.Arrangement_Ok;
		}

		uiPage.uiPageData = uiData;

		PushUIPagePopFromBottom( uiPage );
	}

	/// <summary>
	/// Closes the oldest page on the stack before adding the new page on top. With one page on the
	/// stack this replaces it; with an empty stack the close event reports UIPage_None. Subscribers
	/// see the close event before the open event.
	/// </summary>
	public virtual void PushUIPagePopFromBottom( UIPage uiPage, CameraType cameraType = CameraType.UIMENU_CAMERA, bool disableBackgroundInput = true ) {
		Util.Instance.DebugLog(">>UIPAGE_CONTROLLER PUSH UI PAGE<< cameraType: " + cameraType.ToString() + " uiPage name: " + uiPage.gameObject.name, 14 );

		uiPage.uiPageData.cameraType = cameraType;

		UICameraStack uiStack = uiCameraHash[ cameraType ];

		availableUIPages.Remove(uiPage);
		UIPage closedUIPage = uiStack.PopUIPageFromBottom();

		if( eventPageClosed != null ) {
			if( closedUIPage != null ) {
				eventPageClosed( closedUIPage.uiPageData.dialogType );
			} else {
				eventPageClosed( UIPageType.UIPage_None );
			}
		}
		uiStack.AddUIPageToTop( uiPage );
		
		if( eventPageOpened != null ) {
			eventPageOpened( uiPage.uiPageData.dialogType );
		}
	}

	/// <summary>
	/// Stacks the page over any open pages without closing them, so only eventPageOpened fires.
	/// </summary>
	public virtual void PushUIPage( UIPage uiPage, CameraType cameraType = CameraType.UIMENU_CAMERA, bool disableBackgroundInput = true ) {
		Util.Instance.DebugLog(">>UIPAGE_CONTROLLER PUSH UI PAGE<< cameraType: " + cameraType.ToString() + " uiPage name: " + uiPage.gameObject.name, 14 );

		uiPage.uiPageData.cameraType = cameraType;

		UICameraStack uiStack = uiCameraHash[ cameraType ];
		
		availableUIPages.Remove(uiPage);
		uiStack.AddUIPageToTop(uiPage);
		
		if( eventPageOpened != null ) {
			eventPageOpened( uiPage.uiPageData.dialogType );
		}
	}

	/// <summary>
	/// eventPageClosed still fires when the stack was empty, carrying UIPage_None.
	/// </summary>
	public virtual void PopUIPage( CameraType cameraType ) {
		Util.Instance.DebugLog(">>UIPAGE_CONTROLLER POP UI PAGE<< cameraType: " + cameraType.ToString(), 14 );
		
		UICameraStack uiStack = uiCameraHash[ cameraType ];

		UIPage closedUIPage = uiStack.PopUIPageFromTop();

		if( eventPageClosed != null ) {
			if( closedUIPage != null ) {
				eventPageClosed( closedUIPage.uiPageData.dialogType );
			} else {
				eventPageClosed( UIPageType.UIPage_None );
			}
		}
	}
}
