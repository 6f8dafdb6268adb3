using UnityEngine;

//------------------------------------------------------------------------
//-----------------------------------------------------------------------
public class AS_MainGameUI : AppStep
{
    //--------------------------------------------
    public AS_MainGameUI()
    {

    }

    //--------------------------------------------
    void Start()
    {
        // Logs when the main game UI step starts.
        Util.Instance.DebugLog(">>>>> AS_MainGameUI <<<<<  START!");

        Initialize();
    }

    /////////////////////////////////////////////
    #region PROTECTED METHODS
    //-------------------------------------------- 
    protected override void Initialize()
    {


        // A non-production build with the debug switch on opens straight to the GameOver page, to
        // test it without playing.
        if(SaveData_Local_Controller.Instance.publishSettings != SaveData_Local_Controller.PublishSettings.PUBLISH_PRODUCTION && SaveData_Local_Controller.Instance.switch_debug_game_over_startup)
        {
            // No "MainGameUI" screen event is logged on this debug path.
            UIPage_Controller.instance.PushUIPagePopFromBottom(UIPage_Controller.instance.GetUIPage(GlobalReferences.UIPageType.UIPage_GameOver), GlobalReferences.CameraType.UIMENU_CAMERA);
        }
        else
        {
            // Enter into gameplay
            // Show Gameplay UI.
            Analytics_Controller.Instance.LogScreen("MainGameUI");
            // Normal entry: logs the screen, then shows the PlayGame page on the UI menu camera.
            UIPage_Controller.instance.PushUIPagePopFromBottom(UIPage_Controller.instance.GetUIPage(GlobalReferences.UIPageType.UIPage_PlayGame), GlobalReferences.CameraType.UIMENU_CAMERA);
        }
        // The app step is set only after the first page has been pushed.
        base.Initialize();
    }


    #endregion

    /////////////////////////////////////////////
    #region PRIVATE METHODS

    //--------------------------------------------
    // Play opens the shop here: a hidden page is destroyed, so each new shop page is joined to the start, and its
    // hide starts the game only after Start (not when Get tokens leaves it).
    private void ShowPowerupShop()
    {
        UIPage_PowerupShop.Instance.onButtonClicked += cbPowerupShopButtonClicked;
        UIPage_PowerupShop.Instance.onHideComplete += delegate(UIPage page) { if (page.lastClickType == UIPage.eButtonClick.eClick_Ok) cbPowerUpShopHideCompleteEvent(); };
        UIPage_Controller.instance.PushUIPagePopFromBottom(UIPage_PowerupShop.Instance, GlobalReferences.CameraType.UIMENU_CAMERA);
    }
    //--------------------------------------------
    private void cbPowerupShopButtonClicked( UIPage uiDialog, UIPage.eButtonClick clickType  )
    {
        // Only the OK click reads powerupShop, so a wrong page type matters only on that path.
        UIPage_PowerupShop powerupShop = uiDialog as UIPage_PowerupShop;

        // Start game if player clicks "START" button!.
        if (clickType == UIPage.eButtonClick.eClick_Ok)
        {
            // Charges the round cost and the powerup cost together in one Consume call before the
            // session is made.
            Currency_Controller.Instance.Consume(powerupShop.roundCost + powerupShop.powerupCost);
            // A game started from the shop is counted as played, as AS_Gameplay counts one started at once.
            UserAccount_Controller.Instance.controllerData.user.games_played_this_session++;
            UserAccount_Controller.Instance.controllerData.user.games_played++;
            // The new session must exist before StartGameSession reads current_session.
            GameSession_Controller.Instance.CreateNewSinglePlayerSession();

            //start our analytic microflow with the game session before we try to do analytic events
            GameSession_Controller.Instance.StartGameSession(GameSession_Controller.Instance.controllerData.current_session);

            // Sets the gameplay app step before the core data is built.
            UnityAppState_Controller.Instance.SetCurrentAppStep(GlobalReferences.AppStepType.AppStep_Gameplay);

            // The game holds one powerup: the first pick.
            GameDataController.Instance.InitializePowerups(powerupShop.GetListPowerupsPurchased().Count > 0 ? powerupShop.GetListPowerupsPurchased()[0] : GlobalReferences.PowerupType.PowerupType_None);
            // Core data is built here, but play starts only when the shop has finished hiding.
            GameDataController.Instance.InitializeCoreGameData();
            // Popping the shop page leads to its hide finishing, and then
            // cbPowerUpShopHideCompleteEvent starts the game.
            UIPage_Controller.ins.PopUIPage(GlobalReferences.CameraType.UIMENU_CAMERA);
        }

    }
    //-------------------------------------------- 
    private void cbTokenDialogClosed()
    {
    }
  
    /// <summary>
    /// Runs when the powerup shop has finished hiding: starts play, turns off the menu camera and
    /// switches to the game camera.
    /// </summary>
    private void cbPowerUpShopHideCompleteEvent()
    {
        // The game starts before the camera changes below.
        GameDataController.Instance.StartGame();
        // Menu camera off so it doesn't draw over gameplay.
        CameraController.instance.EnableCamera(GlobalReferences.CameraType.UIMENU_CAMERA, false, false);
        CameraController.instance.SetCamera(GlobalReferences.CameraType.GAME_CAMERA);
    }
    #endregion

    /////////////////////////////////////////////
    #region PUBLIC METHODS


    #endregion
}
