using UnityEngine;

public class UserAccount_Controller : MonoBehaviour {

	public UserAccountControllerData controllerData;
	public static bool loggedIn = false;

	protected static UserAccount_Controller instance;

	public delegate void EventLoginAccountSuccess_EventHandler(bool newUser);
	public event EventLoginAccountSuccess_EventHandler eventLoginAccountSuccess;

	#region initialization

	/// <summary>
	/// The controller in the scene, else a persistent object with the local subclass.
	/// </summary>
	public static UserAccount_Controller Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(UserAccount_Controller)) as UserAccount_Controller;
				if (instance == null) {
					GameObject controlObj = new GameObject("UserAccount_Controller");
					DontDestroyOnLoad(controlObj);
					instance = controlObj.AddComponent<UserAccount_Local_Controller>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Binds to the save data's account data (made there when the scene has none) and fills it from
	/// the saved JSON.
	/// </summary>
	public void Initialize() {
		if (controllerData == null) {
			SaveData_Local_Controller saveData = SaveData_Local_Controller.Instance;
			if (saveData.ceUserAccountData == null) {
				saveData.ceUserAccountData = saveData.gameObject.AddComponent<UserAccountControllerData>();
			}
			controllerData = saveData.ceUserAccountData;
			if (controllerData.user == null) {
				controllerData.user = new DB_User();
			}
			if (saveData._ceUserAccountJSON != string.Empty) {
				controllerData.LoadJSON(saveData._ceUserAccountJSON);
			}
		}
	}

	/// <summary>
	/// Before Initialize, hands back the saved JSON unchanged so a save does not drop it.
	/// </summary>
	public virtual string GetJsonString() {
		return (controllerData == null) ? SaveData_Local_Controller.Instance._ceUserAccountJSON : controllerData.GetJSON();
	}

	#endregion

	#region account methods

	public virtual void LoginGuest() {}

	protected virtual void ResetGuestAccount() {}

	public virtual void LogoutUser(bool clearUserData) {
		loggedIn = false;
	}

	public virtual void SaveUserData() {}

	#endregion

	#region callbacks

	protected virtual void cbLoginSuccess(bool newUser) {
		loggedIn = true;
		if (eventLoginAccountSuccess != null) {
			eventLoginAccountSuccess(newUser);
		}
	}

	protected virtual void cbLoginFail() {
		loggedIn = false;
		Util.Instance.DebugLog("UserAccount_Controller: login failed");
	}

	protected virtual void cbSaveUserDataSuccess() {
		Util.Instance.DebugLog("UserAccount_Controller: user data saved");
	}

	protected virtual void cbSaveUserDataFail() {
		Util.Instance.DebugLog("UserAccount_Controller: saving user data failed");
	}

	#endregion
}
