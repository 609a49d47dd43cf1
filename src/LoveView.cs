/*
 * Runs the page where the player earns diamonds by watching ads, copies group numbers to the
 * clipboard and redeems codes. Each time it opens, BeginShowView resets the labels and starts a
 * coroutine that fetches the current date. Once that date arrives, the ad count stored for it is
 * loaded and ad viewing is unlocked. OnAdBtn requests the ad, and WatchAdSuccess (public, and not
 * called within this class) raises and saves the day's count and grants the reward. Redemption
 * compares the input against a code derived from the device identifier and against one fixed
 * literal; each code has its own one-time PlayerPrefs flag.
 */
using UnityEngine;

/// <summary>
/// 爱心
/// </summary>
public class LoveView : ViewBase
{
    public override ViewType viewType
    {
        get
        {
            return ViewType.LoveView;
        }
    }

    private GameObject ReturnBtn;

    private GameObject QQVipBtn;
    private GameObject QQ1Btn;
    private GameObject QQ2Btn;
    private GameObject QQ3Btn;

    private GameObject RewardBtn;
    private GameObject AdBtn;
    private GameObject HelpBtn;

    private UILabel AdFinishLabel;
    private UIInput RewardInput;
    private UILabel AdRewardLabel;
    private GameObject GetXXXBtn;

    /// <summary>
    /// Holds the same value as the PlayerPrefs counter for the current date; it is only meaningful
    /// once gotTodayData is true.
    /// </summary>
    private int todayWatchAdNumber;
    private bool gotTodayData;
    /// <summary>
    /// Kept so that a new fetch can stop the previous one, which leaves at most one date fetch
    /// running for this view.
    /// </summary>
    private Coroutine getTimeCoroutine;

    protected override void Awake()
    {
        base.Awake();
        ReturnBtn = Utility.FindChild(gameObject, "ReturnBtn").gameObject;

        QQVipBtn = Utility.FindChild(gameObject, "QQVipBtn").gameObject;
        QQ1Btn = Utility.FindChild(gameObject, "QQ1Btn").gameObject;
        QQ2Btn = Utility.FindChild(gameObject, "QQ2Btn").gameObject;
        QQ3Btn = Utility.FindChild(gameObject, "QQ3Btn").gameObject;

        RewardBtn = Utility.FindChild(gameObject, "RewardBtn").gameObject;
        AdBtn = Utility.FindChild(gameObject, "AdBtn").gameObject;
        HelpBtn = Utility.FindChild(gameObject, "HelpBtn").gameObject;

        AdFinishLabel = Utility.FindChild(gameObject, "AdFinishLabel").GetComponent<UILabel>();
        RewardInput = Utility.FindChild(gameObject, "RewardInput").GetComponent<UIInput>();
        AdRewardLabel = Utility.FindChild(gameObject, "AdRewardLabel").GetComponent<UILabel>();
        GetXXXBtn = Utility.FindChild(gameObject, "GetXXXBtn").gameObject;
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);
        Notification.Push<string>(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");

        CameraLerpChange.instance.Change(0.25f, 1.75f, 0, 5f, 170, 0, -2.0f);
        CharacterManager.instance.PlayAnimator("Stand_17_00");

        // Shows "-" until the date is known, and clears gotTodayData so OnAdBtn refuses to run
        // until RefreshAdFinishLabel has loaded the count.
        AdFinishLabel.text = "观影发电 -/" + 3;
        gotTodayData = false;
        AdRewardLabel.text = "+" + 10;
        RewardInput.value = "";

        GetTime();
    }

    private void GetTime()
    {
        if (getTimeCoroutine != null)
        {
            StopCoroutine(getTimeCoroutine);
        }
        // Passes RefreshAdFinishLabel as the success callback and this method itself as the second
        // callback, so ViewCommonElement.GetTime can restart the fetch through here.
        getTimeCoroutine = StartCoroutine(ViewCommonElement.GetTime(RefreshAdFinishLabel, GetTime));
    }

    private void RefreshAdFinishLabel()
    {
        // The key is built from ViewCommonElement.currentData, so each date has its own counter
        // and a new day starts at 0.
        todayWatchAdNumber = PlayerPrefs.GetInt(GlobalDefine.kKeyWatchAdNumber(ViewCommonElement.currentData), 0);
        AdFinishLabel.text = "观影发电 " + todayWatchAdNumber + "/" + 3;
        gotTodayData = true;
    }

    public override void HideView(object[] args)
    {
        base.HideView(args);
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
        UIEventListener.Get(AdBtn).onClick = OnAdBtn;

        UIEventListener.Get(QQVipBtn).onClick = OnQQBtn;
        UIEventListener.Get(QQ1Btn).onClick = OnQQBtn;
        UIEventListener.Get(QQ2Btn).onClick = OnQQBtn;
        UIEventListener.Get(QQ3Btn).onClick = OnQQBtn;

        UIEventListener.Get(HelpBtn).onClick = OnHelpBtn;
        UIEventListener.Get(RewardBtn).onClick = OnRewardBtn;
        UIEventListener.Get(GetXXXBtn).onClick = OnGetXXXBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = null;
        UIEventListener.Get(AdBtn).onClick = null;

        UIEventListener.Get(QQVipBtn).onClick = null;
        UIEventListener.Get(QQ1Btn).onClick = null;
        UIEventListener.Get(QQ2Btn).onClick = null;
        UIEventListener.Get(QQ3Btn).onClick = null;

        UIEventListener.Get(HelpBtn).onClick = null;
        UIEventListener.Get(RewardBtn).onClick = null;
        UIEventListener.Get(GetXXXBtn).onClick = null;
    }

    private void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.MainView);
    }

    private void OnAdBtn(GameObject go)
    {
        PlayBtnClickSound();
        // The date check comes first because todayWatchAdNumber is stale or zero until
        // RefreshAdFinishLabel has run; the limit check then blocks a fourth ad.
        if (!gotTodayData)
        {
            print("还没有获取到今天的日期");
            WindLabelManager.instante.PlayText("还没有获取到今天的日期");
            return;
        }
        if (todayWatchAdNumber >= 3)
        {
            print("今天发电已达到上线");
            WindLabelManager.instante.PlayText("今天发电已达到上线");
            return;
        }
        print("执行广告方法");
        print(System.DateTime.Now);
        // Stores the start time in whole seconds since startup under a fixed key before the ad is
        // requested.
        PlayerPrefs.SetInt("ggkssj", Mathf.RoundToInt(Time.realtimeSinceStartup));
        Advert.advertInstance.ShowAd(0);
    }

    /// <summary>
    /// Increments the count and saves it under the current date's key, then updates the label and
    /// grants the reward. For example, a count of 2 becomes 3, the label reads "3/3", and OnAdBtn
    /// then rejects further ads that day.
    /// </summary>
    public void WatchAdSuccess()
    {
        PlayerPrefs.SetInt("ggjlffsj", Mathf.RoundToInt(Time.realtimeSinceStartup));
        GameManager.instance.ISPJ();
        todayWatchAdNumber++;
        PlayerPrefs.SetInt(GlobalDefine.kKeyWatchAdNumber(ViewCommonElement.currentData), todayWatchAdNumber);
        AdFinishLabel.text = "观影发电 " + todayWatchAdNumber + "/" + 3;
        // CastDiamond receives the negated amount, -10, while the toast reports 10 diamonds
        // gained; the redemption branches follow the same sign rule.
        ViewCommonElement.CastDiamond(-10);
        WindLabelManager.instante.PlayText("发电成功，获得" + 10 + "钻石");
    }

    private void OnQQBtn(GameObject go)
    {
        PlayBtnClickSound();
        CopyQQGroup(go);
    }

    /// <summary>
    /// Reads the text of the clicked button's "GroupIdLabel" child, which lets all four group
    /// buttons share one handler.
    /// </summary>
    private void CopyQQGroup(GameObject go)
    {
        //复制群号
        string content = Utility.FindChild(go, "GroupIdLabel").GetComponent<UILabel>().text;
        CopyToClipBoard(content);
        WindLabelManager.instante.PlayText("群号复制成功");
    }

    private void CopyToClipBoard(string text)
    {
        // Setting the text, selecting all of it and calling Copy is how Unity's TextEditor puts a
        // string on the system clipboard.
        TextEditor textEditor = new TextEditor();
        textEditor.text = text;
        textEditor.SelectAll();
        textEditor.Copy();
    }

    private void OnHelpBtn(GameObject go)
    {
        PlayBtnClickSound();
        // TipsView receives a title, the body text, two button captions and a final "ReturnParent"
        // string. Their meaning by position is decided by TipsView.
        object[] objs = new object[]
        {
            "观影发电说明",
            "1、观看完整广告后，可获得 " + 10 + "钻石\n2、每天最多发电" + 3 + "次\n3、无法观看可尝试切换4G或wifi",
            "挺好，待会观看",
            "好的，知道了",
            "ReturnParent"
        };
        ViewManager.instance.ShowChildView(ViewType.TipsView, objs);
    }

    private void OnRewardBtn(GameObject go)
    {
        PlayBtnClickSound();
        print(RewardInput.value);
        // Branches are tested in order: empty input copies the device identifier to the clipboard
        // and prompts, then the device-derived code is checked, then the fixed literal, and
        // anything else is rejected.
        if (RewardInput.value == "")
        {
            CopyToClipBoard(SystemInfo.deviceUniqueIdentifier);
            WindLabelManager.instante.PlayText("请输入兑换码");
        }
        else if (RewardInput.value == HighReward(SystemInfo.deviceUniqueIdentifier))
        {
            // The flag is set only after the grant, so a second entry of the same code reaches the
            // "already used" message instead.
            if (PlayerPrefs.GetInt("GotHighReward", 0) == 0)
            {
                ViewCommonElement.CastDiamond(-5000);
                object[] objs1 = new object[]
                {
                "福利兑换成功",
                "尊贵的训火会员\n已为您发放" + 5000 + "钻石会员福利\n尽情享受吧",
                "知道了",
                "好的",
                "ReturnParent"
                };
                ViewManager.instance.ShowChildView(ViewType.TipsView, objs1);
                PlayerPrefs.SetInt("GotHighReward", 1);
            }
            else
            {
                WindLabelManager.instante.PlayText("该兑换码已被使用过");
            }
        }
        else if (RewardInput.value == "solsalia")
        {
            // Uses its own flag, separate from the device code, so each code can be redeemed once
            // per device's PlayerPrefs.
            if (PlayerPrefs.GetInt("GotReward", 0) == 0)
            {
                ViewCommonElement.CastDiamond(-100);
                object[] objs1 = new object[]
                {
                "福利兑换成功",
                "亲爱的玩家\n已为您发放" + 100 + "钻石会员福利\n加入发电群可获得更多福利哦",
                "知道了",
                "好的",
                "ReturnParent"
                };
                ViewManager.instance.ShowChildView(ViewType.TipsView, objs1);
                PlayerPrefs.SetInt("GotReward", 1);
            }
            else
            {
                WindLabelManager.instante.PlayText("该兑换码已被使用过");
            }
        }
        else
        {
            WindLabelManager.instante.PlayText("抱歉，兑换码不存在，请入群领取福利兑换码");
        }
    }

    /// <summary>
    /// Parses the first ten characters as hexadecimal, multiplies by 1367, and returns the first
    /// ten lowercase hex digits of the product. Example: "1000000000" is 0x1000000000; times 1367
    /// (0x557) gives 0x557000000000, printed "557000000000", so the result is "5570000000". Str
    /// must start with ten hex digits, and the product must print to at least ten digits, or
    /// Convert or Substring throws.
    /// </summary>
    private string HighReward(string Str)
    {
        long solsaliaReward = System.Convert.ToInt64(Str.Substring(0, 10), 16);
        solsaliaReward *= 1367;
        return solsaliaReward.ToString("x8").Substring(0, 10);
    }

    private void OnGetXXXBtn(GameObject go)
    {
        PlayBtnClickSound();
        // Derives a code from whatever is typed in the input, not from the device identifier, so
        // the input must meet HighReward's ten-hex-digit precondition.
        CopyToClipBoard(HighReward(RewardInput.value));
    }
}
