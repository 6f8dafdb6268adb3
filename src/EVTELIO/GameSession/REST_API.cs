/*
 * Wraps the game-session endpoints of the server's REST API behind one shared instance. Each
 * public request method puts its arguments into a string-keyed dictionary, turns it into JSON
 * through RemoteConnection.BuildJSONString, and hands the endpoint path, that JSON and a private
 * success and fail callback to RemoteJSONCall. When the reply arrives, the success callback
 * deserializes it with JsonFx into a session or update-packet object, and the fail callback
 * deserializes it into a dictionary. Each then raises the matching public event if anyone has
 * subscribed. Callers must subscribe to the events before sending a request, since replies reach
 * them only through those events.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

namespace EVTELIO.GameSession
{
	public class REST_API
	{
		//The instance of the REST API Class
		private static REST_API ins;
		
		public delegate void EventCreateSessionSuccess_EventHandler(DB_GameSession gameSession);
		/// <summary>
		/// Failure handlers receive the reply's exception_title first and its exception text
		/// second.
		/// </summary>
		public delegate void EventCreateSessionFail_EventHandler(string exception, string exceptionDescription);

		public delegate void EventStartGameSessionSuccess_EventHandler(DB_GameSession gameSession);
		public delegate void EventStartGameSessionFail_EventHandler(string exception, string exceptionDescription);
		
		public delegate void EventSubmitGameSessionDataSuccess_EventHandler(DB_GameSession gameSession);
		public delegate void EventSubmitGameSessionDataFail_EventHandler(string exception, string exceptionDescription);
		
		public delegate void EventGetSessionDataSuccess_EventHandler(DB_UpdatePacketGameData sessionPacket);
		public delegate void EventGetSessionDataFail_EventHandler(string exception, string exceptionDescription);

		/// <summary>
		/// Because the instance is shared, any subscriber to these events hears the reply to a
		/// create request of any kind sent by anyone. GameSession_Remote_Controller therefore
		/// removes its handlers once a reply arrives.
		/// </summary>
		public event EventCreateSessionSuccess_EventHandler eventCreateSessionSuccess;
		public event EventCreateSessionFail_EventHandler eventCreateSessionFail;
		
		public event EventStartGameSessionSuccess_EventHandler eventStartGameSessionSuccess;
		public event EventStartGameSessionFail_EventHandler eventStartGameSessionFail;
		
		public event EventSubmitGameSessionDataSuccess_EventHandler eventSubmitGameSessionDataSuccess;
		public event EventSubmitGameSessionDataFail_EventHandler eventSubmitGameSessionDataFail;
		
		public event EventGetSessionDataSuccess_EventHandler eventGetSessionDataSuccess;
		public event EventGetSessionDataFail_EventHandler eventGetSessionDataFail;
		/// <summary>
		/// Gets the instance of this REST API Class.
		/// </summary>
		/// <value>The instance.</value>
		public static REST_API Instance {
			get
			{
				if(ins == null)
				{
					ins = new REST_API();
				}
				return ins;
			}
		}
		/// <summary>
		/// Creates a new hot seat session.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="sessionPassword">Session password.</param>
		/// <param name="targetId">Target identifier.</param>
		public void CreateNewHotSeatSession(long userId, string sessionPassword, long targetId)
		{
			// Dictionary keys become the JSON field names the endpoint reads. Add throws on a
			// repeated key, so each field is added once.
			Dictionary<string, object> makeUserDict = new Dictionary<string, object>();
			makeUserDict.Add("user_id", userId);
			makeUserDict.Add("session_password", sessionPassword);
			
			//Target user in HotSeat game always has a user_id of 1
			makeUserDict.Add("user_target_id", 1);
			
			// Nothing is returned here. The reply is handled in whichever of the two passed
			// callbacks RemoteJSONCall invokes with the raw response string.
			RemoteConnection.Instance.RemoteJSONCall("Home/CreateNewHotSeatGameSession", RemoteConnection.Instance.BuildJSONString(makeUserDict), cbREST_CreateSessionSuccess, cbREST_CreateSessionFail, 0f);
		}
		/// <summary>
		/// Creates a new random opponent game session.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="sessionPassword">Session password.</param>
		public void CreateNewRandomOpponentGameSession(long userId, string sessionPassword)
		{
			Dictionary<string, object> makeUserDict = new Dictionary<string, object>();
			makeUserDict.Add("user_id", userId);
			makeUserDict.Add("session_password", sessionPassword);
			
			// Only the caller's id and password are sent. No target field is included, unlike the
			// other create requests.
			RemoteConnection.Instance.RemoteJSONCall("Home/CreateNewRandomOpponentGameSession", RemoteConnection.Instance.BuildJSONString(makeUserDict), cbREST_CreateSessionSuccess, cbREST_CreateSessionFail, 0f);
		}
		/// <summary>
		/// Creates a new email or user game session.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="sessionPassword">Session password.</param>
		/// <param name="targetEmail">Target email.</param>
		/// <param name="targetAccountName">Target account name.</param>
		/// <param name="targetId">Target identifier.</param>
		public void CreateNewEmailOrUserGameSession(long userId, string sessionPassword, string targetEmail, string targetAccountName, long targetId)
		{
			// Email, account name and user_target_id are all sent together and passed as given,
			// null or empty included. This method does not choose between them.
			Dictionary<string, object> makeUserDict = new Dictionary<string, object>();
			makeUserDict.Add("user_id", userId);
			
			makeUserDict.Add("session_password", sessionPassword);
			
			makeUserDict.Add("email", targetEmail);
			
			makeUserDict.Add("account_name", targetAccountName);
			
			makeUserDict.Add("user_target_id", targetId);
			
			RemoteConnection.Instance.RemoteJSONCall("Home/CreateNewEmailOrUserGameSession", RemoteConnection.Instance.BuildJSONString(makeUserDict), cbREST_CreateSessionSuccess, cbREST_CreateSessionFail, 0f);
		}
		/// <summary>
		/// Same payload shape as the hot-seat request, except that user_target_id carries the given
		/// targetId.
		/// </summary>
		public void CreateNewFacebookGameSession(long userId, string sessionPassword, long targetId)
		{
			Dictionary<string, object> makeUserDict = new Dictionary<string, object>();
			makeUserDict.Add("user_id", userId);
			
			makeUserDict.Add("session_password", sessionPassword);

			makeUserDict.Add("user_target_id", targetId);

			
			RemoteConnection.Instance.RemoteJSONCall("Home/CreateNewFacebookGameSession", RemoteConnection.Instance.BuildJSONString(makeUserDict), cbREST_CreateSessionSuccess, cbREST_CreateSessionFail, 0f);
		}
		/// <summary>
		/// Creates a new tango game session.
		/// </summary>
		/// <param name="targetId">Target identifier.</param>
		public void CreateNewTangoGameSession(long targetId)
		{
		}
		/// <summary>
		/// Raises the REST call on success event.
		/// </summary>
		/// <param name="response">Response.</param>
		private void cbREST_CreateSessionSuccess(string response)
		{
			Util.Instance.DebugLog (">>CLIENT SETTINGS<< OnGameSessionCreateSuccess", 12);
			// The whole response string is parsed as one DB_GameSession, and that same object is
			// handed to every subscriber of eventCreateSessionSuccess.
			DB_GameSession newSessionData = JsonReader.Deserialize<DB_GameSession>(response);
			
			// With no handler attached, the reply is parsed and then dropped.
			if(eventCreateSessionSuccess != null)
			{
				eventCreateSessionSuccess(newSessionData);
			}
		}
		/// <summary>
		/// Raises the REST call on fail event.
		/// </summary>
		/// <param name="response">Response.</param>
		private void cbREST_CreateSessionFail(string response)
		{
			Util.Instance.DebugLog (">>CLIENT SETTINGS<< OnGameSessionCreateFail", 12);
			// The failure body is read as a loose dictionary. When a subscriber is attached, it
			// must hold both exception_title and exception, because the dictionary indexer below
			// throws KeyNotFoundException if either key is absent.
			Dictionary<string, object> exception = JsonReader.Deserialize<Dictionary<string, object>>(response);
			
			if(eventCreateSessionFail != null)
			{
				eventCreateSessionFail(exception["exception_title"].ToString(), exception["exception"].ToString());
			}
        }
		/// <summary>
		/// Starts the game session.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="sessionPassword">Session password.</param>
		/// <param name="sessionId">Session identifier.</param>
		public void StartGameSession(long userId, string sessionPassword, long sessionId, string powerupString)
		{
			Dictionary<string, object> makeUserDict = new Dictionary<string, object>();
			makeUserDict.Add("user_id", userId);
			makeUserDict.Add("session_password", sessionPassword);
			makeUserDict.Add("session_id", sessionId);
			// powerups_purchased is one string built by the caller; this method does not check or
			// split it.
			makeUserDict.Add("powerups_purchased", powerupString);
			
			
			// Reaches the StartUserRound endpoint. A successful reply is parsed into a
			// DB_GameSession and only passed on through eventStartGameSessionSuccess; nothing is
			// stored here.
			RemoteConnection.Instance.RemoteJSONCall("Home/StartUserRound", RemoteConnection.Instance.BuildJSONString(makeUserDict), cbREST_StartGameSessionSuccess, cbREST_StartGameSessionFail, 0f);
		}
		private void cbREST_StartGameSessionSuccess(string response)
		{
			DB_GameSession newSessionData = JsonReader.Deserialize<DB_GameSession>(response);
			
			if(eventStartGameSessionSuccess != null)
			{
				eventStartGameSessionSuccess(newSessionData);
			}
		}

		/// <summary>
		/// Declared protected virtual while the other callbacks are private, so a derived class can
		/// override how a failed start is reported.
		/// </summary>
		protected virtual void cbREST_StartGameSessionFail(string response)
		{
			Dictionary<string, object> exception = JsonReader.Deserialize<Dictionary<string, object>>(response);
			
			if(eventStartGameSessionFail != null)
			{
				eventStartGameSessionFail(exception["exception_title"].ToString(), exception["exception"].ToString());
			}
        }
		/// <summary>
		/// Updates the game session data.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="sessionPassword">Session password.</param>
		public void UpdateGameSessionData(long userId, string sessionPassword)
		{
			Dictionary<string, object> makeUserDict = new Dictionary<string, object>();
			makeUserDict.Add("user_id", userId);
			makeUserDict.Add("session_password", sessionPassword);
			
			// The reply is a DB_UpdatePacketGameData rather than a session, and it is delivered
			// through eventGetSessionDataSuccess.
			RemoteConnection.Instance.RemoteJSONCall("Home/GetUpdatedGameSessionData", RemoteConnection.Instance.BuildJSONString(makeUserDict), cbREST_GetSessionDataSuccess, cbREST_GetSessionDataFail, 0f);
		}
		private void cbREST_GetSessionDataSuccess(string response)
		{
			Util.Instance.DebugLog (">>CLIENT SETTINGS<< OnUpdateGameSessionDataSuccess", 12);
			DB_UpdatePacketGameData newSessionData = JsonReader.Deserialize<DB_UpdatePacketGameData>(response);
			
			if(eventGetSessionDataSuccess != null)
			{
				eventGetSessionDataSuccess(newSessionData);
			}
		}
		
		private void cbREST_GetSessionDataFail(string response)
		{
			// Reads the same exception_title and exception fields as the other failure callbacks.
			Dictionary<string, object> exception = JsonReader.Deserialize<Dictionary<string, object>>(response);
			
			if(eventGetSessionDataFail != null)
			{
				eventGetSessionDataFail(exception["exception_title"].ToString(), exception["exception"].ToString());
			}
		}
		/// <summary>
		/// Submits the game session.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="sessionId">Session identifier.</param>
		/// <param name="gameSession">Game session.</param>
		public void SubmitGameSession(long userId, long sessionId, DB_GameSession gameSession)
		{
			Util.Instance.DebugLog (">>CLIENT SETTINGS<< OnQuitSessionSubmitSessionData", 12);
			
			Dictionary<string, object> makeUserDict = new Dictionary<string, object>();
			makeUserDict.Add("user_id", userId);
			makeUserDict.Add("session_id", sessionId);
			// Unlike the other requests, which put only numbers and strings in the dictionary,
			// this one puts the whole DB_GameSession object in it. What is sent for session_data
			// therefore depends on how BuildJSONString serializes that object.
			makeUserDict.Add("session_data", gameSession);
			
			RemoteConnection.Instance.RemoteJSONCall("Home/SubmitUserSessionData", RemoteConnection.Instance.BuildJSONString(makeUserDict), cbREST_SubmitUserSessionDataSuccess, cbREST_SubmitUserSessionDataFail, 0f);
		}
		
		/// <summary>
		/// Raises the REST call on success event.
		/// </summary>
		/// <param name="response">Response.</param>
		private void cbREST_SubmitUserSessionDataSuccess(string response)
		{
			Util.Instance.DebugLogError (">>REST CONTROLLER<< OnSubmitUserSessionDataSuccess", 12);

			// The server's reply to a submit is parsed as a DB_GameSession and passed on
			// unchanged.
			DB_GameSession sessionData = JsonReader.Deserialize<DB_GameSession>(response);
			
			if(eventSubmitGameSessionDataSuccess != null)
			{
				eventSubmitGameSessionDataSuccess(sessionData);
			}
		}
		/// <summary>
		/// Raises the REST call on fail event.
		/// </summary>
		/// <param name="response">Response.</param>
		private void cbREST_SubmitUserSessionDataFail(string response)
		{
			// The raw response text is logged before parsing, so the server's failure body is
			// recorded even if reading its keys throws.
			Util.Instance.DebugLogError (">>REST CONTROLLER<< OnSubmitUserSessionDataFail: " + response, 12);
			Dictionary<string, object> exception = JsonReader.Deserialize<Dictionary<string, object>>(response);
			
			if(eventSubmitGameSessionDataFail != null)
			{
				eventSubmitGameSessionDataFail(exception["exception_title"].ToString(), exception["exception"].ToString());
			}
		}
	}
}
