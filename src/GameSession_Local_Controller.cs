/*
 * Implements the session controller without a server: each request updates controllerData or the
 * given session in memory and reports success at once, before returning.
 */
using UnityEngine;

public class GameSession_Local_Controller : GameSession_Controller
{
	public override void CreateNewSinglePlayerSession()
	{
		// Replaces any current session. current_player_id copies player1_user_id, which is still
		// -1 on a fresh session; Initialize must have bound controllerData first.
		controllerData.current_session = new DB_GameSession();
		controllerData.current_session.current_player_id = controllerData.current_session.player1_user_id;
		controllerData.current_session.session_type = 4; // single player id
		controllerData.current_session.current_round = 0;
		controllerData.current_session.player1_session_score = 0;
		controllerData.current_session.player2_session_score = 0;
		controllerData.current_session.game_tied = false;
		controllerData.current_session.time_start = System.DateTime.UtcNow;
		
		controllerData.current_session.game_rounds.Add( new DB_GameRound() );
		
		cbCreateGameSuccess();
	}
	
	/// <summary>
	/// Marks the session as started and stamps the round time, then raises the start success event
	/// synchronously.
	/// </summary>
	public override void StartGameSession( DB_GameSession gameSession )
	{
		gameSession.session_started = true;
		gameSession.time_lastround = System.DateTime.UtcNow;
		
		base.StartGameSession( gameSession );
		
		base.cbStartGameSessionSuccess();
	}
	
	public override void SubmitYourGameSession( DB_GameSession sessionData )
	{
		if(sessionData == null)
		{
			return;
		}
		
		// Drops the session without saving, and reports the submit done; the argument is checked only for null.
		controllerData.current_session 			= null;
		cbSubmitGameSessionSuccess();
	}

	public override void UpdateGameSessionData()
	{		
		cbUpdateGameSessionDataSuccess();
	}
}
