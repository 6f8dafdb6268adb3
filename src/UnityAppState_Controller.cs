/*
 * Tracks the current app step, turns the Android back key into a press-twice-to-quit flow, and
 * saves local data on pause and quit. A first Escape starts a three-second window and shows a
 * toast; a second Escape inside that window quits. A pause sets _suspended, so the next Update
 * skips input. OnApplicationQuit guards itself with quitting, so its event and save run once when
 * QuitApplication precedes Application.Quit.
 */
using UnityEngine;
using System.Collections;

public class UnityAppState_Controller : MonoBehaviour {

	public GlobalReferences.AppStepType curAppStepType;

	private bool _suspended = false;

	public delegate void EventApplicationPause_EventHandler(bool pause);
	public delegate void EventApplicationQuit_EventHandler();
	public delegate void EventApplicationStateChanged_EventHandler(GlobalReferences.AppStepType newAppStepType);
	
	public event EventApplicationStateChanged_EventHandler eventApplicationStateChanged;
	public event EventApplicationPause_EventHandler eventApplicationPause;
	public event EventApplicationQuit_EventHandler eventApplicationQuit;

	private bool backButtonTimerRunning = false;
	private bool quitting = false;
	
	public bool suspended{
		get{return this._suspended;}
	}

	private static UnityAppState_Controller ins = null;
	public static UnityAppState_Controller Instance{
		get{
			if (ins == null) {
				ins = FindObjectOfType(typeof(UnityAppState_Controller)) as UnityAppState_Controller;
				if(ins == null){
					GameObject controlObj = new GameObject("UnityAppState_Controller");
					ins = controlObj.AddComponent<UnityAppState_Controller>();
				}
			}
			return ins;
		}
	}

	void Update(){
		// The first Update after a pause only clears the flag, so an Escape seen in that frame is
		// ignored.
		if (this._suspended) {
			this._suspended = false;
			return;
		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(!backButtonTimerRunning) {
				// While this coroutine waits, backButtonTimerRunning stays true, so a second
				// Escape goes to QuitApplication.
				StartCoroutine("coQuittingApplication");
			} else {
				QuitApplication();
			}
		}
	}

	IEnumerator coQuittingApplication(){
		backButtonTimerRunning = true;
		EtceteraAndroid.showToast ("Press again to quit",true);

		yield return new WaitForSeconds(3f);
		backButtonTimerRunning = false;

		yield return 0;
	}

	protected virtual void OnApplicationPause(bool pause){
		if (pause) {
			this._suspended = true;
		}
		// Data is written on both pause and resume; pause is passed as blockingCall, so it is true
		// when pausing.
		SaveData_Local_Controller.Instance.WriteData (pause);
		if (eventApplicationPause != null) {
			eventApplicationPause(pause);
		}
	}

	protected virtual void OnApplicationQuit(){
		// QuitApplication calls this before Application.Quit, which sends it again.
		if (this.quitting) {
			return;
		}
		this.quitting = true;
		// Listeners hear the quit before the save runs.
		if (eventApplicationQuit != null) {
			eventApplicationQuit();
		}
		SaveData_Local_Controller.Instance.WriteData (true);
	}

	public virtual void SetCurrentAppStep(GlobalReferences.AppStepType appStepType){
		// AppStep_Undefined is ignored; any other step fires the event even when it equals the
		// current step.
		if (appStepType != GlobalReferences.AppStepType.AppStep_Undefined) {
			this.curAppStepType = appStepType;
			if(eventApplicationStateChanged != null){
				eventApplicationStateChanged(this.curAppStepType);
			}
		}
	}

	public virtual GlobalReferences.AppStepType GetCurrentAppStepType(){
		return this.curAppStepType;
	}
	
	public void QuitApplication(){
		this.OnApplicationQuit();
		Application.Quit();
	}
}
