/*
 * Routes the game-session operations of GameSession_Controller to the shared REST_API instance and
 * turns its replies back into the base class's success and fail callbacks. For each server
 * request, it attaches its own handlers to the REST_API events and sends the request. It then
 * removes both handlers in whichever handler runs, so the subscription lasts for a single reply.
 * Successful create replies are stored in controllerData.current_session, and update replies
 * replace the user held by UserAccount_Controller. Every failure is shown through
 * UIPage_Controller.PushException before the matching fail callback runs.
 */
using UnityEngine;
using System.Linq;
using JsonFx.Json;
using EVTELIO.GameSession;

/// <summary>
/// Game session remote API controller will hadle all of the remote calls from the server REST API.
/// </summary>
public class GameSession_Remote_Controller : GameSession_Controller {

	public GameSession_Remote_Controller () : base()
	{
	}
	/// <summary>
	/// No request is made: a single-player session is reported as failed at once.
	/// </summary>
	public override void CreateNewSinglePlayerSession()
	{
		cbCreateGameFail();
	}
	public override void CreateNewHotSeatSession(long userId, string sessionPassword, long targetId)
	{
		// Handlers are added per request and removed in the success or fail callback; removing them
		// first keeps one subscription when a create call comes before the last one's reply.
		REST_API.Instance.eventCreateSessionSuccess  -= cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  -= cbREST_CreateSessionFail;
		REST_API.Instance.eventCreateSessionSuccess  += cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  += cbREST_CreateSessionFail;
		
		REST_API.Instance.CreateNewHotSeatSession(userId, sessionPassword, targetId);
	}
	public override void CreateNewRandomOpponentGameSession(long userId, string sessionPassword)
	{
		REST_API.Instance.eventCreateSessionSuccess  -= cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  -= cbREST_CreateSessionFail;
		REST_API.Instance.eventCreateSessionSuccess  += cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  += cbREST_CreateSessionFail;
		
		REST_API.Instance.CreateNewRandomOpponentGameSession(userId, sessionPassword);
	}
	public override void CreateNewEmailOrUserGameSession(long userId, string sessionPassword, string targetEmail, string targetAccountName, long targetId)
	{
		REST_API.Instance.eventCreateSessionSuccess  -= cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  -= cbREST_CreateSessionFail;
		REST_API.Instance.eventCreateSessionSuccess  += cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  += cbREST_CreateSessionFail;
		
		REST_API.Instance.CreateNewEmailOrUserGameSession(userId, sessionPassword, targetEmail, targetAccountName, targetId);
	}
	public override void CreateNewFacebookGameSession(long userId, string sessionPassword, long targetId)
	{
		REST_API.Instance.eventCreateSessionSuccess  -= cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  -= cbREST_CreateSessionFail;
		REST_API.Instance.eventCreateSessionSuccess  += cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  += cbREST_CreateSessionFail;
		
		REST_API.Instance.CreateNewFacebookGameSession(userId, sessionPassword, targetId);
	}
	public override void CreateNewTangoGameSession(long targetId)
	{
		REST_API.Instance.eventCreateSessionSuccess  -= cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  -= cbREST_CreateSessionFail;
		REST_API.Instance.eventCreateSessionSuccess  += cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail  += cbREST_CreateSessionFail;
		
		REST_API.Instance.CreateNewTangoGameSession(targetId);
	}
	/// <summary>
	/// Both handlers are removed, not just this one, so the fail handler does not stay attached and
	/// fire on a later create reply.
	/// </summary>
	protected virtual void cbREST_CreateSessionSuccess(DB_GameSession gameSession)
	{
		REST_API.Instance.eventCreateSessionSuccess -= cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail -= cbREST_CreateSessionFail;
		
		// Stored before cbCreateGameSuccess runs, so the base class's success path can read the
		// new session from controllerData.
		controllerData.current_session = gameSession;
		cbCreateGameSuccess();
	}
	protected virtual void cbREST_CreateSessionFail(string exception, string description)
	{
		REST_API.Instance.eventCreateSessionSuccess -= cbREST_CreateSessionSuccess;
		REST_API.Instance.eventCreateSessionFail -= cbREST_CreateSessionFail;
		
		// The server's title and text are shown to the user before cbCreateGameFail runs; the
		// remaining arguments are passed as empty strings and nulls.
		UIPage_Controller.ins.PushException(exception, description, string.Empty, string.Empty, null, null);
		cbCreateGameFail();
	}
	/// <summary>
	/// Makes no server call: the given session becomes current and success is reported straight
	/// away.
	/// </summary>
	public override void StartGameSession(DB_GameSession gameSession)
	{
		controllerData.current_session = gameSession;
		cbStartGameSessionSuccess();
	}
	/// <summary>
	/// Stores a session received from the server for a started round and reports success the same
	/// way StartGameSession does.
	/// </summary>
	protected virtual void cbREST_StartGameSessionSuccess(DB_GameSession gameSession)
	{
		controllerData.current_session = gameSession;
		cbStartGameSessionSuccess();
	}
	protected virtual void cbREST_StartGameSessionFail(string exception, string description)
	{
		UIPage_Controller.ins.PushException(exception, description, string.Empty, string.Empty, null, null);
		cbStartGameSessionFail();
	}
	
	/// <summary>
	/// Returns on null; otherwise sends the session to the server, answered by the submit callbacks below.
	/// </summary>
	public override void SubmitYourGameSession(DB_GameSession sessionData)
	{
		if(sessionData == null)
			return;
		REST_API.Instance.eventSubmitGameSessionDataSuccess += cbRest_SubmitGameSessionSuccess;
		REST_API.Instance.eventSubmitGameSessionDataFail += cbRest_SubmitGameSessionFail;
		// The user id comes from UserAccount_Controller, so that controller must already hold a
		// user before submitting. The session id is taken from the session being sent.
		REST_API.Instance.SubmitGameSession(UserAccount_Controller.Instance.controllerData.user.user_id, sessionData.session_id, sessionData);
	}
	/// <summary>
	/// Raises the REST call on success event.
	/// </summary>
	/// <param name="sessionData">Session data.</param>
	private void cbRest_SubmitGameSessionSuccess(DB_GameSession sessionData)
	{
		// Removing both handlers ends this submit's subscription, whichever way the server
		// answered.
		REST_API.Instance.eventSubmitGameSessionDataSuccess -= cbRest_SubmitGameSessionSuccess;
		REST_API.Instance.eventSubmitGameSessionDataFail -= cbRest_SubmitGameSessionFail;
		
		// The session the server sent back is not stored; only success is reported.
		cbSubmitGameSessionSuccess();
	}
	/// <summary>
	/// Raises the REST call on fail event.
	/// </summary>
	/// <param name="exception">Exception.</param>
	/// <param name="description">Description.</param>
	private void cbRest_SubmitGameSessionFail(string exception, string description)
	{
		REST_API.Instance.eventSubmitGameSessionDataSuccess -= cbRest_SubmitGameSessionSuccess;
		REST_API.Instance.eventSubmitGameSessionDataFail -= cbRest_SubmitGameSessionFail;
		
		UIPage_Controller.ins.PushException(exception, description, string.Empty, string.Empty, null, null);
		cbSubmitGameSessionFail();
	}
	
	public override void UpdateGameSessionData()
	{
		REST_API.Instance.eventGetSessionDataSuccess += cbRest_UpdateGameSessionDataSuccess;
		REST_API.Instance.eventGetSessionDataFail += cbRest_UpdateGameSessionDataFail;
		
		// Id and session password come from the current user in UserAccount_Controller, so it must
		// already hold a user.
		REST_API.Instance.UpdateGameSessionData(UserAccount_Controller.Instance.controllerData.user.user_id, UserAccount_Controller.Instance.controllerData.user.session_password);
	}
	private void cbRest_UpdateGameSessionDataSuccess(DB_UpdatePacketGameData gameSessionPacket)
	{
		REST_API.Instance.eventGetSessionDataSuccess -= cbRest_UpdateGameSessionDataSuccess;
		REST_API.Instance.eventGetSessionDataFail -= cbRest_UpdateGameSessionDataFail;
		
		//Update the user	
		UserAccount_Controller.Instance.controllerData.user = gameSessionPacket.user;
		
		// By now the user object held by UserAccount_Controller has been replaced wholesale by the
		// packet's user, so later reads see the server's values.
		cbUpdateGameSessionDataSuccess();
	}
	private void cbRest_UpdateGameSessionDataFail(string exception, string description)
	{
		REST_API.Instance.eventGetSessionDataSuccess -= cbRest_UpdateGameSessionDataSuccess;
		REST_API.Instance.eventGetSessionDataFail -= cbRest_UpdateGameSessionDataFail;
		
		// On failure the locally held user is left unchanged, and the server's message is shown
		// before cbUpdateGameSessionDataFail runs.
		UIPage_Controller.ins.PushException(exception, description, string.Empty, string.Empty, null, null);
		cbUpdateGameSessionDataFail();
	}
}
