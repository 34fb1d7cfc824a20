// Stand-in for the ironSource ad SDK: no ad network is reached. The agent keeps what an ad network
// would decide (which ads are ready, how the viewer ends a video, what an offer pays), a test or the
// example may set it, and it raises the SDK's events in the order the SDK does.
using System.Collections.Generic;

public class IronSource
{
    public enum VideoEnding
    {
        Watched,
        Skipped,
        RewardAfterClose,
        FailsToShow
    }

    public static IronSource Agent = new IronSource();

    public bool RewardedVideoAvailable = true;
    public bool OfferwallAvailable = true;
    public bool BannerAvailable = true;
    public bool InterstitialReady = false;
    public bool InterstitialFailsToShow = false;
    public bool BannerLoaded = false;
    public bool BannerShown = false;
    public VideoEnding RewardedVideoEnding = VideoEnding.Watched;
    public int OfferCredits = 10;
    private int _totalCredits = 0;

    public bool isRewardedVideoAvailable()
    {
        return RewardedVideoAvailable;
    }

    public bool isInterstitialReady()
    {
        return InterstitialReady;
    }

    public bool isOfferwallAvailable()
    {
        return OfferwallAvailable;
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (!BannerAvailable)
        {
            Raise(IronSourceEvents.onBannerAdLoadFailedEvent, new IronSourceError(606, "No banner to load"));
            return;
        }
        BannerLoaded = true;
        BannerShown = true;
        Raise(IronSourceEvents.onBannerAdLoadedEvent);
    }

    public void displayBanner()
    {
        BannerShown = BannerLoaded;
    }

    public void hideBanner()
    {
        BannerShown = false;
    }

    public void destroyBanner()
    {
        BannerLoaded = false;
        BannerShown = false;
    }

    /// <summary>
    /// Ready at once, with the ready event raised inside the call; the real SDK loads over the
    /// network and can raise a load-failed event instead.
    /// </summary>
    public void loadInterstitial()
    {
        InterstitialReady = true;
        Raise(IronSourceEvents.onInterstitialAdReadyEvent);
    }

    public void showInterstitial()
    {
        if (!InterstitialReady || InterstitialFailsToShow)
        {
            Raise(IronSourceEvents.onInterstitialAdShowFailedEvent, new IronSourceError(509, "No interstitial is ready"));
            return;
        }
        InterstitialReady = false;
        Raise(IronSourceEvents.onInterstitialAdShowSucceededEvent);
        Raise(IronSourceEvents.onInterstitialAdClosedEvent);
    }

    public void showRewardedVideo()
    {
        if (!RewardedVideoAvailable || RewardedVideoEnding == VideoEnding.FailsToShow)
        {
            Raise(IronSourceEvents.onRewardedVideoAdShowFailedEvent, new IronSourceError(509, "No rewarded video is available"));
            return;
        }
        Raise(IronSourceEvents.onRewardedVideoAdOpenedEvent);
        if (RewardedVideoEnding == VideoEnding.Watched)
        {
            Reward();
        }
        if (RewardedVideoEnding != VideoEnding.Skipped)
        {
            Raise(IronSourceEvents.onRewardedVideoAdEndedEvent);
        }
        Raise(IronSourceEvents.onRewardedVideoAdClosedEvent);
        if (RewardedVideoEnding == VideoEnding.RewardAfterClose)
        {
            Reward();
        }
    }

    /// <summary>
    /// Credits OfferCredits at once and never checks OfferwallAvailable or raises an opened event;
    /// the real SDK opens the offerwall, and credits arrive only after the user completes offers.
    /// </summary>
    public void showOfferwall()
    {
        _totalCredits += OfferCredits;
        Dictionary<string, object> result = new Dictionary<string, object>();
        result["credits"] = OfferCredits;
        result["totalCredits"] = _totalCredits;
        if (IronSourceEvents.onOfferwallAdCreditedEvent != null)
        {
            IronSourceEvents.onOfferwallAdCreditedEvent(result);
        }
    }

    // The rewarded event is raised on the device only with client-side callbacks on.
    private void Reward()
    {
        if (IronSourceConfig.Instance.ClientSideCallbacks && IronSourceEvents.onRewardedVideoAdRewardedEvent != null)
        {
            IronSourceEvents.onRewardedVideoAdRewardedEvent(new IronSourcePlacement("DefaultRewardedVideo", "Coins", 1));
        }
    }

    private static void Raise(IronSourceEvents.AdDelegate handler)
    {
        if (handler != null)
        {
            handler();
        }
    }

    private static void Raise(IronSourceEvents.AdErrorDelegate handler, IronSourceError error)
    {
        if (handler != null)
        {
            handler(error);
        }
    }
}

public class IronSourceConfig
{
    public static IronSourceConfig Instance = new IronSourceConfig();

    public bool ClientSideCallbacks = false;

    public void setClientSideCallbacks(bool status)
    {
        ClientSideCallbacks = status;
    }
}

public class IronSourceError
{
    private int _code;
    private string _description;

    public IronSourceError(int code, string description)
    {
        _code = code;
        _description = description;
    }

    public int getErrorCode()
    {
        return _code;
    }

    public string getDescription()
    {
        return _description;
    }
}

public class IronSourcePlacement
{
    private string _placementName;
    private string _rewardName;
    private int _rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        _placementName = placementName;
        _rewardName = rewardName;
        _rewardAmount = rewardAmount;
    }

    public string getPlacementName()
    {
        return _placementName;
    }

    public string getRewardName()
    {
        return _rewardName;
    }

    public int getRewardAmount()
    {
        return _rewardAmount;
    }
}

public enum IronSourceBannerSize
{
    BANNER
}

public enum IronSourceBannerPosition
{
    TOP,
    BOTTOM
}
