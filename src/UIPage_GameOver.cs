/*
 * The game-over page: it counts the round score up from zero, reveals score, letters and bonuses
 * one after another against the user's stored bests, then shows an offer or the summary along with
 * the play button. Initialize reads records from UserAccount_Controller and round results from
 * GameDataController, hides every result element and starts an iTween value tween whose update and
 * complete callbacks are called by method name. Completion runs coShowFinalResults, which ends in
 * ShowGameOverScreen; that picks an offer, and the offer and play clicks adjust skip counters on
 * the user record.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class UIPage_GameOver : UIPage
{
    public Button_NGUI summaryButton;
    public Button_NGUI playGameButton;

    // OFFERS
    public UIPageHelper_RateUsOffer rateUsOffer;
    /// <summary>
    /// Start hides all four helpers; ExecuteGameOverOfferLogic shows the free gift or the rewarded
    /// video one.
    /// </summary>
    public UIPageHelper_FreeGiftOffer freeGiftOffer;
    public UIPageHelper_BannerOffer bannerOffer;
    public UIPageHelper_VideoOffer videoPowerupOffer;

    // UI ELEMENTS	
    public GameOffer_Controller.GameOfferType offerTypeToDisplay = GameOffer_Controller.GameOfferType.Offer_None;

	// GAME RESULTS
	private int recordBestScore;
	/// <summary>
	/// Captured once in Initialize and compared by the Show methods; a result is a new best only
	/// when strictly greater than the stored one.
	/// </summary>
	private int recordBestBonuses;
	private int recordBestLetters;
	private int userScore;
	private int numLettersUsed;
	private int numBonusesUsed;
	/// <summary>
	/// The small background is shown during the count, then swapped for the large one when the
	/// score is revealed.
	/// </summary>
	public UISlicedSprite goScoringSmallBackground;
	public UISlicedSprite goScoringLargeBackground;
	/// <summary>
	/// Each stat has a plain and a highlight value label with the same number; a new best turns on
	/// the highlight and the new-best label, otherwise the plain value and the stored best appear.
	/// </summary>
	public UILabel labelScoreValue;
	public UILabel labelScoreValueHighlight;
	public UILabel labelNewBestScore;
	public UILabel labelBestScore;
	public UILabel labelBestScoreValue;
	public ParticleSystem scoreRevealParticles;
	public UILabel labelLetters;
	public UILabel labelLettersValue;
	public UILabel labelLettersValueHighlight;
	public UILabel labelNewBestLetters;
	public UILabel labelBestLetters;
	public UILabel labelBestLettersValue;
	public ParticleSystem letterRevealParticles;
	public UILabel labelBonuses;
	public UILabel labelBonusesValue;
	public UILabel labelBonusesValueHighlight;
	public UILabel labelNewBestBonuses;
	public UILabel labelBestBonuses;
	public UILabel labelBestBonusesValue;
	public ParticleSystem bonusRevealParticles;

    /// <summary>
    /// Set by ExecuteGameOverOfferLogic; ShowGameOverScreen uses it to choose between showing the
    /// summary button and pushing the summary page at once.
    /// </summary>
    protected bool offerDisplayed;
    protected bool offerClicked;

    /// <summary>
    /// Both buttons stay off until ShowGameOverScreen brings them back, and every offer is hidden
    /// so none carries over from an earlier showing.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        NGUITools.SetActive(playGameButton.gameObject, false);
        NGUITools.SetActive(summaryButton.gameObject, false);

        // INITIALIZE ANY INITIAL CONDITIONS AND PRESENT TO THE USER
        UnityAppState_Controller.Instance.SetCurrentAppStep( GlobalReferences.AppStepType.AppStep_GameOver );

        GameInput_Controller.Instance.EnableCollisionPlane(true);

        // HIDE OFFERS
        rateUsOffer.HideOffer();
        freeGiftOffer.HideOffer();
        bannerOffer.HideOffer();
        videoPowerupOffer.HideOffer();

        // In a dev build with the debug startup switch on, the results sequence is skipped and the
        // offer screen shows straight away.
        if (SaveData_Local_Controller.Instance.publishSettings == SaveData_Local_Controller.PublishSettings.PUBLISH_DEV &&
            SaveData_Local_Controller.Instance.switch_debug_game_over_startup == true)
        {
            ShowGameOverScreen();
        }

        // Prepares this object for the ValueTo tween that Initialize runs on it.
        iTween.Init(this.gameObject);
    }

    public override void Initialize()
    {
        // Runs only while the base has not marked the page initialized; the debug switch from
        // Start skips loading results and leaves the labels as they are.
        if (!initialized)
        {
			// DEBUG START
			if( SaveData_Local_Controller.Instance.publishSettings == SaveData_Local_Controller.PublishSettings.PUBLISH_DEV &&
			   SaveData_Local_Controller.Instance.switch_debug_game_over_startup == true )
			{
				base.Initialize ();
				return;
			}
			// DEBUG END
			
			// GET THE GAME RESULTS
            recordBestScore = UserAccount_Controller.Instance.controllerData.user.best_score;
            recordBestBonuses = UserAccount_Controller.Instance.controllerData.user.best_bonuses_consumed;
            recordBestLetters = UserAccount_Controller.Instance.controllerData.user.best_tiles_consumed;

            // Letters and bonuses are written into their labels at once; only the score is counted
            // up.
            userScore = GameDataController.Instance.wwGameData.current_round_score;
            numBonusesUsed = GameDataController.Instance.wwGameData.current_round_bonuses;
            numLettersUsed = GameDataController.Instance.wwGameData.current_round_letters_used;

            // INITIALIZE SCORED OBJECTS
			NGUITools.SetActive( goScoringSmallBackground.gameObject, false );
			NGUITools.SetActive( goScoringLargeBackground.gameObject, false );
			// The score labels start at zero because the tween rewrites them on every update.
			labelScoreValue.text = "0";
			labelScoreValueHighlight.text = "0";
			labelBestScoreValue.text = recordBestScore.ToString();
			NGUITools.SetActive( labelScoreValue.gameObject, false );
			NGUITools.SetActive( labelScoreValueHighlight.gameObject, false );
			NGUITools.SetActive( labelNewBestScore.gameObject, false );
			NGUITools.SetActive ( labelBestScore.gameObject, false );
			NGUITools.SetActive( labelBestScoreValue.gameObject, false );
			
			labelLettersValue.text = numLettersUsed.ToString();
			labelLettersValueHighlight.text = numLettersUsed.ToString();
			labelBestLettersValue.text = recordBestLetters.ToString();
			NGUITools.SetActive( labelLetters.gameObject, false );
			NGUITools.SetActive( labelLettersValue.gameObject, false );
			NGUITools.SetActive( labelLettersValueHighlight.gameObject, false );
			NGUITools.SetActive( labelNewBestLetters.gameObject, false );
			NGUITools.SetActive( labelBestLetters.gameObject, false );
			NGUITools.SetActive( labelBestLettersValue.gameObject, false );
			
			labelBonusesValue.text = numBonusesUsed.ToString();
			labelBonusesValueHighlight.text = numBonusesUsed.ToString();
			labelBestBonusesValue.text = recordBestBonuses.ToString();
			NGUITools.SetActive( labelBonuses.gameObject, false );
			NGUITools.SetActive( labelBonusesValue.gameObject, false );
			NGUITools.SetActive( labelBonusesValueHighlight.gameObject, false );
			NGUITools.SetActive( labelNewBestBonuses.gameObject, false );
			NGUITools.SetActive( labelBestBonuses.gameObject, false );
			NGUITools.SetActive( labelBestBonusesValue.gameObject, false );
			
			// START COUNTING THE SCORE
			NGUITools.SetActive( goScoringSmallBackground.gameObject, true );
			// During the count only the small background and the plain score value are visible.
			NGUITools.SetActive( labelScoreValue.gameObject, true );
			// Tweens a float from 0 to userScore over 1.5 seconds with sine easing; iTween calls
			// OnUpdateUserScore and OnCompleteCountingUpScore on this GameObject by name, so
			// renaming them would stop the count updating or finishing.
			iTween.ValueTo (this.gameObject, iTween.Hash (
				"name", "CountUpScore",
				"from", (float)(0), "to" , float.Parse(userScore.ToString()),
				"time", 1.5,
				"easeType", iTween.EaseType.easeInOutSine,
				"onupdate", "OnUpdateUserScore",
				"oncomplete", "OnCompleteCountingUpScore"
				));

            base.Initialize();
        }
    }

    private void OnUpdateUserScore( float value )
    {
        // Rounds the tweened value up, so with a score of 250 a value of 3.2 shows as 4 and the
        // final 250.0 shows 250; both labels get the same text so whichever is revealed is
        // current.
        float count = Mathf.Ceil(value);
		int score = int.Parse(count.ToString ());
        labelScoreValue.text = score.ToString();
		labelScoreValueHighlight.text = score.ToString();
    }

    private void OnCompleteCountingUpScore()
    {
        // The results are then revealed step by step in a coroutine rather than all at once.
        StartCoroutine(coShowFinalResults());
    }

    /// <summary>
    /// Each reveal is 0.5 seconds after the last, so the offer screen appears about 1.5 seconds
    /// after the count ends.
    /// </summary>
    private IEnumerator coShowFinalResults()
    {
        ShowHighScore();
        yield return new WaitForSeconds(0.5f);
        // WAIT
        ShowLettersCollected();
        yield return new WaitForSeconds(0.5f);
        // WAIT
        ShowBonusesCollected();
        yield return new WaitForSeconds(0.5f);
        // WAIT
        ShowGameOverScreen();
    }

    private void ShowHighScore()
    {
        // TURN ON LARGE BACKGROUND
		NGUITools.SetActive( goScoringSmallBackground.gameObject, false );
		NGUITools.SetActive( goScoringLargeBackground.gameObject, true );
		scoreRevealParticles.Play();
		
		// A score equal to the record, say 300 against 300, takes the else branch and shows the
		// stored best instead of the new-best label.
		if( userScore > recordBestScore )
		{
			// SWITCH TO ORANGE SCORE
			NGUITools.SetActive( labelScoreValue.gameObject, false );
			NGUITools.SetActive( labelScoreValueHighlight.gameObject, true );
			
			// TURN ON "NEW BEST SCORE"
			NGUITools.SetActive( labelNewBestScore.gameObject, true );
		}
		else
		{
			NGUITools.SetActive( labelBestScoreValue.gameObject, true );
			NGUITools.SetActive ( labelBestScore.gameObject, true );
		}
    }

    /// <summary>
    /// Same pattern for letters: the title label always appears, then either the highlighted count
    /// with its new-best label or the plain count beside the stored best.
    /// </summary>
    private void ShowLettersCollected()
    {
        letterRevealParticles.Play();
		
		NGUITools.SetActive( labelLetters.gameObject, true );
		
		if( numLettersUsed > recordBestLetters )
		{
			NGUITools.SetActive( labelLettersValueHighlight.gameObject, true );
			
			NGUITools.SetActive( labelNewBestLetters.gameObject, true );
		}
		else
		{
			NGUITools.SetActive( labelLettersValue.gameObject, true );
			
			NGUITools.SetActive( labelBestLetters.gameObject, true );
			NGUITools.SetActive( labelBestLettersValue.gameObject, true );
		}
    }

    /// <summary>
    /// Same reveal for bonuses, compared against best_bonuses_consumed.
    /// </summary>
    private void ShowBonusesCollected()
    {
        bonusRevealParticles.Play();
		
		NGUITools.SetActive( labelBonuses.gameObject, true );

		if( numBonusesUsed > recordBestBonuses )
		{
			NGUITools.SetActive( labelBonusesValueHighlight.gameObject, true );
			
			NGUITools.SetActive( labelNewBestBonuses.gameObject, true );
		}
		else
		{
			NGUITools.SetActive( labelBonusesValue.gameObject, true );
			
			NGUITools.SetActive( labelBestBonuses.gameObject, true );
			NGUITools.SetActive( labelBestBonusesValue.gameObject, true );
		}
    }

	/// <summary>
	/// Reached at the end of the reveal sequence, or from Start in the debug path. When no offer
	/// was displayed, the summary page is pushed at once with its background and cancel button off
	/// and the summary button stays hidden; otherwise the summary button is shown and opens the
	/// summary on demand. The play button appears in both cases.
	/// </summary>
	private void ShowGameOverScreen()
	{
		// ADD EVENT DELEGATES
		rateUsOffer.eventGameOfferClicked += cbGameOfferClicked;
		freeGiftOffer.eventGameOfferClicked += cbGameOfferClicked;
		videoPowerupOffer.eventGameOfferClicked += cbGameOfferClicked;
		bannerOffer.eventGameOfferClicked += cbGameOfferClicked;
		playGameButton.onButtonClick += cbPlayGameClicked;

		Analytics_Controller.Instance.LogScreen( "GameOver" );

		ExecuteGameOverOfferLogic();
		if( !offerDisplayed )
		{
            Util.Instance.DebugLog(">>GAME OVER<< OFFER WAS NOT DISPLAYED. DISPLAY GAME OVER SUMMARY + NO BUTTON", Color.yellow);
			UIPage_GameOverSummary go_summary = (UIPage_GameOverSummary)UIPage_Controller.instance.GetUIPage( GlobalReferences.UIPageType.UIPage_GameOverSummary );
			UIPage_Controller.instance.PushUIPagePopFromBottom( go_summary, GlobalReferences.CameraType.UIDIALOG_CAMERA, true );
			go_summary.EnableBackgroundButton( false );

			NGUITools.SetActive( summaryButton.gameObject, false );
			// Removing a handler that was never added leaves the event unchanged.
			summaryButton.onButtonClick -= cbSummaryButtonClicked;
		}
		else
		{
			NGUITools.SetActive( summaryButton.gameObject, true );
			summaryButton.onButtonClick += cbSummaryButtonClicked;
		}
		
		NGUITools.SetActive( playGameButton.gameObject, true );
	}

	/// <summary>
	/// Pushes the summary from the bottom on the dialog camera with its background button on, so
	/// this time it can be dismissed.
	/// </summary>
	private void cbSummaryButtonClicked()
	{
		UIPage_GameOverSummary go_summary = (UIPage_GameOverSummary)UIPage_Controller.instance.GetUIPage( GlobalReferences.UIPageType.UIPage_GameOverSummary );
		UIPage_Controller.instance.PushUIPagePopFromBottom( go_summary, GlobalReferences.CameraType.UIDIALOG_CAMERA, true );
		go_summary.EnableBackgroundButton( true );
        Util.Instance.DebugLog(">>GAME OVER<< OFFER WAS DISPLAYED. DISPLAY GAME OVER SUMMARY BUTTON", Color.yellow);
	}

    /// <summary>
    /// The free gift is shown whenever its helper reports it displayable, with its analytics event
    /// sent only if it is also available. Separately, when the free gift is not available and the
    /// powerup offer has been skipped fewer than three rounds, the rewarded video is shown if
    /// displayable; with rounds_skipped_offer_free_powerup at 3 the video branch is skipped and
    /// offerTypeToDisplay is Offer_None.
    /// </summary>
    private void ExecuteGameOverOfferLogic()
    {
        // RESET
        offerDisplayed = false;
        offerTypeToDisplay = GameOffer_Controller.GameOfferType.Offer_None;

        DB_User user_profile = UserAccount_Controller.Instance.controllerData.user;

        int user_tips = user_profile.video_offers_consumed + user_profile.banner_offers_consumed;

        // *********** OFFER REWARDED VIDEO POWERUP OR FREE GIFT OFFER ***********
		if( freeGiftOffer.IsOfferDisplayable() )
		{
			if( freeGiftOffer.IsOfferAvailable () )
			{
				Analytics_Controller.Instance.OnEventOfferDisplayed( "Offer_GameOverPowerup", "PowerupOffer_FreeGift" );
			}
			offerDisplayed = true;
			DisplayGameOverOffer( GameOffer_Controller.GameOfferType.Offer_FreeGift );
		}

        if( 
		   !freeGiftOffer.IsOfferAvailable() &&
		   user_profile.rounds_skipped_offer_free_powerup < 3 )
        {
            List<GameOffer_Controller.GameOfferType> available_offers = new List<GameOffer_Controller.GameOfferType>();

            if (videoPowerupOffer.IsOfferDisplayable())
            {
                available_offers.Add(GameOffer_Controller.GameOfferType.Offer_Video);
            }

            // The list holds only the video candidate, so a non-empty list means the video offer
            // is displayable.
            if( available_offers.Count > 0 )
            {
				offerTypeToDisplay = GameOffer_Controller.GameOfferType.Offer_Video;
                DisplayGameOverOffer(offerTypeToDisplay);
				Analytics_Controller.Instance.OnEventOfferDisplayed( "Offer_GameOverPowerup", "PowerupOffer_RewardedVideo" );
                offerDisplayed = true;
            }
        }
        else
        {
            offerTypeToDisplay = GameOffer_Controller.GameOfferType.Offer_None;
        }
    }

    /// <summary>
    /// Shows the helper matching the type; Offer_None and any unlisted value show nothing.
    /// </summary>
    private void DisplayGameOverOffer(GameOffer_Controller.GameOfferType gameOfferType)
    {
        switch (gameOfferType)
        {
            case GameOffer_Controller.GameOfferType.Offer_FreeGift:
                freeGiftOffer.ShowOffer();
                break;
            case GameOffer_Controller.GameOfferType.Offer_Banner:
                bannerOffer.ShowOffer();
                break;
            case GameOffer_Controller.GameOfferType.Offer_Video:
                videoPowerupOffer.ShowOffer();
                break;
            case GameOffer_Controller.GameOfferType.Offer_RateUs:
                rateUsOffer.ShowOffer();
                break;
            default:
                break;
        }
    }

    private void cbGameOfferClicked(GameOffer_Controller.GameOfferType gameOfferType)
    {
		// A powerup-style click logs its own collected event, lowers the free-gift skip count by
		// one without going below zero, and resets the powerup and rate-us skip counts; a rate-us
		// click resets only the rate-us count.
		switch( gameOfferType )
		{
		case GameOffer_Controller.GameOfferType.Offer_FreeGift:
		case GameOffer_Controller.GameOfferType.Offer_Video:
		case GameOffer_Controller.GameOfferType.Offer_Banner:
			if( gameOfferType == GameOffer_Controller.GameOfferType.Offer_FreeGift )
			{
				Analytics_Controller.Instance.OnEventOfferCollected( "Offer_GameOverPowerup", "PowerupOffer_FreeGift" );
			}
			else if( gameOfferType == GameOffer_Controller.GameOfferType.Offer_Banner )
			{
				Analytics_Controller.Instance.OnEventOfferCollected( "Offer_GameOverPowerup", "PowerupOffer_RewardedBanner" );
			}
			else if( gameOfferType == GameOffer_Controller.GameOfferType.Offer_Video )
			{
				Analytics_Controller.Instance.OnEventOfferCollected( "Offer_GameOverPowerup", "PowerupOffer_RewardedVideo" );
			}
			
			if( UserAccount_Controller.Instance.controllerData.user.rounds_skipped_showing_free_gift > 0 )
			{
				UserAccount_Controller.Instance.controllerData.user.rounds_skipped_showing_free_gift--;
			}
			
			// RESET
			UserAccount_Controller.Instance.controllerData.user.rounds_skipped_offer_free_powerup = 0;
			UserAccount_Controller.Instance.controllerData.user.rounds_skipped_offer_rate_us = 0;
			break;
			
		case GameOffer_Controller.GameOfferType.Offer_RateUs:
			// RESET
			UserAccount_Controller.Instance.controllerData.user.rounds_skipped_offer_rate_us = 0;
			break;
			default:
			break;
		}
    }

    private void cbPlayGameClicked()
    {
        DB_User user_profile = UserAccount_Controller.Instance.controllerData.user;

        // One more round in which offers were passed over, plus one for each kind of offer still
        // visible; a visible free gift raises both its own counter and the powerup counter.
        user_profile.rounds_skipped_showing_offer++;

        if (freeGiftOffer.IsOfferVisible())
        {
            user_profile.rounds_skipped_showing_free_gift++;
        }
        if (rateUsOffer.IsOfferVisible())
        {
			user_profile.rounds_skipped_offer_rate_us++;
        }
		if( videoPowerupOffer.IsOfferVisible() ||
           bannerOffer.IsOfferVisible() ||
		   freeGiftOffer.IsOfferVisible() )
		{
			user_profile.rounds_skipped_offer_free_powerup++;
		}

        // Random.Range(0, 2) excludes its upper bound and yields 0 or 1, so once the count exceeds
        // seven, say at 8, each play has a one in two chance to clear all four counters.
        if (
            user_profile.rounds_skipped_showing_offer > 7 &&
            Random.Range(0, 2) == 0)
		{
			// RESET
			user_profile.rounds_skipped_showing_offer = 0;
    		user_profile.rounds_skipped_offer_free_powerup = 0;
    		user_profile.rounds_skipped_showing_free_gift = 0;
    		user_profile.rounds_skipped_offer_rate_us = 0;
		}

        Analytics_Controller.Instance.OnEventMenuAction(uiPageName, "PlayGame_Clicked");
        // Passes false here, where the powerup page passes true.
        Analytics_Controller.Instance.OnEventPlayGame(user_profile, uiPageName, false);

        // This is found by name, and the message is optional, so a missing AS_Gameplay object or
        // receiver is silently ignored.
        GameObject gameplayAppState = GameObject.Find("AS_Gameplay");
        if (gameplayAppState != null)
        {
            gameplayAppState.SendMessage("StartGameSession", SendMessageOptions.DontRequireReceiver);
        }
    }
}
