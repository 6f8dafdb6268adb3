/*
 * A game-over page that runs a powerup randomizer and, once it settles, shows the rewarded
 * powerup's name and description and, half a second later, a play button. Initialize hides the
 * description and button, hooks the play click and starts the randomizer, whose completion event
 * copies powerupRewarded into powerupType. The play click hands powerupType to GameDataController
 * and sends StartGameSession to the gameplay state object.
 */
using UnityEngine;
using System.Collections;

public class UIPage_GameOverPowerup : UIPage
{
    public GameObject powerupOverviewPanel;
    public UIPageHelper_PowerupRandomization powerupRandomizer;
    public Button_NGUI playButton;
    public UILabel powerupTitle;
    public UILabel powerupDescription;

    public GlobalReferences.PowerupType powerupType = GlobalReferences.PowerupType.PowerupType_None;

    private static UIPage_GameOverPowerup instance = null;
    /// <summary>
    /// The first access finds a UIPage_GameOverPowerup in the scene, or instantiates the prefab of
    /// the same name from Resources, and caches it; a destroyed cached object compares equal to
    /// null in Unity, so the next access looks it up again.
    /// </summary>
    public static UIPage_GameOverPowerup Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType(typeof(UIPage_GameOverPowerup)) as UIPage_GameOverPowerup;

                // create a copy if there is no instance of anything
                if (instance == null)
                {
                    GameObject overviewPage = Instantiate(Resources.Load("UIPage_GameOverPowerup")) as GameObject;
                    instance = overviewPage.GetComponent<UIPage_GameOverPowerup>();
                }
            }
            return instance;
        }
    }

    private bool _initialized = false;

    public override void Initialize()
    {
        // Guarded by its own flag, set first, so the handlers and randomizer are set up once per
        // instance; base.Initialize runs before the randomizer starts.
        if (!_initialized)
        {
            _initialized = true;

            // Initialize any tweening components, mostly jumpy buttons
            iTween.Init(gameObject);

            // Initalize any game objects
            powerupType = GlobalReferences.PowerupType.PowerupType_None;

            playButton.onButtonClick += cbStartGameClickEvent;

            // TURN OFF ANY SCREEN ELEMENTS AS NEEDED
            HidePowerupDescription();
            HidePlayButton();

            base.Initialize();

            InitializeRandomPowerup();
        }
    }

    public void HidePowerupDescription()
    {
        powerupOverviewPanel.SetActiveRecursively(false);
    }

    public void ShowPowerupDescription()
    {
        powerupOverviewPanel.SetActiveRecursively(true);
    }

    public void HidePlayButton()
    {
        playButton.gameObject.SetActiveRecursively(false);
    }

    public void ShowPlayButton()
    {
        playButton.gameObject.SetActiveRecursively(true);
    }

    private void InitializeRandomPowerup()
    {
        Analytics_Controller.Instance.LogScreen("GameOver_PowerupRewardScreen");

        // Subscribing before starting means a randomizer that completes inside
        // InitializePowerupRandomizer still reaches the handler.
        powerupRandomizer.eventRandomizationCompleted += cbPowerupRandomizationCompleted;
        powerupRandomizer.InitializePowerupRandomizer();
    }
    private void cbPowerupRandomizationCompleted()
    {
        powerupType = powerupRandomizer.powerupRewarded;
        InitializePowerupDescription();
        ShowPowerupDescription();
        StartCoroutine(coPresentPowerup());
    }

    private void InitializePowerupDescription()
    {
        powerupTitle.text = GlobalReferences.GetPowerupName( powerupType );

        // Only freeze time, hint and star have descriptions; any other type, including
        // PowerupType_None, keeps the label's existing text.
        if (powerupType == GlobalReferences.PowerupType.PowerupType_FreezeTime)
        {
            powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_FREEZEPOWERUP_DESCRIPTION;
        }
        else if (powerupType == GlobalReferences.PowerupType.PowerupType_Hint)
        {
            powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_HINTPOWERUP_DESCRIPTION;
        }
        else if (powerupType == GlobalReferences.PowerupType.PowerupType_Star)
        {
            powerupDescription.text = GlobalReferences.SESSIONOPTIONSMENU_SHOP_STARPOWERUP_DESCRIPTION;
        }
    }

    private IEnumerator coPresentPowerup()
    {
        yield return new WaitForSeconds(0.5f);

        ShowPlayButton();
    }

    private void cbStartGameClickEvent()
    {
        // The play button stays hidden until randomization completes, so powerupType normally
        // holds the rewarded powerup here.
        GameDataController.Instance.InitializePowerups(powerupType);

        // ANALYTICS
        Analytics_Controller.Instance.OnEventMenuAction(uiPageName, "PlayGame_Clicked");
        Analytics_Controller.Instance.OnEventPlayGame(UserAccount_Controller.Instance.controllerData.user,  uiPageName, true );

        GameObject gameplayAppState = GameObject.Find("AS_Gameplay");
        if (gameplayAppState != null)
        {
            gameplayAppState.SendMessage("StartGameSession", SendMessageOptions.DontRequireReceiver);
        }
    }
}
