/*
 * Runs the first data step: local save data and the logging utility come up before anything logs,
 * the user account is set up, and the base step is announced. A guest login then starts, and the
 * step finishes only in the login success callback. That callback reports the login to analytics
 * with the new-user flag, requests an asynchronous load of the load-game scene and raises the
 * complete event.
 */
using UnityEngine;

//------------------------------------------------------------------------
//-----------------------------------------------------------------------
public class AS_InitData : AppStep
{
    //--------------------------------------------
    public AS_InitData()
    {

    }

    //--------------------------------------------
    void Start()
    {
        Initialize();
    }

    /////////////////////////////////////////////
    #region PROTECTED METHODS
    //--------------------------------------------
    override protected void Initialize()
    {
        SaveData_Local_Controller.Instance.Initialize();
        // Util is initialized before its first DebugLog call just below, and only after the local
        // save data controller.
        Util.Instance.Initialize();
        Util.Instance.DebugLog(">>>>> AS_InitData <<<<<  BEGIN INITIALIZATION!");

        UserAccount_Controller.Instance.Initialize();
        
        base.Initialize();

        Util.Instance.DebugLog(">>>>> AS_InitData <<<<<  LOGIN THE USER TO ADVANCE!");
        // The handler is attached before LoginGuest is called, so a success raised during that
        // call still reaches cbLoginAccountSuccess.
        UserAccount_Controller.Instance.eventLoginAccountSuccess += new UserAccount_Controller.EventLoginAccountSuccess_EventHandler(cbLoginAccountSuccess);
        UserAccount_Controller.Instance.LoginGuest();
    }


    //--------------------------------------------
    private void cbLoginAccountSuccess(bool newUser)
    {
        Util.Instance.DebugLog(">>>>> AS_InitData <<<<<  LOGIN SUCCESS! " + UserAccount_Controller.Instance.controllerData.ToString());
        Util.Instance.DebugLog(">>>>> AS_InitData <<<<<  LOGIN SUCCESS! " + UserAccount_Controller.Instance.controllerData.user.ToString());

        //fire an event for the account created and logged in
        Analytics_Controller.Instance.OnEventLoginUser(UserAccount_Controller.Instance.controllerData.user, newUser);


        // Transition to next app step.
        LevelLoader_Controller.ins.LoadLevelAsync(LevelLoader_Controller.eSCENE_LIST.SCENE_LOADGAME);

        base.Complete();
    }
    #endregion

    /////////////////////////////////////////////
    #region PRIVATE METHODS


    #endregion

    /////////////////////////////////////////////
    #region PUBLIC METHODS


    #endregion
}
