/*
 * Schedules banner and video ads through Advertisements_Controller. Initialize subscribes to its
 * events, creates one ad per configured key and checks availability. Update then counts down the
 * banner's display time and re-checks availability every 30 seconds. Showing an ad picks a random
 * key among those that can display, and availability flags are cleared after a banner is shown or
 * a video ends, which restarts the 30-second check.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvertisementQueue : MonoBehaviour
{
    /////////////////////////////////////////////
    #region private properties
    protected static AdvertisementQueue ins;

    /// <summary>
    /// Set true only by cbBannerAdShown and false only by the Update timeout, so it tracks what the
    /// controller reported rather than what ShowBannerAd requested.
    /// </summary>
    bool        bannerAdVisible     = false;
    bool        videoAdVisible      = false;
    bool        bannerAdAvailable = false;
    bool        videoAdAvailable = false;

    /// <summary>
    /// Seconds left for the current banner, with -1 meaning no timer; it counts down only while a
    /// banner is visible and no video is.
    /// </summary>
    float viewBannerAdCountdown = -1;
    /// <summary>
    /// Starts at -1, so Update polls nothing until Initialize sets it to 30.
    /// </summary>
    float checkAdAvailableCountdown = -1;
    #endregion

    /////////////////////////////////////////////
    #region public properties
    public string currentBannerAdHandler = string.Empty;
    public string currentVideoAdHandler = string.Empty;
    public List<string> adMobBannerKeys;
    public List<string> adColonyVideoKeys;
    #endregion

    /////////////////////////////////////////////
    #region public properties access
    public static AdvertisementQueue Instance { get { return ins; } }
    #endregion

    /////////////////////////////////////////////
    #region protected methods
    void Awake()
    {
        if(ins == null)
        {
            ins = this;
        }
    }
    #endregion


    /////////////////////////////////////////////
    #region public methods
    public void Initialize()
    {
		Advertisements_Controller.Instance.eventBannerShown += new Advertisements_Controller.EventBannerShown_EventHandler(this.cbBannerAdShown);
		Advertisements_Controller.Instance.eventVideoAvailable += new Advertisements_Controller.EventVideoAvailable_EventHandler(this.cbVideoAdAvailable);
		// When a video ends or fails, the video flag is cleared and availability is checked again.
		Advertisements_Controller.Instance.eventVideoDisplayComplete += new Advertisements_Controller.OnVideoDisplayComplete_EventHandler(this.cbVideoAdComplete);
		Advertisements_Controller.Instance.eventVideoDisplayFail += new Advertisements_Controller.OnVideoDisplayFail_EventHandler(this.cbVideoAdComplete);
		Advertisements_Controller.Instance.eventVideoDisplayStart += new Advertisements_Controller.OnVideoDisplayStart_EventHandler(this.cbVideoAdStarted);

        foreach(string key in adMobBannerKeys)
        {
            Advertisements_Controller.Instance.CreateBannerAd(key, Advertisements_Controller.AdvertisementType.TYPE_ADMOB_BANNER);
        }

        foreach(string key in adColonyVideoKeys)
        {
            Advertisements_Controller.Instance.CreateVideoAd(key, Advertisements_Controller.AdvertisementType.TYPE_ADCOLONY_VIDEO);
        }

        if (!bannerAdAvailable)
        {
            CanShowBannerAd();
        }

        if (!videoAdAvailable)
        {
            CanShowVideoAd();
        }
        checkAdAvailableCountdown = 30;
    }

    void Update()
    {
        // A visible video pauses the banner timer; for example, a 30-second video during a banner
        // delays the banner's hide by 30 seconds.
        if(bannerAdVisible && !videoAdVisible )
        { 
            viewBannerAdCountdown -= Time.deltaTime;
            if (viewBannerAdCountdown < 0)
            {
                Util.Instance.DebugLog("xxADVERTISEMENT QUEUExx BANNER AD TIMER RAN OUT!", 26);
                Util.Instance.DebugLog("xxADVERTISEMENT QUEUExx BANNER AD TIMER RAN OUT!", 26);
                viewBannerAdCountdown = -1;
                bannerAdVisible = false;
                // The flag is cleared here because this class handles no banner-hidden event.
                Advertisements_Controller.Instance.HideBannerAd(currentBannerAdHandler);
            }
        }

        if (checkAdAvailableCountdown > 0)
        {
            checkAdAvailableCountdown -= Time.deltaTime;
            // For example, with 0.01 left and a 0.02-second frame the value becomes -0.01, so the
            // kinds not already marked available are re-queried and the timer goes back to 30.
            if( checkAdAvailableCountdown < 0)
            {
                if(!bannerAdAvailable)
                {    
                    CanShowBannerAd();
                }

                if( !videoAdAvailable )
                {
                    CanShowVideoAd();
                }

                if (checkAdAvailableCountdown < 0)
                {
                    checkAdAvailableCountdown = 30;
                }
            }
        }
    }

    public void ShowBannerAd( float seconds)
    {
        Util.Instance.DebugLog(">>ADVERTISEMENT QUEUE<< SHOW BANNER AD: " + seconds.ToString(), 26);
        // A call while a banner is visible does nothing, so it neither restarts the timer nor
        // swaps the banner.
        if ( !bannerAdVisible )
        {
            // The timer is set now, but it only counts down once cbBannerAdShown marks the banner
            // visible.
            viewBannerAdCountdown = seconds;
            List<string> availableList = new List<string>();

            for (int i = 0; i < adMobBannerKeys.Count; i++)
            {
                if (Advertisements_Controller.Instance.CanDisplayBannerAd(adMobBannerKeys[i]))
                {
                    availableList.Add(adMobBannerKeys[i]);
                }
            }

            if (availableList.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so with three available
                // keys the index is 0, 1 or 2.
                currentBannerAdHandler = availableList[Random.Range(0, availableList.Count)];
                Advertisements_Controller.Instance.ShowBannerAd(currentBannerAdHandler);
                // Clearing availability after a show makes the next CanShow call and the 30-second
                // poll ask the controller again.
                ResetAdsAvailable();
            }
        }
    }

    void cbBannerAdShown(string adKey)
    {
        bannerAdVisible = true;
    }

    public bool CanShowBannerAd()
    {
        if (bannerAdVisible )
        {
            return false;
        }

        if (!bannerAdAvailable)
        {
            // In the editor this returns true without setting bannerAdAvailable, so the poll keeps
            // calling it.
            if(Application.isEditor)
            {
                return true;
            }

            for (int i = 0; i < adMobBannerKeys.Count; i++)
            {
                // For keys a, b and c where only b can display, a leaves the flag false, b sets it
                // true, and c is still queried through the else branch.
                if (!bannerAdAvailable)
                {
                    bannerAdAvailable = Advertisements_Controller.Instance.CanDisplayBannerAd(adMobBannerKeys[i]);
                }
                else
                {
                    //still okay to ask whether or not this one is playing, since playing a banner doesn't make a difference, unlike with the other types
                    Advertisements_Controller.Instance.CanDisplayBannerAd(adMobBannerKeys[i]);
                }
            }
        }
        Util.Instance.DebugLog("??ADVERTISEMENT QUEUE?? CAN SHOW BANNER AD???" + bannerAdAvailable.ToString(), 26);
        // Once the flag is true, it is returned without another query until ResetAdsAvailable
        // clears it.
        return bannerAdAvailable;
    }
    
    public void PlayWatchVideoChannel()
    {
        if(!videoAdVisible)
        {
            List<string> availableList = new List<string>();
            for (int i = 0; i < adColonyVideoKeys.Count; i++)
            {
                if (Advertisements_Controller.Instance.CanPlayVideoAd(adColonyVideoKeys[i]))
                {
                    availableList.Add(adColonyVideoKeys[i]);
                }
            }

            if (availableList.Count > 0)
            {
                currentVideoAdHandler = availableList[Random.Range(0, availableList.Count)];
                Advertisements_Controller.Instance.ShowVideoAd(currentVideoAdHandler);
            }
        }
    }

    void cbVideoAdStarted(string platform)
    {
        videoAdVisible = true;
    }

    void cbVideoAdComplete(string platform)
    {
        videoAdVisible = false;

        // This runs for both the display-complete and display-fail events, so a failed video also
        // clears videoAdVisible and restarts the 30-second poll.
        ResetAdsAvailable();
    }

    void ResetAdsAvailable()
    {
        bannerAdAvailable = false;
        videoAdAvailable = false;

        checkAdAvailableCountdown = 30;
    }

    public bool CanShowVideoAd()
    {
        if (!videoAdAvailable)
        {
            videoAdAvailable = false;

            if(Application.isEditor)
            {
                return true;
            }

            for (int i = 0; i < adColonyVideoKeys.Count; i++)
            {
                if (!videoAdAvailable)
                {
                    videoAdAvailable = Advertisements_Controller.Instance.CanPlayVideoAd(adColonyVideoKeys[i]);
                }
                else
                {
                    //still okay to ask whether or not this one is playing, since playing an ad doesn't make a difference, unlike with the other types
                    Advertisements_Controller.Instance.CanPlayVideoAd(adColonyVideoKeys[i]);
                }
            }
        }
        Util.Instance.DebugLog("??ADVERTISEMENT QUEUE?? CAN SHOW VIDEO AD???" + videoAdAvailable.ToString(), 26);
        return videoAdAvailable;
    }

    void cbVideoAdAvailable(bool available)
    {
        // The controller's availability event can set the flag directly, to true or false, between
        // polls.
        videoAdAvailable = available;
    }


    #endregion
}
