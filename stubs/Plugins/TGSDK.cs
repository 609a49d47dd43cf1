// Stand-in for the Together ad SDK (Together.TGSDK): no network; its ad back end is the scene list below. Initialize and PreloadAd answer at once through their callbacks; ShowAd "plays" a rewarded ad for 30 simulated seconds (unscaled time), then closes it with the reward.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        /// <summary>The ad scenes the back end serves: id and name. The game's code asks for the id "YOUR_TGSDK_SCENE_ID".</summary>
        public static readonly Dictionary<string, string> Scenes = new Dictionary<string, string>
        {
            { "YOUR_TGSDK_SCENE_ID", "Rewarded video" }
        };
        /// <summary>How long an ad plays before it closes, in seconds.</summary>
        public static float AdLength = 30f;

        public static Action<string> SDKInitFinishedCallback;
        public static Action<string> PreloadAdSuccessCallback;
        public static Action<string> PreloadAdFailedCallback;
        public static Action<string> InterstitialLoadedCallback;
        public static Action<string> InterstitialVideoLoadedCallback;
        public static Action<string> AwardVideoLoadedCallback;
        public static Action<string, string> AdShowSuccessCallback;
        public static Action<string, string, string> AdShowFailedCallback;
        public static Action<string, string, bool> AdCloseCallback;
        public static Action<string, string> AdClickCallback;

        private static bool sInitialized;
        private static readonly HashSet<string> sLoaded = new HashSet<string>();
        private static readonly Dictionary<string, string> sBanners = new Dictionary<string, string>();
        private static string sGdpr = "";
        private static string sAgeRestricted = "";
        private static bool sDebug;
        private static TGPayingUser sPayingUser;
        private static TGSDKAdPlayer sPlayer;

        public static void SetDebugModel(bool debug) { sDebug = debug; }

        public static void Initialize(string appId)
        {
            sInitialized = true;
            if (SDKInitFinishedCallback != null) SDKInitFinishedCallback(appId);
        }

        public static void TagPayingUser(TGPayingUser user, string currency, float currentAmount, float totalAmount) { sPayingUser = user; }
        public static string GetUserGDPRConsentStatus() { return sGdpr; }
        public static void SetUserGDPRConsentStatus(string status) { sGdpr = status; }
        public static string GetIsAgeRestrictedUser() { return sAgeRestricted; }
        public static void SetIsAgeRestrictedUser(string status) { sAgeRestricted = status; }

        public static void SetBannerConfig(string scene, string type, float x, float y, float width, float height, int interval)
        {
            sBanners[scene] = type;
        }

        public static void CloseBanner(string scene) { }
        public static void ShowTestView(string scene) { }

        /// <summary>Loads every scene's ad and reports the ids, comma-separated.</summary>
        public static void PreloadAd()
        {
            if (!sInitialized || Scenes.Count == 0)
            {
                if (PreloadAdFailedCallback != null) PreloadAdFailedCallback(sInitialized ? "no ad scenes" : "not initialized");
                return;
            }
            foreach (string id in Scenes.Keys) sLoaded.Add(id);
            if (AwardVideoLoadedCallback != null) AwardVideoLoadedCallback(string.Join(",", Scenes.Keys));
            if (PreloadAdSuccessCallback != null) PreloadAdSuccessCallback(string.Join(",", Scenes.Keys));
        }

        public static string GetSceneNameById(string scene)
        {
            string name;
            return Scenes.TryGetValue(scene, out name) ? name : "";
        }

        /// <summary>Seconds left of the ad that is playing (a rewarded ad covers the screen), 0 when none plays.</summary>
        public static float AdTimeLeft { get { return sPlayer != null && sPlayer.Playing ? Math.Max(0f, sPlayer.End - Time.realtimeSinceStartup) : 0f; } }

        public static bool CouldShowAd(string scene)
        {
            return sLoaded.Contains(scene) && (sPlayer == null || !sPlayer.Playing);
        }

        /// <summary>Shows the scene's ad: show callback now, close callback with the reward when it has played.</summary>
        public static void ShowAd(string scene)
        {
            if (!CouldShowAd(scene))
            {
                if (AdShowFailedCallback != null) AdShowFailedCallback(scene, "", "ad not loaded");
                return;
            }
            if (sPlayer == null)
            {
                GameObject go = new GameObject("TGSDK");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sPlayer = go.AddComponent<TGSDKAdPlayer>();
            }
            sPlayer.Play(scene);
            if (AdShowSuccessCallback != null) AdShowSuccessCallback(scene, "");
        }
    }

    /// <summary>The hidden component that times a playing ad.</summary>
    internal class TGSDKAdPlayer : MonoBehaviour
    {
        public bool Playing;
        public float End;

        public void Play(string scene)
        {
            Playing = true;
            StartCoroutine(PlayAd(scene));
        }

        private IEnumerator PlayAd(string scene)
        {
            End = Time.realtimeSinceStartup + TGSDK.AdLength;
            while (Time.realtimeSinceStartup < End) yield return null;
            Playing = false;
            if (TGSDK.AdCloseCallback != null) TGSDK.AdCloseCallback(scene, "", true);
        }
    }
}
