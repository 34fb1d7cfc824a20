/*
 * Drives the ad manager's banner, interstitial, rewarded video, offerwall and readiness calls
 * against the static IronSource agent. Each test then checks the callbacks collected in _calls,
 * the console text captured by Logged, AudioListener.volume, and the flags on both the manager and
 * the agent. The static constructor runs Init once. Each test's constructor puts back the agent
 * flags, reachability and volume that tests change, but not OfferCredits, banner state or the
 * credit total. Handlers added to shared events are removed in finally blocks so later tests never
 * see them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VelmeRix;
using Xunit;

// The tests share the singleton and the SDK's static events, so they stay in this one class (one collection).
public class IronSourceManagerTests
{
    /// <summary>
    /// Every test instance holds the same singleton, so flags it keeps, such as IsAlreadyLoaded or
    /// IsLocked, carry over between tests unless a test restores them.
    /// </summary>
    private IronSourceManager _ads = IronSourceManager.Instance;
    private List<string> _calls = new List<string>();

    static IronSourceManagerTests()
    {
        IronSourceManager.Instance.Init();
    }

    /// <summary>
    /// Runs before each test, because xUnit creates a new instance for every test.
    /// </summary>
    public IronSourceManagerTests()
    {
        IronSource.Agent.RewardedVideoAvailable = true;
        IronSource.Agent.InterstitialReady = false;
        IronSource.Agent.InterstitialFailsToShow = false;
        IronSource.Agent.OfferwallAvailable = true;
        IronSource.Agent.BannerAvailable = true;
        IronSource.Agent.RewardedVideoEnding = IronSource.VideoEnding.Watched;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        AudioListener.volume = 1;
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter and restores it in finally, even if the action throws.
    /// The stub's Debug.Log and LogWarning write through Console, so logged messages end up in the
    /// returned text.
    /// </summary>
    private static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// Stores the result as "True" or "False", which the assertions compare against.
    /// </summary>
    private void Record(bool result)
    {
        _calls.Add(result.ToString());
    }

    private void RecordBannerLoaded()
    {
        _calls.Add("loaded");
    }

    private void RecordFailWindow()
    {
        _calls.Add("fail window");
    }

    [Fact]
    public void SecondInitWarns()
    {
        // Because the static constructor already ran Init, this call is always a second one and
        // must print the warning.
        Assert.Contains("Tried to Init ads second time", Logged(_ads.Init));
    }

    [Fact]
    public void BannerLoadsOnceOnlineThenHidesShowsAndIsRemoved()
    {
        // Banner state survives between tests, so any banner left loaded is removed before the
        // checks begin.
        _ads.RemoveBanner();
        _ads.OnBannerLoadedEvent += RecordBannerLoaded;
        try
        {
            // Before any load, DisplayBanner is expected to log a message and leave the agent's
            // banner hidden.
            Assert.Contains("Banner is not loaded", Logged(_ads.DisplayBanner));
            Assert.False(IronSource.Agent.BannerShown);

            // Offline, a load is expected to log a message and never reach the agent, so nothing
            // is loaded on either side.
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.Contains("No Internet!!!", Logged(() => _ads.LoadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM)));
            Assert.False(_ads.IsAlreadyLoaded);
            Assert.False(IronSource.Agent.BannerLoaded);

            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            // The agent raises its load-failed event here, and IsAlreadyLoaded must stay false so
            // that the next call can retry.
            IronSource.Agent.BannerAvailable = false;
            _ads.LoadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
            Assert.False(_ads.IsAlreadyLoaded);
            IronSource.Agent.BannerAvailable = true;
            _ads.LoadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
            Assert.True(_ads.IsShowedBanner);
            Assert.True(_ads.IsAlreadyLoaded);
            Assert.True(IronSource.Agent.BannerShown);
            // The loaded handler ran exactly once, for the one successful load.
            Assert.Equal(new[] { "loaded" }, _calls);

            _ads.HideBanner();
            Assert.False(_ads.IsShowedBanner);
            Assert.False(IronSource.Agent.BannerShown);
            // A second LoadBanner while already loaded is expected to show the hidden banner again
            // without raising another loaded event, so _calls stays empty.
            _calls.Clear();
            _ads.LoadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
            Assert.Empty(_calls);
            Assert.True(IronSource.Agent.BannerShown);

            _ads.HideBanner();
            _ads.DisplayBanner();
            Assert.True(_ads.IsShowedBanner);
            Assert.True(IronSource.Agent.BannerShown);

            _ads.RemoveBanner();
            Assert.False(IronSource.Agent.BannerLoaded);
            // After removal, loading works again and adds a single "loaded" to the cleared list.
            _ads.LoadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
            Assert.Equal(new[] { "loaded" }, _calls);
        }
        finally
        {
            _ads.OnBannerLoadedEvent -= RecordBannerLoaded;
        }
    }

    [Fact]
    public void InterstitialShowsOnlyWhenPreloadedAndMutesWhileShowing()
    {
        // Half volume shows that a failed show leaves the level untouched.
        AudioListener.volume = 0.5f;
        // The constructor left InterstitialReady false, so the agent raises show-failed and the
        // callback gets false.
        _ads.ShowInterstitial(Record);
        Assert.Equal(new[] { "False" }, _calls);
        Assert.Equal(0.5f, AudioListener.volume);

        _calls.Clear();
        _ads.PreloadInterstitial();
        Assert.True(_ads.IsInterstitialAvailable);
        float volumeWhileShowing = -1;
        // Attached straight to the SDK event to sample the volume mid-show, because the agent
        // raises show-succeeded and then closed within one call.
        IronSourceEvents.AdDelegate showing = () => { volumeWhileShowing = AudioListener.volume; };
        IronSourceEvents.onInterstitialAdShowSucceededEvent += showing;
        try
        {
            _ads.ShowInterstitial(Record);
        }
        finally
        {
            IronSourceEvents.onInterstitialAdShowSucceededEvent -= showing;
        }
        Assert.Equal(0, volumeWhileShowing);
        Assert.Equal(new[] { "True" }, _calls);
        // The volume is expected to be 1 after closing, even though it was 0.5 before showing, so
        // full volume is what gets restored.
        Assert.Equal(1, AudioListener.volume);

        _calls.Clear();
        // The preload succeeds, but the show still fails, and the callback must again get false.
        IronSource.Agent.InterstitialFailsToShow = true;
        _ads.PreloadInterstitial();
        _ads.ShowInterstitial(Record);
        Assert.Equal(new[] { "False" }, _calls);
    }

    /// <summary>
    /// In the agent, Watched rewards before the ended and closed events, RewardAfterClose rewards
    /// after closing, Skipped never rewards, and FailsToShow raises show-failed. The rewarded event
    /// also needs IronSourceConfig.Instance.ClientSideCallbacks to be on, so both True cases depend
    /// on it.
    /// </summary>
    [Theory]
    [InlineData(IronSource.VideoEnding.Watched, new[] { "True" })]
    [InlineData(IronSource.VideoEnding.Skipped, new[] { "False" })]
    [InlineData(IronSource.VideoEnding.RewardAfterClose, new[] { "True" })]
    [InlineData(IronSource.VideoEnding.FailsToShow, new[] { "False" })]
    public void RewardedVideoCallsBackHowTheViewerEndedIt(IronSource.VideoEnding ending, string[] expected)
    {
        IronSource.Agent.RewardedVideoEnding = ending;
        _ads.ShowVideoForReward(Record);
        Assert.Equal(expected, _calls);
        // Whatever the ending, volume must be back at 1 and IsLocked cleared, since a locked
        // manager gives no callback at all, as the last case of the next test shows.
        Assert.Equal(1, AudioListener.volume);
        Assert.False(_ads.IsLocked);
    }

    [Fact]
    public void RewardedVideoIsNotShownWhenUnavailableOfflineOrLocked()
    {
        IronSource.Agent.RewardedVideoAvailable = false;
        // When no video is available, the fail-window callback is expected before the false
        // result.
        _ads.ShowVideoForReward(Record, RecordFailWindow);
        Assert.Equal(new[] { "fail window", "False" }, _calls);

        _calls.Clear();
        IronSource.Agent.RewardedVideoAvailable = true;
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline with a video available gives the same order, and must leave neither the lock set
        // nor the sound muted.
        _ads.ShowVideoForReward(Record, RecordFailWindow);
        Assert.Equal(new[] { "fail window", "False" }, _calls);
        Assert.False(_ads.IsLocked);
        Assert.Equal(1, AudioListener.volume);

        _calls.Clear();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Unlike the cases above, a locked manager is expected to call neither callback. The lock
        // is cleared in finally because the singleton is shared.
        _ads.IsLocked = true;
        try
        {
            _ads.ShowVideoForReward(Record, RecordFailWindow);
        }
        finally
        {
            _ads.IsLocked = false;
        }
        Assert.Empty(_calls);
    }

    [Fact]
    public void OfferwallCreditsWhatTheSdkSentOnlyWhenAvailable()
    {
        List<Dictionary<string, object>> credited = new List<Dictionary<string, object>>();
        IronSourceManager.OnOfferwallAdCredited record = (result) => { credited.Add(result); };
        _ads.OnOfferwallAdCreditedEvent += record;
        try
        {
            // OfferCredits is not reset by the constructor, so later offerwall calls in this
            // process also pay 5.
            IronSource.Agent.OfferCredits = 5;
            _ads.ShowOfferwall();
            Assert.NotEmpty(credited);
            Assert.Equal(5, credited[0]["credits"]);
            // The agent's private running total never resets and also grows with other calls, so
            // only the key's presence is checked.
            Assert.True(credited[0].ContainsKey("totalCredits"));

            credited.Clear();
            IronSource.Agent.OfferwallAvailable = false;
            // The agent's showOfferwall credits without checking OfferwallAvailable, so an empty
            // list means the manager never called it.
            Assert.Contains("isOfferwallAvailable - False", Logged(_ads.ShowOfferwall));
            Assert.Empty(credited);
        }
        finally
        {
            _ads.OnOfferwallAdCreditedEvent -= record;
        }
    }

    [Fact]
    public void AdIsReadyWhenAVideoOrAnInterstitialIs()
    {
        // Three cases: with neither ad ready the result is false, and a ready interstitial or an
        // available video alone is enough for true.
        IronSource.Agent.RewardedVideoAvailable = false;
        Assert.False(_ads.IsAdReady());
        IronSource.Agent.InterstitialReady = true;
        Assert.True(_ads.IsAdReady());
        IronSource.Agent.InterstitialReady = false;
        IronSource.Agent.RewardedVideoAvailable = true;
        Assert.True(_ads.IsAdReady());
    }
}
