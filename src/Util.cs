using UnityEngine;
using System;

public enum LogType { REMOTE_CONNECTION, SAVE_DATA_LOCAL_CONTROLLER }
public enum LogLevel { DEV1 }

/// <summary>
/// Logging, and showing or hiding an object with its children. Logs are written unless the build
/// is a production one with its log switch off, as read by Initialize.
/// </summary>
public class Util {
	public enum iTweenDebug_Type { Function_Trace }

	public bool logEnabled = true;

	private static Util ins;
	public static Util Instance {
		get {
			if (ins == null) {
				ins = new Util();
			}
			return ins;
		}
	}

	public void Initialize() {
		SaveData_Local_Controller saveData = SaveData_Local_Controller.Instance;
		logEnabled = saveData.publishSettings != SaveData_Local_Controller.PublishSettings.PUBLISH_PRODUCTION || saveData.switch_debug_log_production;
	}

	//==================================================================
	// Logging: every level is written; a tag (DebugLevel, LogType, LogLevel) prefixes the message
	//==================================================================
	public void DebugLog(string message, int level = 0) {
		if (logEnabled) {
			Debug.Log(message);
		}
	}

	public void DebugLog(string message, Enum tag) {
		DebugLog(tag + ": " + message);
	}

	public void DebugLog(string message, Color color) {
		DebugLog(message);
	}

	public void DebugLogError(string message, int level) {
		Debug.LogError(message);
	}

	//==================================================================
	// Objects: includeInactive also reaches children that are switched off
	//==================================================================
	public void ShowGameObjectAndChildren(GameObject go, bool includeInactive = false) {
		ForTree(go.transform, includeInactive, t => { if (t.renderer != null) t.renderer.enabled = true; });
	}

	public void HideGameObjectAndChildren(GameObject go, bool includeInactive) {
		ForTree(go.transform, includeInactive, t => { if (t.renderer != null) t.renderer.enabled = false; });
	}

	public void EnableGameObjectCollision(GameObject go, bool enable) {
		ForTree(go.transform, true, t => { if (t.collider != null) t.collider.enabled = enable; });
	}

	private void ForTree(Transform t, bool includeInactive, Action<Transform> action) {
		if (includeInactive || t.gameObject.active) {
			action(t);
			for (int i = 0; i < t.childCount; i++) ForTree(t.GetChild(i), includeInactive, action);
		}
	}

	public void ActivateNGUIGameObjectAndChildren(GameObject go) {
		NGUITools.SetActive(go, true);
	}

	public void DeactivateNGUIGameObjectAndChildren(GameObject go) {
		NGUITools.SetActive(go, false);
	}
}
