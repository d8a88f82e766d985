/*
 * Wraps an AdMob mediation object behind a singleton. Public methods forward show, request and
 * readiness calls to it, and Initialize subscribes private handlers to the static BaseMediation
 * events. Each handler re-raises the matching public Action when something is attached. The close
 * handlers also request a new ad when the mediation's reload flag is set. A reward result goes to
 * a one-shot callback passed to ShowRewardVideo and is delivered after a short coroutine delay.
 */
using System;
using System.Collections;
using UnityEngine;
using Mediations;

public class AdManager : Singleton<AdManager>
{
    int retryCount;

    /// <summary>
    /// Public hooks that callers assign or add to; each is raised by its matching private handler
    /// only when it is non-null.
    /// </summary>
    public Action OnBannerLoaded;
    public Action OnBannerFailedToLoad;
    public Action OnBannerShown;
    public Action OnBannerClosed;

    public Action OnInterstitialLoaded;
    public Action OnInterstitialShown;
    public Action OnInterstitialClicked;
    public Action OnInterstitialClosed;

    public Action OnRewardVideoLoaded;
    public Action OnRewardVideoFailedToLoad;
    public Action OnRewardVideoShown;
    public Action OnRewardVideoFailedToPlay;
    public Action OnRewardVideoClicked;
    public Action OnRewardVideoRewarded;
    public Action OnRewardVideoClosed;
    /// <summary>
    /// Set by each ShowRewardVideo call, which replaces any earlier callback, and cleared after the
    /// callback has been invoked.
    /// </summary>
    private Action<bool> OnRewardVideoResult;

    /// <summary>
    /// This is the concrete mediation that every forwarding call goes to; its static BaseMediation
    /// events feed the handlers below.
    /// </summary>
    private AdMobMediation mediation = new AdMobMediation();

    protected AdManager()
    {
    }

    /// <summary>
    /// Call this once before using ads: += appends handlers without checking for duplicates, so a
    /// second call would raise each event twice.
    /// </summary>
    public void Initialize()
    {
        mediation.Initialize();
        BaseMediation.OnBannerLoaded += BannerLoaded;
        BaseMediation.OnBannerFailedToLoad += BannerFailedToLoad;
        BaseMediation.OnBannerShown += BannerShown;
        BaseMediation.OnBannerClosed += BannerClosed;

        BaseMediation.OnInterstitialLoaded += InterstitialLoaded;
        BaseMediation.OnInterstitialShown += InterstitialShown;
        BaseMediation.OnInterstitialClicked += InterstitialClicked;
        BaseMediation.OnInterstitialClosed += InterstitialClosed;

        BaseMediation.OnRewardVideoLoaded += RewardVideoLoaded;
        BaseMediation.OnRewardVideoFailedToLoad += RewardVideoFailedToLoad;
        BaseMediation.OnRewardVideoShown += RewardVideoShown;
        BaseMediation.OnRewardVideoFailedToPlay += RewardVideoFailedToPlay;
        BaseMediation.OnRewardVideoClicked += RewardVideoClicked;
        BaseMediation.OnRewardVideoRewarded += RewardVideoRewarded;
        BaseMediation.OnRewardVideoClosed += RewardVideoClosed;
        BaseMediation.OnRewardVideoResult += RewardVideoResult;
    }

#region 배너 광고

    public void ShowBanner()
    {
        mediation.ShowBanner();
    }

    /// <summary>
    /// All private handlers below follow one pattern: they forward a mediation event to the public
    /// Action of the same name if anything is attached, so an unassigned hook is simply skipped.
    /// </summary>
    private void BannerLoaded()
    {
        if (OnBannerLoaded != null)
        {
            OnBannerLoaded();
        }
    }

    private void BannerFailedToLoad()
    {
        if (OnBannerFailedToLoad != null)
        {
            OnBannerFailedToLoad();
        }
    }

    private void BannerShown()
    {
        if (OnBannerShown != null)
        {
            OnBannerShown();
        }
    }

    private void BannerClosed()
    {
        if (OnBannerClosed != null)
        {
            OnBannerClosed();
        }
    }

#endregion

#region 전면 광고

    /// <summary>
    /// Returns false instead of throwing when there is no mediation object; otherwise the mediation
    /// decides.
    /// </summary>
    public bool IsInterstitialReady()
    {
        if (mediation == null)
        {
            return false;
        }

        return mediation.IsInterstitialReady();
    }

    public void RequestInterstitialAD()
    {
        mediation.RequestInterstitialAD();
    }

    private void InterstitialLoaded()
    {
        if (OnInterstitialLoaded != null)
        {
            OnInterstitialLoaded();
        }
    }

    private void InterstitialShown()
    {
        if (OnInterstitialShown != null)
        {
            OnInterstitialShown();
        }
    }

    private void InterstitialClicked()
    {
        if (OnInterstitialClicked != null)
        {
            OnInterstitialClicked();
        }
    }

    private void InterstitialClosed()
    {
        if (OnInterstitialClosed != null)
        {
            OnInterstitialClosed();
        }

        // Reloading happens only when the mediation's LoadInterstitialAfterPlay flag is set;
        // otherwise the caller must call RequestInterstitialAD itself.
        if (mediation.LoadInterstitialAfterPlay)
        {
            RequestInterstitialAD();
        }
    }

#endregion

#region 보상 광고

    public bool IsRewardVideoReady()
    {
        if (mediation == null)
        {
            return false;
        }

        return mediation.IsRewardVideoReady();
    }

    /// <summary>
    /// OnResult is stored before playback starts so that RewardVideoResult can find it; calling
    /// this again before a result arrives replaces the earlier callback, which then never runs.
    /// </summary>
    public void ShowRewardVideo(Action<bool> OnResult)
    {
        OnRewardVideoResult = OnResult;
        mediation.ShowRewardVideo();
    }

    public void RequestRewardVideo()
    {
        mediation.RequestRewardVideo();
    }

    public void ShowInterstitial()
    {
        mediation.ShowInterstitialAD();
    }

    private void RewardVideoLoaded()
    {
        if (OnRewardVideoLoaded != null)
        {
            OnRewardVideoLoaded();
        }
    }

    private void RewardVideoFailedToLoad()
    {
        if (OnRewardVideoFailedToLoad != null)
        {
            OnRewardVideoFailedToLoad();
        }
    }

    private void RewardVideoShown()
    {
        if (OnRewardVideoShown != null)
        {
            OnRewardVideoShown();
        }
    }

    private void RewardVideoFailedToPlay()
    {
        if (OnRewardVideoFailedToPlay != null)
        {
            OnRewardVideoFailedToPlay();
        }
    }

    private void RewardVideoClicked()
    {
        if (OnRewardVideoClicked != null)
        {
            OnRewardVideoClicked();
        }
    }

    private void RewardVideoRewarded()
    {
        if (OnRewardVideoRewarded != null)
        {
            OnRewardVideoRewarded();
        }
    }

    private void RewardVideoClosed()
    {
        if (OnRewardVideoClosed != null)
        {
            OnRewardVideoClosed();
        }

        // As with interstitials, a new reward video is requested here only when
        // LoadRewardAfterPlay is set.
        if (mediation.LoadRewardAfterPlay)
        {
            RequestRewardVideo();
        }
    }

    /// <summary>
    /// Results are ignored when no callback is waiting. The callback runs 0.1 s later through
    /// DelayedNotify and is then cleared, so a later result without a new ShowRewardVideo call is
    /// dropped.
    /// </summary>
    private void RewardVideoResult(bool result)
    {
        if (OnRewardVideoResult != null)
        {
            StartCoroutine(DelayedNotify(() =>
            {
                OnRewardVideoResult(result);
                OnRewardVideoResult = null;
            }));
        }
    }

    /// <summary>
    /// Waits 0.1 s of scaled game time with WaitForSeconds, then runs OnFinished inside the
    /// coroutine on the main thread.
    /// </summary>
    IEnumerator DelayedNotify(Action OnFinished)
    {
        yield return new WaitForSeconds(0.1f);

        OnFinished();
    }

#endregion
}
