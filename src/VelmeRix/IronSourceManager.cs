/*
 * Wraps the IronSource ad SDK in a singleton that is created on first use and tracks banner,
 * rewarded-video and interstitial state. Init must run first. It enables client-side callbacks and
 * subscribes handlers to the SDK's static events. The Show and banner methods then make SDK calls,
 * and those events later settle the stored caller callbacks. Showing a rewarded video or an
 * interstitial mutes the game through AudioListener.volume, and the completion and failure
 * handlers unmute it. Banner loads and offerwall credits are passed on through the two public
 * events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelmeRix
{
    public class IronSourceManager
    {
        public delegate void OnBannerLoaded();
        /// <summary>
        /// BannerAdLoaded raises this after setting IsShowedBanner to true.
        /// </summary>
        public event OnBannerLoaded OnBannerLoadedEvent;

        public delegate void OnOfferwallAdCredited(Dictionary<string, object> result);
        /// <summary>
        /// OfferwallAdCreditedEvent raises this with the SDK's credit dictionary after logging it.
        /// </summary>
        public event OnOfferwallAdCredited OnOfferwallAdCreditedEvent;

        private static IronSourceManager _instance = null;
        /// <summary>
        /// The constructor is private, so this getter is the only way to get an instance. It builds
        /// the instance on first access and returns the same one afterwards.
        /// </summary>
        public static IronSourceManager Instance { get
            {
                if (_instance == null)
                {
                    _instance = new IronSourceManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Both availability properties ask the SDK on every read, so each value reflects the SDK
        /// at that moment.
        /// </summary>
        public bool IsRewardVideoAvailable { get { return IronSource.Agent.isRewardedVideoAvailable (); } }
        public bool IsInterstitialAvailable { get { return IronSource.Agent.isInterstitialReady (); } }
        /// <summary>
        /// LoadBanner, DisplayBanner and BannerAdLoaded set this flag. HideBanner, RemoveBanner and
        /// BannerAdFailed clear it.
        /// </summary>
        public bool IsShowedBanner = false;

        private bool Initialized = false;
        /// <summary>
        /// This holds the caller's callback between ShowVideoForReward and the SDK event that
        /// settles it. Nothing clears it after use, so it stays until the next show replaces it.
        /// </summary>
        private System.Action<bool> finishedRewardedCallback;
        private System.Action<bool> finishedInterstitialCallback;

        /// <summary>
        /// This is set as soon as a load is requested, before the SDK confirms it. BannerAdFailed
        /// and RemoveBanner clear it so the next LoadBanner asks for a new load.
        /// </summary>
        public bool IsAlreadyLoaded = false;
        /// <summary>
        /// While true, ShowVideoForReward does nothing. The close and ended events and both
        /// rewarded handlers clear it.
        /// </summary>
        public bool IsLocked = false;
        public bool IsRewarded = false;
        public bool isClosed = false;
        /// <summary>
        /// The ended event sets this. If the close then arrives with no reward, neither rewarded
        /// handler runs, so that close leaves the callback uninvoked.
        /// </summary>
        private bool isEnded = false;
        private IronSourceManager() { }

        public void InitRewardCallbacks()
        {
            // A close and a reward can arrive in either order. If the reward came first,
            // IsRewarded holds it until this close. With no reward by now and a video that did
            // not play to its end, the ad counts as failed.
            IronSourceEvents.onRewardedVideoAdClosedEvent += () =>
            {
                isClosed = true;
                IsLocked = false;
                if (IsRewarded)
                {
                    RewardedAdCompletedHandler();
                }
                else if (!isEnded) {
                    RewardedAdFailedHandler();
                }
                
                Debug.Log("OnRewardedVideoAdClosedEvent");
            };

            IronSourceEvents.onRewardedVideoAdEndedEvent += () =>
            {
                IsLocked = false;
                isEnded = true;
                Debug.Log("OnRewardedVideoAdEndedEvent");
            };


            IronSourceEvents.onRewardedVideoAdOpenedEvent += () =>
            {
                // Clearing these flags on open keeps state from the previous rewarded ad from
                // deciding this one's outcome.
                isClosed = false;
                IsRewarded = false;
                isEnded = false;
                Debug.Log("OnRewardedVideoAdOpenedEvent");
            };

            IronSourceEvents.onRewardedVideoAdRewardedEvent += (placement) =>
            {
                Debug.Log("OnRewardedVideoAdRewardedEvent: " + placement.getPlacementName() + ", " + placement.getRewardAmount() + ", " + placement.getRewardName() + ", " + placement.GetType());
                // If the close has already run, it found IsRewarded false, so completion is
                // reported here. If that close also counted the ad as failed, the callback
                // receives false first and then true.
                if (isClosed)
                {
                    RewardedAdCompletedHandler();
                }
                else
                {
                    IsRewarded = true;
                }
            };

            IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += (error) =>
            {
                Debug.Log("OnRewardedVideoAdShowFailedEvent: " + error.getErrorCode() + ", " + error.getDescription());
                // A show failure reports false right away instead of waiting for a close event.
                RewardedAdFailedHandler();
            };
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += (flag) =>
            {
                Debug.Log("OnRewardedVideoAvailabilityChangedEvent: flag: " + flag);
            };
        }
        public void InitInterstitialCallbacks()
        {
            IronSourceEvents.onInterstitialAdClickedEvent += () =>
            {
                Debug.Log("OnInterstitialAdClickedEvent");
            };
            IronSourceEvents.onInterstitialAdClosedEvent += () =>
            {
                Debug.Log("OnInterstitialAdClosedEvent");
                // Both the closed and the rewarded interstitial events call the completion
                // handler. The first one to arrive uses up the stored callback.
                InterstitialAdCompletedHandler();
            };
            IronSourceEvents.onInterstitialAdLoadFailedEvent += (error) =>
            {
                Debug.Log("OnInterstitialAdLoadFailedEvent: " + error.getErrorCode() + ", " + error.getDescription());
            };
            IronSourceEvents.onInterstitialAdReadyEvent += () =>
            {
                Debug.Log("OnInterstitialAdReadyEvent");
            };
            IronSourceEvents.onInterstitialAdRewardedEvent += () =>
            {
                Debug.Log("OnInterstitialAdRewardedEvent");
                InterstitialAdCompletedHandler();
            };
            IronSourceEvents.onInterstitialAdShowFailedEvent += (error) =>
            {
                Debug.Log("OnInterstitialAdShowFailedEvent: " + error.getErrorCode() + ", " + error.getDescription());
                // The show failure restores the audio muted by ShowInterstitial, then reports
                // false once and clears the callback.
                UnmuteGame();
                if (finishedInterstitialCallback != null)
                {
                    finishedInterstitialCallback(false);
                    finishedInterstitialCallback = null;
                }
            };
            IronSourceEvents.onInterstitialAdShowSucceededEvent += () =>
            {
                Debug.Log("OnInterstitialAdShowSucceededEvent");
            };
        }

        /// <summary>
        /// Adds handlers to the static SDK events. A repeat call logs a warning and subscribes
        /// nothing more.
        /// </summary>
        public void Init()
        {
            if (Initialized)
            {
                Debug.LogWarning("Tried to Init ads second time");
                return;
            }
            Initialized = true;
            // The SDK config is set before any handlers are attached.
            IronSourceConfig.Instance.setClientSideCallbacks(true);
            IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoaded;
            IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdFailed;
            InitRewardCallbacks();
            InitInterstitialCallbacks();
        }

        public void LoadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
        {
            // With no network, nothing changes except a log line, and no callback or event
            // follows.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                IsShowedBanner = true;
                // Once a load has been requested, later calls only redisplay the existing banner
                // until RemoveBanner or a load failure clears IsAlreadyLoaded.
                if (IsAlreadyLoaded)
                {
                    IronSource.Agent.displayBanner();
                }
                else {
                    IsAlreadyLoaded = true;
                    IronSource.Agent.loadBanner(size, position);
                }
            }
            else
            {
                Debug.Log("No Internet!!!");
            }
        }

        public void RemoveBanner()
        {
            IronSource.Agent.destroyBanner();
            // Destroying the banner clears IsAlreadyLoaded, so the next LoadBanner loads again.
            // HideBanner keeps the flag, so DisplayBanner can show the banner again.
            IsAlreadyLoaded = false;
            IsShowedBanner = false;
        }

        public void HideBanner()
        {
            IronSource.Agent.hideBanner();
            IsShowedBanner = false;
        }

        public void DisplayBanner()
        {
            if (IsAlreadyLoaded)
            {
                IronSource.Agent.displayBanner();
                IsShowedBanner = true;
            }
            else {
                Debug.Log("Banner is not loaded. Please, load first.");
            }
        }

        public void MuteGame()
        {
            // Setting the global listener volume to 0 silences all game audio. UnmuteGame sets it
            // to 1, which is full volume, not whatever level was set before muting.
            AudioListener.volume = 0;
        }

        public void UnmuteGame()
        {
            AudioListener.volume = 1;
        }

        public void PreloadInterstitial()
        {
            IronSource.Agent.loadInterstitial();
        }

        public bool IsAdReady()
        {
            // This returns true when at least one of the two formats is ready, without saying
            // which one.
            return IsRewardVideoAvailable || IsInterstitialAvailable;
        }

        public void ShowVideoForReward(System.Action<bool> callback, System.Action onCancelFailWindowCallback = null)
        {
            // A call made while a rewarded video is in progress returns without invoking either
            // callback.
            if (IsLocked)
            {
                return;
            }

            // When the video is unavailable or there is no network, the cancel callback runs
            // first, then callback(false). Neither the lock nor the mute is touched.
            if (IsRewardVideoAvailable && Application.internetReachability != NetworkReachability.NotReachable)
            {
                IsLocked = true;
                finishedRewardedCallback = callback;
                MuteGame();
                IronSource.Agent.showRewardedVideo();
            }
            else
            {
                Debug.LogWarning("Sorry no ads - Reward ad is not available now");
                if (onCancelFailWindowCallback != null)
                {
                    onCancelFailWindowCallback();
                }
                if (callback != null)
                {
                    callback(false);
                }   
            }
        }

        public void ShowInterstitial(System.Action<bool> callback)
        {

            if (IsInterstitialAvailable)
            {
                if (callback != null)
                {
                    // A null callback leaves any previously stored interstitial callback in place,
                    // and that older callback will receive this show's outcome.
                    finishedInterstitialCallback = callback;
                }
                MuteGame();
                IronSource.Agent.showInterstitial();
            }
            else
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        private void InterstitialAdCompletedHandler()
        {
            UnmuteGame();
            if (finishedInterstitialCallback != null)
            {
                finishedInterstitialCallback(true);
                // The interstitial callback is cleared after one use, so the close after a rewarded
                // event does not invoke it again.
                finishedInterstitialCallback = null;
            }
        }

        private void RewardedAdCompletedHandler()
        {
            // Success unlocks and unmutes, then passes true. The stored callback is kept, so a
            // later event can call it again.
            IsLocked = false;
            UnmuteGame();
            if (finishedRewardedCallback != null)
            {
                finishedRewardedCallback(true);
            }
        }

        private void RewardedAdFailedHandler()
        {
            Debug.Log("OnRewardedVideoAdSkipped");
            IsLocked = false;
            UnmuteGame();
            if (finishedRewardedCallback != null)
            {
                finishedRewardedCallback(false);
            }
        }

        private void BannerAdLoaded()
        {
            IsShowedBanner = true;
            if (OnBannerLoadedEvent != null)
            {
                OnBannerLoadedEvent();
            }
        }

        private void BannerAdFailed(IronSourceError error)
        {
            Debug.Log("Banner Ad failed");
            // Clearing the loaded flag lets the next LoadBanner retry the load instead of only
            // trying to display.
            IsAlreadyLoaded = false;
            IsShowedBanner = false;
        }

        private void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
        {
            // The dictionary must contain both "credits" and "totalCredits". Indexing a missing
            // key throws before subscribers are notified.
            Debug.Log("I got OfferwallAdCreditedEvent, current credits = " + dict["credits"] + " totalCredits = " + dict["totalCredits"]);
            if (OnOfferwallAdCreditedEvent != null)
            {
                OnOfferwallAdCreditedEvent(dict);
            }
        }

        public void ShowOfferwall()
        {
            // The offerwall is shown only when the SDK reports it available. Otherwise the call
            // just logs and returns.
            if (IronSource.Agent.isOfferwallAvailable())
            {
                IronSource.Agent.showOfferwall();
            }
            else
            {
                Debug.Log("IronSource.Agent.isOfferwallAvailable - False");
            }
        }

    }

}
