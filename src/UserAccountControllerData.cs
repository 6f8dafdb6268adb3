/*
 * Wraps one DB_User and stores it as a JSON object whose "user" value is the user's own GetJSON
 * text, nested as a string.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

[System.Serializable]
public class UserAccountControllerData : MonoBehaviour
{
	public DB_User user;

	#region JSON_Methods
	public string GetJSON()
	{
		Dictionary<string, string> JSON_Map = new Dictionary<string, string>()
		{
			{"user", user.GetJSON()}
		};
		
		return JsonWriter.Serialize(JSON_Map);
	}
	
	/// <summary>
	/// Needs a "user" key and a non-null user, and loads into that existing instance.
	/// </summary>
	public void LoadJSON(string jsonData)
	{
		Dictionary<string, string> JSON_Map = JsonReader.Deserialize<Dictionary<string, string>>(jsonData);
		
		user.LoadJSON(JSON_Map["user"]);
	}
	#endregion //_JSON_Methods
}
