using UnityEngine;

using System.Collections.Generic;
using JsonFx.Json;

public class Tutorial_Controller : MonoBehaviour {

	public TutorialControllerData controllerData;

	private bool tutorialsStarted = false;
	protected static Tutorial_Controller instance;

	#region initialization

	public static Tutorial_Controller Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(Tutorial_Controller)) as Tutorial_Controller;
				if (instance == null) {
					GameObject controlObj = new GameObject("Tutorial_Controller");
					DontDestroyOnLoad(controlObj);
					instance = controlObj.AddComponent<Tutorial_Controller>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Binds to the save data's tutorials and restores their completed flags from the saved JSON
	/// (tutorial name to completed). With tutorials switched off nothing is bound, so none is active.
	/// </summary>
	public void Initialize() {
		SaveData_Local_Controller saveData = SaveData_Local_Controller.Instance;
		if (controllerData == null && !saveData.switch_disable_tutorials && saveData.ceTutorialData != null) {
			controllerData = saveData.ceTutorialData;
			if (saveData._ceTutorialJSON != string.Empty) {
				Dictionary<string, bool> progress = JsonReader.Deserialize<Dictionary<string, bool>>(saveData._ceTutorialJSON);
				foreach (Tutorial tutorial in controllerData.tutorialList) {
					if (progress.ContainsKey(tutorial.tutorialData.name)) {
						tutorial.tutorialData.completed = progress[tutorial.tutorialData.name];
					}
				}
			}
			UnityAppState_Controller.Instance.eventApplicationStateChanged += cbAppStepChanged;
		}
	}

	/// <summary>
	/// Before Initialize, hands back the saved JSON unchanged so a save does not drop it.
	/// </summary>
	public string GetJsonString() {
		if (controllerData == null) {
			return SaveData_Local_Controller.Instance._ceTutorialJSON;
		}
		Dictionary<string, bool> progress = new Dictionary<string, bool>();
		foreach (Tutorial tutorial in controllerData.tutorialList) {
			progress[tutorial.tutorialData.name] = tutorial.tutorialData.completed;
		}
		return controllerData.tutorialProgress = JsonWriter.Serialize(progress);
	}

	#endregion

	/// <summary>
	/// True while a tutorial runs, or while one that needs no game event to start is not completed.
	/// </summary>
	public bool IsTutorialActive() {
		if (controllerData != null) {
			foreach (Tutorial tutorial in controllerData.tutorialList) {
				TutorialData data = tutorial.tutorialData;
				if (!data.completed && (data.activated || data.condition_game_event == null)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// On the first gameplay step: when a tutorial is due, the main menu was skipped, so the game
	/// session is started here; then every tutorial not completed is initialized.
	/// </summary>
	private void cbAppStepChanged(GlobalReferences.AppStepType appStepType) {
		if (appStepType == GlobalReferences.AppStepType.AppStep_Gameplay && !tutorialsStarted) {
			tutorialsStarted = true;
			if (IsTutorialActive()) {
				GameObject gameplayAppState = GameObject.Find("AS_Gameplay");
				if (gameplayAppState != null) {
					gameplayAppState.SendMessage("StartGameSession", SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach (Tutorial tutorial in controllerData.tutorialList) {
				if (!tutorial.tutorialData.completed) {
					tutorial.eventAvailable += cbTutorialAvailable;
					tutorial.eventComplete += cbTutorialComplete;
					tutorial.Initialize();
				}
			}
		}
	}

	/// <summary>
	/// One tutorial runs at a time; one that becomes available meanwhile waits for it to end.
	/// </summary>
	private void cbTutorialAvailable(Tutorial tutorial) {
		foreach (Tutorial other in controllerData.tutorialList) {
			if (other.tutorialData.activated && !other.tutorialData.completed) {
				return;
			}
		}
		tutorial.Activate();
	}

	/// <summary>
	/// Raised before the tutorial is marked completed, so it is skipped by reference.
	/// </summary>
	private void cbTutorialComplete(Tutorial tutorial) {
		foreach (Tutorial next in controllerData.tutorialList) {
			if (next != tutorial && next.tutorialData.available && !next.tutorialData.activated && !next.tutorialData.completed) {
				next.Activate();
				return;
			}
		}
	}
}
