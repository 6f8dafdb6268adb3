/*
 * Keeps a registry of cameras keyed by GlobalReferences.CameraType and switches each camera's
 * rendering, audio listener and UI input on or off. RegisterCamera adds a camera and immediately
 * disables it through EnableCamera. EnableCamera always ends by calling EnableCameraInput, so
 * every EnableCamera call also rewrites the input state. SetCamera builds on EnableCamera to
 * record the current camera and raise onCurrentCameraChanged with the previous and new types. The
 * registry is created in Awake, so registration must wait until that has run. The static instance
 * getter finds an existing controller or creates one that is kept across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {
	
	public enum CameraDeviceType {
		CAMERA_TYPE_ANDROID_TABLET,
		CAMERA_TYPE_ANDROID_PHONE,
		CAMERA_TYPE_IPAD,
		CAMERA_TYPE_IPHONE
	}
	
	/// <summary>
	/// Filled lazily by the instance getter on first access.
	/// </summary>
	private static CameraController ins = null;
	public static CameraController instance {
		get {
			if(ins == null) {
				
				//Find Object by Type
				ins = FindObjectOfType(typeof(CameraController)) as CameraController;
				if(ins == null) {
					
					//If none is found, create one
					GameObject go = new GameObject("CameraController");
					DontDestroyOnLoad(go);
					ins = go.AddComponent<CameraController>();
				}
			}
			
			return ins;
		}
	}

	private Dictionary<GlobalReferences.CameraType, CameraSettings> registeredCameras;

	private GameObject currentCameraObj;
	public Camera currentCamera;
	private UICamera currentUICamera;
	/// <summary>
	/// Holds the enum's first member until SetCamera runs, so the first onCurrentCameraChanged
	/// reports that value as the previous camera.
	/// </summary>
	private GlobalReferences.CameraType currentCameraType;

	public delegate void OnCurrentCameraChanged_EventHandler(GlobalReferences.CameraType previousCamera, GlobalReferences.CameraType newCamera);
	public event OnCurrentCameraChanged_EventHandler onCurrentCameraChanged;

	public delegate void OnCameraInputEnabled_EventHandler(GlobalReferences.CameraType cameraType, bool enabled);
	public event OnCameraInputEnabled_EventHandler onCameraInputEnabled;

	public UIRoot uiRoot;

	public bool
		mainMenuFirstLoad,
		preGameInterstitial;

	public float
		androidTabletCameraSize,
		androidPhoneCameraSize,
		iPadCameraSize,
		iPhoneCameraSize;
	
	void Awake() {
		
		registeredCameras = new Dictionary<GlobalReferences.CameraType, CameraSettings>();
	}
	
	void Start () {
		
		// Turns off UIRoot's automatic sizing and pins its manual height to the screen resolution
		// height; uiRoot must be assigned in the scene.
		uiRoot.automatic = false;
		uiRoot.manualHeight = Screen.currentResolution.height;
	}
	
	void Update () {

		// Escape quits the application only while the main menu camera is the current one.
		if(currentCameraType == GlobalReferences.CameraType.CAMERA_TYPE_MAIN_MENU) {
			if(Input.GetKey(KeyCode.Escape)) {
				Application.Quit();
			}
		}
	}
		
	public void RegisterCamera(GlobalReferences.CameraType cameraType, Camera camera) {
		
		// A null camera or an already registered type is ignored, so the first registration for a
		// type wins.
		if(camera != null && !registeredCameras.ContainsKey(cameraType)) {
			CameraSettings cameraSettings = new CameraSettings();
			cameraSettings.cameraObj = camera.gameObject;
			// Both flags start true so that the EnableCamera(false) call below sees a change and
			// actually disables the Camera and, via EnableCameraInput, the UICamera.
			cameraSettings.cameraEnabled = true;
			cameraSettings.inputEnabled = true;
			registeredCameras.Add(cameraType, cameraSettings);
			
			EnableCamera(cameraType, false);
		}
	}
	
	public bool EnableCamera(GlobalReferences.CameraType cameraType, bool enable, bool enableInput = false) {
		
		if(registeredCameras.ContainsKey(cameraType)) {
			CameraSettings cameraSettings = registeredCameras[cameraType];
			// Components are only touched when the stored flag differs from the request.
			if(cameraSettings.cameraEnabled != enable) {
				cameraSettings.cameraEnabled = enable;
				
				Camera cam = cameraSettings.cameraObj.GetComponent<Camera>();
				if(cam != null) {
					cam.enabled = enable;
				}
				
				AudioListener audioListener = cameraSettings.cameraObj.GetComponent<AudioListener>();
				if(audioListener != null) {
					// The main menu camera's AudioListener is forced off whether it is being
					// enabled or disabled.
					if(cameraType == GlobalReferences.CameraType.CAMERA_TYPE_MAIN_MENU) {
						audioListener.enabled = false;					
					} else {
						audioListener.enabled = enable;
					}
				}
			}
			
			// Runs even when the camera flag was unchanged; with the default enableInput false,
			// EnableCamera(type, true) leaves input disabled.
			EnableCameraInput(cameraType, enableInput);
			
			return true;
		}
		
		return false;
	}
	
	public bool EnableCameraInput(GlobalReferences.CameraType cameraType, bool enabled) {
		
		if(registeredCameras.ContainsKey(cameraType)) {
			CameraSettings cameraSettings = registeredCameras[cameraType];
			if(cameraSettings.inputEnabled != enabled) {
				cameraSettings.inputEnabled = enabled;
				
				// Listeners are told before the UICamera is changed, and only when the flag
				// actually flips.
				if(onCameraInputEnabled != null) {
					onCameraInputEnabled(cameraType, enabled);
				}
				
				UICamera uiCam = cameraSettings.cameraObj.GetComponent<UICamera>();
				if(uiCam != null) {
					uiCam.enabled = enabled;
					
					if(uiCam != null) {
						// In the editor, mouse, keyboard and controller follow the flag with touch
						// off; on a device only touch follows it.
						if(Application.isEditor) {
							uiCam.useMouse = enabled;
							uiCam.useKeyboard = enabled;
							uiCam.useController = enabled;
							uiCam.useTouch = false;
						} else {
							uiCam.useMouse = false;
							uiCam.useKeyboard = false;
							uiCam.useController = false;
							uiCam.useTouch = enabled;
						}
						
					}
				}
			}
			
			return true;
		}
		
		return false;
	}
	
	public bool SetCamera(GlobalReferences.CameraType cameraType, bool enableCamera = true, bool enableInput = true) {

		// An unregistered type returns false with no change to the current camera; the previously
		// current camera is not disabled here.
		if(EnableCamera(cameraType, enableCamera, enableInput)) {
			CameraSettings cameraSettings = registeredCameras[cameraType];
			
			GlobalReferences.CameraType previousCamera = currentCameraType;

			currentCameraObj = cameraSettings.cameraObj;
			currentCamera = cameraSettings.cameraObj.GetComponent<Camera>();
			currentUICamera = cameraSettings.cameraObj.GetComponent<UICamera>();
			currentCameraType = cameraType;

			// Fires even when the same type is set again, with previous and new equal.
			if(onCurrentCameraChanged != null) {
				onCurrentCameraChanged(previousCamera, currentCameraType);
			}
			
			return true;
		}
		
		return false;
	}
	
	public bool IsCameraEnabled(GlobalReferences.CameraType cameraType) {
		
		if(registeredCameras.ContainsKey(cameraType)) {
			CameraSettings cameraSettings = registeredCameras[cameraType];
			return cameraSettings.cameraEnabled;
		}
		
		return false;
	}
	
	public bool IsCameraInputEnabled(GlobalReferences.CameraType cameraType) {
		
		if(registeredCameras.ContainsKey(cameraType)) {
			CameraSettings cameraSettings = registeredCameras[cameraType];
			return cameraSettings.inputEnabled;
		}
		
		return false;
	}
	
	/// <summary>
	/// Random.Range with integers excludes its upper bound, giving 0 to 3; one axis is pushed
	/// offscreen and the other kept. Example: pos (1,2,0) with case 2 becomes
	/// (1,-CONST_OFFSCREEN_DISTANCE,0).
	/// </summary>
	public Vector3 GetLetterTileOffscreenPos(Vector3 pos) {
		
		switch(Random.Range(0, 4)) {
		case 0:
			pos.y = GlobalReferences.CONST_OFFSCREEN_DISTANCE;
			break;
		case 1:
			pos.x = GlobalReferences.CONST_OFFSCREEN_DISTANCE;
			break;
		case 2:
			pos.y = -GlobalReferences.CONST_OFFSCREEN_DISTANCE;
			break;
		case 3:
			pos.x = -GlobalReferences.CONST_OFFSCREEN_DISTANCE;
			break;
		}
		
		return pos;
	}
}
