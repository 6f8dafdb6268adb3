/*
 * Shows the loading page on the menu camera, starts an asynchronous load of the init-data scene,
 * and raises the complete event once a level-loaded notification arrives. Analytics is initialized
 * first because LogScreen uses it right away.
 */
using UnityEngine;

//------------------------------------------------------------------------
//-----------------------------------------------------------------------
public class AS_SplashScreen : AppStep
{
    //------------------------------------------------
    public AS_SplashScreen()
    {

    }

    //------------------------------------------------
    void Start()
    {
        Initialize();
    }

    /////////////////////////////////////////////
    #region PROTECTED METHODS
    //------------------------------------------------
    protected override void Initialize()
    {
		//Initialize game-wide controllers
		Analytics_Controller.Instance.Initialize();
		Analytics_Controller.Instance.LogScreen("SplashScreen");

        UIPage_Controller.instance.PushUIPagePopFromBottom(UIPage_Controller.instance.GetUIPage( GlobalReferences.UIPageType.UIPage_Loading ), GlobalReferences.CameraType.UIMENU_CAMERA);

        CameraController.instance.EnableCamera( GlobalReferences.CameraType.UIMENU_CAMERA, true, true );

        //Load our next level asyncronously
        LevelLoader_Controller.ins.onLevelLoaded += new LevelLoader_Controller.OnLevelLoaded_EventHandler(cbLevelLoaded);

        // The handler is attached before the load is requested, so a load that finishes quickly is
        // not missed.
        LevelLoader_Controller.ins.LoadLevelAsync(LevelLoader_Controller.eSCENE_LIST.SCENE_INITDATA);

        base.Initialize();
    }
    #endregion

    /////////////////////////////////////////////
    #region PRIVATE METHODS
    //-------------------------------------------
    private void cbLevelLoaded(string levelName)
    {
        // Removing the handler at once means Complete is raised a single time, for the first
        // level-loaded notification, whatever its levelName.
        LevelLoader_Controller.ins.onLevelLoaded -= new LevelLoader_Controller.OnLevelLoaded_EventHandler(cbLevelLoaded);

        base.Complete();
    }
    #endregion

    /////////////////////////////////////////////
    #region PUBLIC METHODS


    #endregion
}
