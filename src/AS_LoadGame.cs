/*
 * Prepares a game level. It announces the step, starts the controllers that exist only on a level,
 * and picks a difficulty setting by publish mode for the level data controller. It then brings up
 * advertising with an optional banner, loads the post-load logic scene and raises the complete
 * event.
 */
using UnityEngine;
using EVTELIO.GameLevelData;

public class AS_LoadGame : AppStep
{
    //------------------------------------------------------------
    void Start()
    {
        Initialize();
    }


	//------------------------------------------------------------
    override protected void Initialize()
    {
        base.Initialize();

		Analytics_Controller.Instance.LogScreen("LoadingGame");

		//Initialize the controllers that exist only on a game level
		GameSession_Controller.Instance.Initialize();
		Currency_Controller.Instance.Initialize();
		EVTELIO.GameLevelData.Controller.Instance.Initialize();

        Unlock_Controller.Instance.Initialize();
		Tutorial_Controller.Instance.Initialize();

		//Initialize the core game data and controllers for Core Gameplay

        LevelDifficultyData tempDifficultyData = null;
        // Production and staging builds both read prodDifficultyLevel, and any other publish
        // setting reads devDifficultyLevel; the enum value is cast to int to select the round's
        // difficulty data.
        if (SaveData_Local_Controller.Instance.publishSettings == SaveData_Local_Controller.PublishSettings.PUBLISH_PRODUCTION ||
			SaveData_Local_Controller.Instance.publishSettings == SaveData_Local_Controller.PublishSettings.PUBLISH_STAGING)
        {
            //Production Settings Version
			tempDifficultyData = EVTELIO.GameLevelData.Controller.Instance.GetRoundLevelDifficultyData((int)SaveData_Local_Controller.Instance.prodDifficultyLevel);
		}
        else
        {
            //Development Settings Version
			tempDifficultyData = EVTELIO.GameLevelData.Controller.Instance.GetRoundLevelDifficultyData((int)SaveData_Local_Controller.Instance.devDifficultyLevel);
		}

		//Init in this order
		EVTELIO.GameLevelData.Controller.Instance.SetLevelDifficultyData(tempDifficultyData);
		// This second Initialize of the level data controller comes after SetLevelDifficultyData,
		// so it runs with the chosen difficulty already set.
		EVTELIO.GameLevelData.Controller.Instance.Initialize();


		//load the ads
		bool showBanner = SaveData_Local_Controller.Instance.switch_global_banner_ads;
		bool showInterstitial = SaveData_Local_Controller.Instance.switch_endgame_interstitials;
		bool showVideo = SaveData_Local_Controller.Instance.switch_endgame_video_ads;

		// Advertisements_Controller is initialized before AdvertisementQueue, because the queue's
		// Initialize subscribes to its events and creates ads through it.
		Advertisements_Controller.Instance.Initialize();

        AdvertisementQueue.Instance.Initialize();
        if (showBanner)
        {
            // The banner is given 10000 seconds of counted time; AdvertisementQueue.Update pauses
            // that count while a video is visible.
            AdvertisementQueue.Instance.ShowBannerAd(10000f);
        }

        // Transition to the next appstep
        Util.Instance.DebugLog(">>APP STEP - LOAD GAME<< LOAD NEXT SCENE", 5);

        LevelLoader_Controller.ins.LoadLevel(LevelLoader_Controller.eSCENE_LIST.SCENE_POSTLOADLOGIC);
        base.Complete();
	}
}
