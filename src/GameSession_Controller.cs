/*
 * Defines the session controller's public surface: request methods for creating, starting,
 * submitting and refreshing sessions, and a success and a failure event for each. The request
 * methods here have empty bodies; a subclass overrides them and reports the outcome through the
 * protected cb methods, which raise the matching event. Instance finds an existing controller in
 * the scene or creates a GameObject carrying GameSession_Local_Controller, and Initialize binds
 * the GameSessionControllerData held by SaveData_Local_Controller, which subclasses read and write
 * as the current session.
 */
using UnityEngine;

public class GameSession_Controller : MonoBehaviour
{
	public enum SESSION_STATE
	{
		Session_YourTurn,
		Session_TheirTurn,
		Session_Completed
	};
	
	#region controller data
	public GameSessionControllerData				controllerData;
	
	/// <summary>
	/// Cached after the first lookup; a destroyed instance compares equal to null under Unity's
	/// rules, so the next read searches again.
	/// </summary>
	protected static GameSession_Controller 		instance;
	protected static bool							initialized = false;
	
	#endregion
	
	#region delegates
	
	public delegate void EventCreateGameSuccess_EventHandler();
	public event EventCreateGameSuccess_EventHandler             eventCreateGameSuccess;
	
	public delegate void EventCreateGameFail_EventHandler();
	public event EventCreateGameFail_EventHandler                eventCreateGameFail;

	public delegate void EventStartGameSessionSuccess_EventHandler();
	public event EventStartGameSessionSuccess_EventHandler             		eventStartGameSessionSuccess;

	public delegate void EventStartGameSessionFail_EventHandler();
	public event EventStartGameSessionFail_EventHandler                		eventStartGameSessionFail;

	public delegate void EventSubmitGameSessionSuccess_EventHandler();
	public event EventSubmitGameSessionSuccess_EventHandler             	eventSubmitGameSessionSuccess;

	public delegate void EventSubmitGameSessionFail_EventHandler();
	public event EventSubmitGameSessionFail_EventHandler                	eventSubmitGameSessionFail;
	
	public delegate void EventUpdateGameSessionDataSuccess_EventHandler();
	public event EventUpdateGameSessionDataSuccess_EventHandler             eventUpdateGameSessionDataSuccess;

	public delegate void EventUpdateGameSessionDataFail_EventHandler();
	public event EventUpdateGameSessionDataFail_EventHandler                eventUpdateGameSessionDataFail;
	
	#endregion
	
	#region initialization
	
	public static GameSession_Controller Instance
	{
		get
		{
			if ( instance == null )
			{
				// An existing controller in any loaded scene is reused before a new one is built.
				instance = FindObjectOfType( typeof( GameSession_Controller) ) as GameSession_Controller;
				
				if (instance == null)
				{
					// The fallback object survives scene loads and carries the local subclass, so
					// callers get working session methods rather than the empty base ones.
					GameObject managerController = new GameObject ( "GameSession_Controller" );
					DontDestroyOnLoad ( managerController );
					instance = managerController.AddComponent <GameSession_Local_Controller>();
				}
			}
			
			return instance;
		}
	}
	
		/// <summary>
		/// The flag is static, so a new instance made after the first one initialized (a reloaded
		/// level) still binds its own controllerData.
		/// </summary>
		public void Initialize()
	{
		// to prevent it from trying to re-init itself if
		// it is already connected to the load manager
		if ( initialized == false || controllerData == null )
		{
			controllerData = SaveData_Local_Controller.Instance.ceGameSessionData;
			initialized = true;
		}
	}
	
	/// <summary>
	/// Returns an empty string before Initialize has bound data; after that, the whole
	/// GameSessionControllerData is serialized with JsonFx.
	/// </summary>
	public virtual string GetJsonString ()
	{
		if ( controllerData == null )
		{
			return string.Empty;
		}
		
		return JsonFx.Json.JsonWriter.Serialize ( controllerData );
	}

	#endregion
	
	#region create new game
	
	public virtual void CreateNewSinglePlayerSession()
	{}
	
	public virtual void CreateNewHotSeatSession( long userId, string sessionPassword, long targetId )
	{}
	
	public virtual void CreateNewRandomOpponentGameSession( long userId, string sessionPassword )
	{}
	
	public virtual void CreateNewEmailOrUserGameSession( long userId, string sessionPassword, string targetEmail, string targetAccountName, long targetId )
	{}
	
	public virtual void CreateNewFacebookGameSession( long userId, string sessionPassword, long targetId )
	{}

	public virtual void CreateNewTangoGameSession(long targetId)
	{}
	#endregion
	
	#region callback to connect to controller
	
	/// <summary>
	/// Each cb method checks for subscribers before raising, so reporting an outcome with no
	/// handlers attached does nothing. A subclass may call these synchronously from inside the
	/// request method, so handlers should be attached before the request is made.
	/// </summary>
	protected virtual void cbCreateGameSuccess()
	{
		if ( eventCreateGameSuccess != null )
		{
			eventCreateGameSuccess ();
		}
	}
	
	protected virtual void cbCreateGameFail()
	{
		if ( eventCreateGameFail != null )
		{
			eventCreateGameFail ();
		}
	}
	
	#endregion
	
	#region start new game
	
	/// <summary>
	/// A subclass override may call base.StartGameSession; that call has no effect here.
	/// </summary>
	public virtual void StartGameSession( DB_GameSession gameSession )
	{}
	
	protected virtual void cbStartGameSessionSuccess()
	{
		if ( eventStartGameSessionSuccess != null )
		{
			eventStartGameSessionSuccess ();
		}
	}
	
	protected virtual void cbStartGameSessionFail()
	{
		if ( eventStartGameSessionFail != null )
		{
			eventStartGameSessionFail ();
		}
	}
	
	#endregion
	
	#region submit game
	
	public virtual void SubmitYourGameSession( DB_GameSession sessionData )
	{}
	
	protected virtual void cbSubmitGameSessionSuccess()
	{
		if ( eventSubmitGameSessionSuccess != null )
		{
			eventSubmitGameSessionSuccess ();
		}
	}
	
	protected virtual void cbSubmitGameSessionFail()
	{
		if ( eventSubmitGameSessionFail != null )
		{
			eventSubmitGameSessionFail ();
		}
	}
	
	#endregion
	
	#region pulling down data
	
	public virtual void UpdateGameSessionData()
	{}

	protected virtual void cbUpdateGameSessionDataSuccess()
	{
		if ( eventUpdateGameSessionDataSuccess != null )
		{
			eventUpdateGameSessionDataSuccess ();
		}
	}
	
	protected virtual void cbUpdateGameSessionDataFail()
	{
		if ( eventUpdateGameSessionDataFail != null )
		{
			eventUpdateGameSessionDataFail ();
		}
	}
	#endregion
}
