/*
 * Holds one DB_User, created by Initialize only when none is assigned.
 */
using UnityEngine;

[System.Serializable]
public class DB_UserAccount : MonoBehaviour {

	public DB_User user = null;

	public void Initialize(){
		if (this.user == null) {
			this.user = new DB_User();
		}
	}
}
