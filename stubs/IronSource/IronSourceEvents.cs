// Stand-in for the ironSource ad SDK's event hub: the events the ads manager subscribes to.
// They are plain delegate fields, so that the stand-in agent can raise them.
using System.Collections.Generic;

public static class IronSourceEvents
{
    public delegate void AdDelegate();
    public delegate void AdErrorDelegate(IronSourceError error);
    public delegate void AdRewardedDelegate(IronSourcePlacement placement);
    public delegate void AvailabilityChangedDelegate(bool available);
    public delegate void CreditedDelegate(Dictionary<string, object> result);

    /// <summary>
    /// As fields, an assignment with = drops earlier handlers and any class may raise them; the
    /// SDK's events allow outside code only += and -=.
    /// </summary>
    public static AdDelegate onBannerAdLoadedEvent;
    public static AdErrorDelegate onBannerAdLoadFailedEvent;

    public static AdDelegate onInterstitialAdReadyEvent;
    public static AdErrorDelegate onInterstitialAdLoadFailedEvent;
    public static AdDelegate onInterstitialAdShowSucceededEvent;
    public static AdErrorDelegate onInterstitialAdShowFailedEvent;
    public static AdDelegate onInterstitialAdClickedEvent;
    public static AdDelegate onInterstitialAdRewardedEvent;
    public static AdDelegate onInterstitialAdClosedEvent;

    public static AvailabilityChangedDelegate onRewardedVideoAvailabilityChangedEvent;
    public static AdDelegate onRewardedVideoAdOpenedEvent;
    public static AdRewardedDelegate onRewardedVideoAdRewardedEvent;
    public static AdDelegate onRewardedVideoAdEndedEvent;
    public static AdDelegate onRewardedVideoAdClosedEvent;
    public static AdErrorDelegate onRewardedVideoAdShowFailedEvent;

    public static CreditedDelegate onOfferwallAdCreditedEvent;
}
