using UnityEngine;
using EVTELIO.GameLevelData;
//------------------------------------------------------------------------
//-----------------------------------------------------------------------
public class AS_Gameplay : AppStep
{
    //--------------------------------------------
    public AS_Gameplay()
    {

    }

    //--------------------------------------------
    void Start()
    {
        // Runs on the first frame, after every Awake in the scene, so the singleton controllers
        // used by Initialize already exist.
        Initialize();
    }

    /////////////////////////////////////////////
    #region PROTECTED METHODS
    //--------------------------------------------
    override protected void Initialize()
    {

        // Core gameplay controllers must exist before the session-ended event below is subscribed
        // to on the same controller.
        GameDataController.Instance.InitializeCoreGameplayControllers();
        
        //Initialize the other game controllers for Core Gameplay 
        GameDataController.Instance.eventGameSessionEnded += new GameDataController.EventGameSessionEnded_EventHandler(cbGameSessionEnded);

        // Only the tutorial path marks the app step here; the normal path sets it in
        // OnInterstitialCompleted, once the session is running.
        if (Tutorial_Controller.Instance.IsTutorialActive())
        {
            UnityAppState_Controller.Instance.SetCurrentAppStep(GlobalReferences.AppStepType.AppStep_Gameplay);
        }
    }
    #endregion

    /////////////////////////////////////////////
    #region PRIVATE METHODS
    //--------------------------------------------
    private void cbGameSessionEnded()
    {
        // Copies the finished session and its round into the session controller before analytics
        // read them, so the end-game event carries this game's data.
        GameSession_Controller.Instance.controllerData.current_session = GameDataController.Instance.dbCurrentGameSession;
        // Only slot 0 is written, so a session holds a single round; game_rounds must already hold
        // at least one element.
        GameSession_Controller.Instance.controllerData.current_session.game_rounds[0] = GameDataController.Instance.dbCurrentGameRound;

        Analytics_Controller.Instance.OnEventEndGame(UserAccount_Controller.Instance.controllerData.user, GameDataController.Instance.wwGameData);

        // Show the GameOver UImenu
        // The GameOver page is pushed on the UI menu camera, so that camera is made current right
        // after or the page is not seen.
        UIPage_Controller.ins.PushUIPagePopFromBottom(UIPage_Controller.instance.GetUIPage(GlobalReferences.UIPageType.UIPage_GameOver), GlobalReferences.CameraType.UIMENU_CAMERA);

        CameraController.instance.SetCamera(GlobalReferences.CameraType.UIMENU_CAMERA);
    }
    #endregion

    /////////////////////////////////////////////
    #region PUBLIC METHODS


    //--------------------------------------------
    public void StartGameSession()
    {
        Util.Instance.DebugLog(">>>>> AS_Gameplay <<<<<  BEGIN INITIALIZATION!");
        
        // Shows the loading page while the session is built; OnInterstitialCompleted pops it
        // again.
        UIPage_Controller.ins.PushUIPagePopFromBottom(UIPage_Controller.ins.GetUIPage(GlobalReferences.UIPageType.UIPage_Loading), GlobalReferences.CameraType.UIMENU_CAMERA);

        //Increment games played at the start of the game
        UserAccount_Controller.Instance.controllerData.user.games_played_this_session++;
        // Both counters go up before the game is played, so a game left before it ends is still
        // counted.
        UserAccount_Controller.Instance.controllerData.user.games_played++;

        // Called directly, so the session starts at once, with no ad shown first.
        OnInterstitialCompleted();
    }

    //--------------------------------------------
    private void OnInterstitialCompleted()
    {
        Util.Instance.DebugLog(">>>>> AS_Gameplay <<<<<  INTERSTITIAL COMPLETED!");

		//Don't forget to create the new game session here so we can use it to initialize the gameplay properly
		GameSession_Controller.Instance.CreateNewSinglePlayerSession();

		//start our analytic microflow with the game session before we try to do analytic events
		GameSession_Controller.Instance.StartGameSession(GameSession_Controller.Instance.controllerData.current_session);

        // start gameplay
        GameDataController.Instance.InitializeCoreGameData();


        // Gameplay draws through the game camera; the menu and dialog cameras are turned off so
        // they no longer draw over it.
        CameraController.instance.SetCamera(GlobalReferences.CameraType.GAME_CAMERA);
        CameraController.instance.EnableCamera(GlobalReferences.CameraType.UIMENU_CAMERA, false, false);
        CameraController.instance.EnableCamera(GlobalReferences.CameraType.UIDIALOG_CAMERA, false, false);

        // Get rid of the loading screen
        UIPage_Controller.ins.PopUIPage(GlobalReferences.CameraType.UIMENU_CAMERA);
        // Pops both stacks so neither the loading page nor a leftover dialog stays on screen.
        UIPage_Controller.ins.PopUIPage(GlobalReferences.CameraType.UIDIALOG_CAMERA);

        //Log events for our game start
        Analytics_Controller.Instance.LogScreen("StartGame");

        // Turns off the input collision plane before play starts.
        GameInput_Controller.Instance.EnableCollisionPlane(false);

        // The app step is set after the session and core data exist, so anything that reacts to
        // the step sees a ready game.
        UnityAppState_Controller.Instance.SetCurrentAppStep(GlobalReferences.AppStepType.AppStep_Gameplay);

        // StartGame comes last, once cameras, UI and input are in place.
        GameDataController.Instance.StartGame();
    }

    #endregion
}
