using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

[System.Serializable]
public class LevelDifficultyControllerData : MonoBehaviour
{
	#region data
	
	public LevelDifficultyData 		currentDifficultyLevel; 					// the current level's difficulty
	public List<LevelDifficultyData> levelList; 								// list of level difficulty data
	
	public string 					levelProgress = string.Empty; 				// json string
	
	#endregion
	
	#region json strings
	
	/// <summary>
	/// levelList is saved as its difficulty keys, in their own JSON string nested as a string
	/// value, so the data is encoded twice; the tables stay on the level components.
	/// </summary>
	public string GetJSON()
	{
		Dictionary<string, string> dataPack = new Dictionary<string, string> ();
		dataPack["levelList"] = JsonWriter.Serialize ( levelList.ConvertAll ( level => level.DifficultyKey ) );
		dataPack["levelProgress"] = levelProgress;
		
		return JsonWriter.Serialize ( dataPack );
	}
	
	/// <summary>
	/// Throws if either key is missing; the reverse of GetJSON's double encoding. Each saved key
	/// names this component's own level of that key.
	/// </summary>
	public void LoadJSON( string jsonData )
	{
		Dictionary<string, string> loadedDataPack = JsonReader.Deserialize<Dictionary<string, string>> ( jsonData );

		levelList = JsonReader.Deserialize<List<string>> ( loadedDataPack["levelList"] ).ConvertAll ( key => levelList.Find ( level => level.DifficultyKey == key ) );
		levelProgress = loadedDataPack["levelProgress"];
	}

	#endregion
}
