/*
 * Connects the game to the TGSDK ad service and rewards the player after a watched ad. Awake
 * registers a callback and then starts the SDK; once the SDK reports it is ready, the callback
 * sets user consent flags, lays out three banner slots and calls PreloadAd. PreloadAd wires the
 * load, show and close handlers and asks for ads, and a successful load fills scenes and
 * sceneNames. ShowAd stores the requested type in the static AdType, and the close handler reads
 * it to pick which view's reward method runs. If no ad is ready, ShowAd starts another preload.
 */
using Together;
using System.Text.RegularExpressions;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Advert : MonoBehaviour
{
    //若有初始化成功全局回调需求请通过此回调来保证TGSDK初始化完成之后再进行特定操作

    public static Advert advertInstance;


    void Awake()
    {
        // The static instance is set in Awake, so the most recently awakened Advert is the one it
        // refers to.
        advertInstance = this;
        TGSDK.SetDebugModel(true);
        // The callback is assigned before Initialize is called below, so it is already in place
        // when the SDK finishes starting.
        TGSDK.SDKInitFinishedCallback = msg => 
        {
            TGSDK.TagPayingUser(TGPayingUser.TGMediumPaymentUser, "CNY", 0, 0);
            Debug.Log("TGSDK GetUserGDPRConsentStatus = " + TGSDK.GetUserGDPRConsentStatus());
            TGSDK.SetUserGDPRConsentStatus("yes");
            Debug.Log("TGSDK GetIsAgeRestrictedUser = " + TGSDK.GetIsAgeRestrictedUser());
            TGSDK.SetIsAgeRestrictedUser("no");

            // Each banner is 12.3% of the screen height, and the three slots stack upward from the
            // bottom edge. For example, with a screen and display height of 1920, bannerHeight is
            // 236.16, and the slots start at y 1683.84, 1447.68 and 1211.52.
            float bannerHeight = Screen.height * 0.123f;
            TGSDK.SetBannerConfig("banner0", "TGBannerNormal", 0, Display.main.systemHeight - bannerHeight, Display.main.systemWidth, bannerHeight, 30);
            TGSDK.SetBannerConfig("banner1", "TGBannerNormal", 0, Display.main.systemHeight - bannerHeight * 2, Display.main.systemWidth, bannerHeight, 30);
            TGSDK.SetBannerConfig("banner2", "TGBannerNormal", 0, Display.main.systemHeight - bannerHeight * 3, Display.main.systemWidth, bannerHeight, 30);

            PreloadAd();
        };
        TGSDK.Initialize("YOUR_TGSDK_APP_ID");

    }

    #region 预加载广告
    /// <summary>
    /// Holds the ad scene ids from the last successful preload. It stays null until then, which is
    /// what the early returns below check.
    /// </summary>
    string[] scenes;

    /// <summary>
    /// Picks which entry of scenes ShowTestView and CloseBanner use. It starts at 0, the first id.
    /// </summary>
    int sceneIndex;

    /// <summary>
    /// Each entry is the scene's name followed by the first four characters of its id. For example,
    /// id "abcd1234" named "Reward" gives "Reward(abcd)".
    /// </summary>
    string[] sceneNames;

    /// <summary>
    /// 预加载广告
    /// </summary>
    public void PreloadAd()
    {
        // The handlers are assigned with =, so each call to PreloadAd, including the retry from
        // ShowAd, replaces the earlier handlers instead of adding more.
        TGSDK.PreloadAdSuccessCallback = msg =>
        {
            // The success message is a comma-separated list of scene ids, and splitting on a plain
            // comma makes the IgnoreCase option have no effect.
            scenes = Regex.Split(msg, ",", RegexOptions.IgnoreCase);
            sceneNames = new string[scenes.Length];
            for (int i = 0; i < scenes.Length; i++)
            {
                var scene = scenes[i];
                var sceneName = TGSDK.GetSceneNameById(scene);
                sceneNames[i] = sceneName + "(" + scene.Substring(0, 4) + ")";
            }
        };
        TGSDK.PreloadAdFailedCallback = msg =>
        {
            WindLabelManager.instante.PlayText("加载广告失败");
        };
        TGSDK.InterstitialLoadedCallback = msg =>
        {
        };
        TGSDK.InterstitialVideoLoadedCallback = msg =>
        {
        };
        TGSDK.AwardVideoLoadedCallback = msg =>
        {
        };
        TGSDK.AdShowSuccessCallback = (scene, msg) =>
        {
        };
        TGSDK.AdShowFailedCallback = (scene, msg, err) =>
        {
            WindLabelManager.instante.PlayText("展示广告失败");
        };
        // The reward is given only when the SDK reports award as true. The current view is cast to
        // the class that matches the AdType stored by ShowAd.
        TGSDK.AdCloseCallback = (scene, msg, award) =>
        {
            if (award)
            {
                switch (AdType)
                {
                    case 0:
                        ((LoveView)ViewManager.instance.curView).WatchAdSuccess();
                        break;
                    case 1:
                        ((TipsView)ViewManager.instance.curView).WatchAdSuccess();
                        break;
                }

            }

        };
        TGSDK.AdClickCallback = (scene, msg) =>
        {
        };

        TGSDK.PreloadAd();
    }
    #endregion
    #region 展示广告
    /// <summary>
    /// 0 rewards a LoveView and 1 rewards a TipsView. Any other value shows the ad, but closing it
    /// gives no reward.
    /// </summary>
    public static int AdType;
    public void ShowAd(int type)
    {
        AdType = type;
        WindLabelManager.instante.PlayText("执行了SHOWAD");
        var scene = "YOUR_TGSDK_SCENE_ID";
        WindLabelManager.instante.PlayText("拿到了sceneid");
        // When no ad is ready, nothing is shown. A new preload starts, and the player must call
        // ShowAd again once it has loaded.
        if (TGSDK.CouldShowAd(scene))
        {
            WindLabelManager.instante.PlayText("执行了TGSDKSHOWAD");
            TGSDK.ShowAd(scene);
        }
        else
        {
            WindLabelManager.instante.PlayText("广告还没准备好");
            PreloadAd();
        }
    }



    public void ShowTestView()
    {
        // Both methods index scenes, so they do nothing until a preload has succeeded.
        if (scenes == null) return;
        TGSDK.ShowTestView(scenes[sceneIndex]);
    }


    public void CloseBanner()
    {
        if (scenes == null) return;
        TGSDK.CloseBanner(scenes[sceneIndex]);
    }
    #endregion
}
