/*
 * Loads the gameplay scene, then loads the main game UI scene unless the tutorial is active. With
 * the tutorial active it logs the onboarding screen and play event instead, and it raises the
 * complete event in both cases.
 */
using UnityEngine;

//------------------------------------------------------------------------
//-----------------------------------------------------------------------
public class AS_PostLoadLogic : AppStep
{
    //------------------------------------------------
    public AS_PostLoadLogic()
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
        base.Initialize();

        Util.Instance.DebugLog(">>APP STEP - POST LOAD LOGIC<< LOAD GAMEPLAY SCENE OR MAIN MENU", 5);

        LevelLoader_Controller.ins.LoadLevel(LevelLoader_Controller.eSCENE_LIST.SCENE_GAMEPLAY);
      
        // With the tutorial active no main UI scene is loaded; AS_Gameplay then sets the gameplay
        // app step itself when it initializes.
        if (!Tutorial_Controller.Instance.IsTutorialActive())
        {
            LevelLoader_Controller.ins.LoadLevel(LevelLoader_Controller.eSCENE_LIST.SCENE_MAINGAMEUI);
        }
        else
        {
            Analytics_Controller.Instance.LogScreen("Start_Onboarding");
            Analytics_Controller.Instance.OnEventPlayGame(UserAccount_Controller.Instance.controllerData.user, "Start_OnboardingTutorial", false);
        }

        base.Complete();
    }
    #endregion
}
