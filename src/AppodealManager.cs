using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AppodealManager : Singleton<AppodealManager>,IInterstitialAdListener,IRewardedVideoAdListener
{
    /// <summary>
    /// Countdown of interstitial requests to refuse before the next show; starts at 4, so the first
    /// four requests are refused.
    /// </summary>
    int m_time_show_video = 4;
    /// <summary>
    /// Number of interstitials allowed so far; picks the next, longer countdown.
    /// </summary>
    int m_count_show_video = 0;
    bool m_is_ban_video = false;

    /// <summary>
    /// Set when a rewarded video is finished; Update then broadcasts "RVF" after m_left_cooldown_rvf
    /// runs out.
    /// </summary>
    bool m_is_rvf = false;
    float m_left_cooldown_rvf = 0;
    int m_amount_rv = 0;
    string m_name_rv;

    public enum TypeRewarded
    {
        NONE,
        NEXT_SCENE,
        TAKE_CHECKPOINT
    }

    TypeRewarded m_type_rewarded = TypeRewarded.NONE;

    private void Awake()
    {
        // Dev flags
        Appodeal.setTesting(false);

        string key = "YOUR_APPODEAL_APP_KEY";

        // Disable location permission check
        Appodeal.disableLocationPermissionCheck();

        // Initialize SDK with the following app key and required ad types.
        Appodeal.initialize(key, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);
    }

    /// <summary>
    /// Waits on unscaled time, so the "RVF" broadcast still fires if the game has paused with
    /// timeScale at 0.
    /// </summary>
    void Update()
    {
        if (m_is_rvf)
        {
            if (m_left_cooldown_rvf < 0)
            {
                m_is_rvf = false;
                // Carries the amount and name that onRewardedVideoFinished stored for this video.
                Messenger<int, string, TypeRewarded>.Broadcast("RVF", m_amount_rv, m_name_rv, m_type_rewarded);
                return;
            }
            m_left_cooldown_rvf -= Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// Blocks interstitials for 20 seconds of scaled time after one is shown; with timeScale at 0
    /// the block lasts until time resumes.
    /// </summary>
    IEnumerator BanVideo()
    {
        m_is_ban_video = true;
        yield return new WaitForSeconds(20);
        m_is_ban_video = false;
    }

    public bool isLoadedInterstitial()
    {
        return Appodeal.isLoaded(Appodeal.INTERSTITIAL);
    }

    public bool IsLoadedRewardedVideo()
    {
        return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
    }

    /// <summary>
    /// Not a pure check: each call decrements the countdown, and a true result counts as a show and
    /// resets the countdown.
    /// </summary>
    public bool isCanShowInterstitial()
    {
        // Post-decrement: the countdown is compared first and then reduced, so it goes negative
        // while a ban is active and the next unbanned call passes at once.
        if(m_time_show_video-- > 0)
        {
            return false;
        }

        if (m_is_ban_video)
        {
            return false;
        }

        // Spacing grows with shows so far: 4 by default, 5 after two shows, 6 after four, 7 after
        // five, 8 after more than six, and 100 after more than ten.
        m_time_show_video = 4;

        if (m_count_show_video == 2 && m_count_show_video<3)
        {
            m_time_show_video = 5;
        }

        if (m_count_show_video == 4)
        {
            m_time_show_video = 6;
        }

        if (m_count_show_video == 5)
        {
            m_time_show_video = 7;
        }

        if (m_count_show_video > 6)
        {
            m_time_show_video = 8;
        }

        if (m_count_show_video > 10)
        {
            m_time_show_video = 100;
        }

        m_count_show_video++;

        return true;
    }

    public bool showInterstitial()
    {
        // Started by name so the coroutine can be found as a string; the ban begins even if
        // Appodeal.show returns false.
        StartCoroutine("BanVideo");
        return Appodeal.show(Appodeal.INTERSTITIAL);
    }

    public bool showRewardedVideo(TypeRewarded type_rewarded)
    {
        // Stored before showing so the "RVF" broadcast can tell the listener what the reward is
        // for.
        m_type_rewarded = type_rewarded;
        return Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    // Called when was loaded (isPrecache - precached)
    public void onInterstitialLoaded(bool isPrecache)
    {
        // Interstitial loaded
    }

    // Called when was failed to load
    public void onInterstitialFailedToLoad()
    {
        // Interstitial failed to load
    }

    // Called when was shown
    public void onInterstitialShown()
    {
        // Broadcast on shown, not on closed, so listeners react as soon as the ad appears.
        Messenger.Broadcast("InterstitialClosed");
    }

    // Called when was closed
    public void onInterstitialClosed()
    {
    }

    // Called when was clicked
    public void onInterstitialClicked()
    {
    }

    // Called when was loaded
    public void onRewardedVideoLoaded()
    {
        // Rewieded video loaded
    }

    // Called when was failed to load
    public void onRewardedVideoFailedToLoad()
    {
        // Rewieded video failed to load
    }

    // Called when was shown
    public void onRewardedVideoShown()
    {
    }

    // Called when user close rewarded video
    public void onRewardedVideoClosed(bool finished)
    {
        StartCoroutine(CoroutineReawardedVideoClosedMessage());
    }

    // Called when video was finished and user can take reward
    public void onRewardedVideoFinished(int amount, string name)
    {
        m_amount_rv = amount;
        m_name_rv = name;
        // The reward broadcast waits half a second after the finished callback.
        m_is_rvf = true;
        m_left_cooldown_rvf = 0.5f;
    }

    /// <summary>
    /// The close message is delayed half a second, the same wait as the reward broadcast, so close
    /// and reward land close together.
    /// </summary>
    IEnumerator CoroutineReawardedVideoClosedMessage()
    {
        yield return new WaitForSeconds(0.5f);
        Messenger.Broadcast("RewardedVideoClosed");
    }

}
