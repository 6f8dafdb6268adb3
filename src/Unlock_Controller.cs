using UnityEngine;

using System.Collections.Generic;
using JsonFx.Json;

public class Unlock_Controller : MonoBehaviour {

	public UnlockControllerData controllerData;

	protected static Unlock_Controller instance;

	public static Unlock_Controller Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(Unlock_Controller)) as Unlock_Controller;
				if (instance == null) {
					GameObject controlObj = new GameObject("Unlock_Controller");
					DontDestroyOnLoad(controlObj);
					instance = controlObj.AddComponent<Unlock_Controller>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Binds to the save data's unlocks, hashes them by unlock_id, restores their flags from the
	/// saved JSON (unlock_id to [unlocked, completed]), then initializes each.
	/// </summary>
	public void Initialize() {
		SaveData_Local_Controller saveData = SaveData_Local_Controller.Instance;
		if (controllerData == null && saveData.ceUnlockData != null) {
			controllerData = saveData.ceUnlockData;
			controllerData.unlockHash = new Dictionary<int, Unlock>();
			foreach (Unlock unlock in controllerData.unlockList) {
				controllerData.unlockHash[unlock.unlockData.unlock_id] = unlock;
			}
			if (saveData._ceUnlockJSON != string.Empty) {
				foreach (KeyValuePair<int, bool[]> entry in JsonReader.Deserialize<Dictionary<int, bool[]>>(saveData._ceUnlockJSON)) {
					if (controllerData.unlockHash.ContainsKey(entry.Key)) {
						controllerData.unlockHash[entry.Key].unlockData.unlocked = entry.Value[0];
						controllerData.unlockHash[entry.Key].unlockData.completed = entry.Value[1];
					}
				}
			}
			foreach (Unlock unlock in controllerData.unlockList) {
				unlock.Initialize();
			}
		}
	}

	/// <summary>
	/// Before Initialize, hands back the saved JSON unchanged so a save does not drop it.
	/// </summary>
	public string GetJsonString() {
		if (controllerData == null) {
			return SaveData_Local_Controller.Instance._ceUnlockJSON;
		}
		Dictionary<int, bool[]> progress = new Dictionary<int, bool[]>();
		foreach (Unlock unlock in controllerData.unlockList) {
			progress[unlock.unlockData.unlock_id] = new bool[] { unlock.unlockData.unlocked, unlock.unlockData.completed };
		}
		return controllerData.unlockProgress = JsonWriter.Serialize(progress);
	}
}
