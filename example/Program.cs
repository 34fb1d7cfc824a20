/*
 * Prints the results of three runs. First, a coins label is built and Player.Coins is changed
 * while its GameObject is active and while it is inactive. Second, a gun is driven for four
 * frames: each frame sends Update, and also FireBullet whenever the Attack parameter is 1. Third,
 * the ad manager's banner, interstitial, rewarded video and offerwall calls run, and their
 * callbacks print their results and AudioListener.volume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VelmeRix;

// Plays Unity's part: builds the GameObjects, sends the frames and the animation event, and prints what comes back.
public class Program
{
    public static void Main()
    {
        GameObject label = new GameObject();
        // Text is added before PlayerCoinsText because AddComponent runs Awake and OnEnable at
        // once, and GetComponent returns null for a component not yet added.
        Text text = label.AddComponent<Text>();
        label.AddComponent<PlayerCoinsText>();
        Player.Coins = 1234567;
        Console.WriteLine("Coins label: " + text.text);
        label.SetActive(false);
        Player.Coins = 2500;
        Console.WriteLine("Coins label while hidden: " + text.text);
        label.SetActive(true);
        Console.WriteLine("Coins label after being hidden: " + text.text);

        GameObject gunObject = new GameObject();
        Animator animator = gunObject.AddComponent<Animator>();
        // GunAnimator must exist before Gun is added, as Gun's Awake calls
        // GetComponent<GunAnimator>().Init(this) and would throw on a null result.
        GunAnimator gunAnimator = gunObject.AddComponent<GunAnimator>();
        Gun gun = gunObject.AddComponent<Gun>();
        // Three rounds over four frames let the last frame run with an empty gun; Gun.Fire never
        // takes Ammo below 0.
        gun.Ammo = 3;
        gun.Firing = true;
        gunAnimator.OnFireEvent = OnFire;
        for (int frame = 1; frame <= 4; frame++)
        {
            gunObject.SendMessage("Update");
            if (animator.GetInteger("Attack") == 1)
            {
                gunObject.SendMessage("FireBullet");
            }
            Console.WriteLine("Frame " + frame + ": Attack " + animator.GetInteger("Attack") + ", rounds left " + gun.Ammo);
        }

        IronSourceManager ads = IronSourceManager.Instance;
        ads.Init();
        // Handlers are attached before LoadBanner because the agent raises its loaded event inside
        // that call.
        ads.OnBannerLoadedEvent += OnBannerLoaded;
        ads.OnOfferwallAdCreditedEvent += OnOfferwallAdCredited;
        ads.LoadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
        Console.WriteLine("Banner shown: " + ads.IsShowedBanner);
        // The agent starts with no interstitial ready, so without this preload the show fails; a
        // successful show clears readiness again.
        ads.PreloadInterstitial();
        ads.ShowInterstitial(OnInterstitialFinished);
        ads.ShowVideoForReward(OnRewardedVideoFinished);
        // With the agent's default OfferCredits of 10, the first call in a run prints credited 10,
        // total 10; the total grows on every later call.
        ads.ShowOfferwall();
        ads.RemoveBanner();
        Console.WriteLine("Banner shown after removal: " + ads.IsShowedBanner);
    }

    private static void OnFire()
    {
        Console.WriteLine("OnFireEvent: bang");
    }

    private static void OnBannerLoaded()
    {
        Console.WriteLine("Banner loaded");
    }

    private static void OnInterstitialFinished(bool shown)
    {
        Console.WriteLine("Interstitial shown: " + shown + ", volume " + AudioListener.volume);
    }

    private static void OnRewardedVideoFinished(bool rewarded)
    {
        Console.WriteLine("Rewarded video rewarded: " + rewarded + ", volume " + AudioListener.volume);
    }

    private static void OnOfferwallAdCredited(Dictionary<string, object> result)
    {
        Console.WriteLine("Offerwall credited " + result["credits"] + ", total " + result["totalCredits"]);
    }
}
