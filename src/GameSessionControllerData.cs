using UnityEngine;

// Game Session Controller
// takes care of managing game data remotely/locally for game sessions and competitions
[System.Serializable]
public class GameSessionControllerData : MonoBehaviour
{
	#region data structures
	public DB_GameSession										current_session;
	#endregion
}
