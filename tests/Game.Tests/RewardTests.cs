using Together;
using UnityEngine;
using Xunit;

namespace Game.Tests;

// R1 LoveView (ads, QQ groups, redeem codes), R2 TaskView (claim, double by an ad, Go) and R3 the
// diamond ledger that GameManager.ISPJ checks.
public class RewardTests
{
    static string Today => Session.Today;

    // R1: an ad watched to its end (the ad service plays it 30 s) gives 10 diamonds once it closes.
    [Fact]
    public void AnAdWatchedToItsEndGivesTenDiamonds()
    {
        var p = Session.Home();
        p.Run("click LoveBtn");
        p.Run("wait 1");
        Assert.Contains("AdFinishLabel label \"观影发电 0/3\"", p.Run("screen"));
        p.Run("click AdBtn");
        p.Run("wait 28");
        string playing = p.Run("screen");
        Assert.Contains("ad: playing", playing);
        Assert.Contains("DiamondLabel label \"0\"", playing);
        p.Run("wait 3");
        string s = p.Run("screen");
        Assert.Contains("toast: 发电成功，获得10钻石", s);
        Assert.Contains("AdFinishLabel label \"观影发电 1/3\"", s);
        Assert.Contains("LoveView/DiamondLabel label \"10\"", s);
        Assert.Equal(1, PlayerPrefs.GetInt("WatchAdNumber" + Today));
        Assert.Equal(Today, PlayerPrefs.GetString("FirstDay")); // ISPJ let the reward through
        p.Run("click ReturnBtn");
        s = p.Run("screen");
        Assert.Contains("view: MainView", s);
        Assert.Contains("MainView/DiamondLabel label \"10\"", s);
    }

    // R1: a QQ group number and the device id go to the clipboard; unknown code; "solsalia" once.
    [Fact]
    public void RedeemCodesAndGroupNumbers()
    {
        var p = Session.Home();
        p.Run("click LoveBtn");
        p.Run("click QQ2Btn");
        string s = p.Run("screen");
        Assert.Contains("toast: 群号复制成功", s);
        Assert.Contains("clipboard: 100000002", s);
        p.Run("click RewardBtn");
        s = p.Run("screen");
        Assert.Contains("toast: 请输入兑换码", s);
        Assert.Contains("clipboard: " + SystemInfo.deviceUniqueIdentifier, s);
        Assert.DoesNotContain("GetXXXBtn", s);
        p.Run("type RewardInput abc");
        Assert.Equal("", p.Run("click RewardBtn"));
        Assert.Contains("toast: 抱歉，兑换码不存在，请入群领取福利兑换码", p.Run("screen"));
        p.Run("type RewardInput solsalia");
        p.Run("click RewardBtn");
        s = p.Run("screen");
        Assert.Contains("TitleLabel label \"福利兑换成功\"", s);
        Assert.Contains("DiamondLabel label \"100\"", s);
        p.Run("click ConfirmBtn");
        p.Run("click RewardBtn");
        s = p.Run("screen");
        Assert.Contains("toast: 该兑换码已被使用过", s);
        Assert.Contains("DiamondLabel label \"100\"", s);
        Assert.Equal(100, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal(1, PlayerPrefs.GetInt("GotReward"));
        Assert.Equal(0, PlayerPrefs.GetInt("GotHighReward"));
    }

    // The ad button plays nothing after three ads today, nor before today's date has come.
    [Fact]
    public void AdButtonRefusesAFourthAdAndBeforeTheDate()
    {
        var p = Session.Home();
        PlayerPrefs.SetInt("WatchAdNumber" + Today, 3);
        p.Run("click LoveBtn");
        p.Run("wait 1");
        Assert.Contains("观影发电 3/3", p.Run("screen"));
        p.Run("click AdBtn");
        string s = p.Run("screen");
        Assert.Contains("toast: 今天发电已达到上线", s);
        Assert.DoesNotContain("ad: playing", s);

        p.Run("click ReturnBtn");
        // The time service stops answering.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Session.FreePort());
        p.Run("click LoveBtn");
        p.Run("click AdBtn");
        s = p.Run("screen");
        Assert.Contains("AdFinishLabel label \"观影发电 -/3\"", s);
        Assert.Contains("toast: 还没有获取到今天的日期", s);
        Assert.DoesNotContain("ad: playing", s);
    }

    // R2: the login task claimed, its reward doubled by an ad watched to its end; Go opens the course.
    [Fact]
    public void TaskClaimedAndDoubledByAnAd()
    {
        var p = Session.Home();
        p.Run("click TaskBtn");
        p.Run("wait 1");
        string s = p.Run("screen");
        Assert.Contains("TaskBar(Clone)#1/TaskNameLabel label \"每日登录\"", s);
        Assert.Contains("TaskBar(Clone)#1/GetBtn", s);
        Assert.Contains("TaskBar(Clone)#2/TaskTagetLabel label \"0分钟/1分钟\"", s);
        Assert.Contains("TaskBar(Clone)#3/TaskTagetLabel label \"0次/10次\"", s);
        p.Run("click TaskBar(Clone)#1/GetBtn");
        s = p.Run("screen");
        Assert.Contains("ContentLabel label \"每日登录 任务完成\\n已获得奖励 20钻石", s);
        Assert.Contains("TaskView/DiamondLabel label \"20\"", s);
        Assert.Contains("TaskBar(Clone)#4/TaskNameLabel label \"每日登录\"", s);
        Assert.Contains("TaskBar(Clone)#4/FinishLabel", s);
        p.Run("click ConfirmBtn");
        p.Run("wait 31");
        s = p.Run("screen");
        Assert.Contains("view: TaskView", s);
        Assert.Contains("toast: 观影成功，获得10钻石", s);
        Assert.Contains("TaskView/DiamondLabel label \"30\"", s);
        Assert.Equal(2, PlayerPrefs.GetInt("TaskState1_" + Today));
        Assert.Equal(1, PlayerPrefs.GetInt("WatchTaskAdNumber" + Today));
        p.Run("click TaskBar(Clone)#1/GoBtn");
        Assert.Contains("view: TrainReadyView", p.Run("screen"));
    }

    // With two claimable tasks the claimed one moves down and the next moves up: the dialog still
    // names the claimed task; refusing the ad keeps the reward and counts no ad.
    [Fact]
    public void ClaimDialogNamesTheClaimedTaskAndRefusingKeepsTheReward()
    {
        var p = Session.Home();
        PlayerPrefs.SetInt("TaskState2_" + Today, 1);   // as a minute of training leaves it
        PlayerPrefs.SetInt("TaskProgress2_" + Today, 1);
        p.Run("click TaskBtn");
        p.Run("wait 1");
        p.Run("click TaskBar(Clone)#1/GetBtn");
        string s = p.Run("screen");
        Assert.Contains("TaskBar(Clone)#1/TaskNameLabel label \"训练1分钟\"", s);
        Assert.Contains("ContentLabel label \"每日登录 任务完成\\n已获得奖励 20钻石", s);
        p.Run("click CancelBtn");
        s = p.Run("screen");
        Assert.Contains("view: TaskView", s);
        Assert.DoesNotContain("ad: playing", s);
        Assert.Equal(20, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal(0, PlayerPrefs.GetInt("WatchTaskAdNumber" + Today));
        Assert.Equal(1, PlayerPrefs.GetInt("TaskState2_" + Today));
    }

    // R3: a save within every ledger rule boots; one step over any rule wipes it at the next boot.
    [Fact]
    public void LedgerRulesWipeTheSave()
    {
        // The most a day can give (every task, an ad to double each, three ads) is within the cap.
        Assert.True(ConfigDataTask.id_Dic.Values.Sum(t => t.diamondReward + 10) + 3 * 10 <= 240);

        var p = Session.Home();
        string dir = Application.persistentDataPath;
        Player Boot(Action tamper)
        {
            tamper();
            p.Run("quit");
            p = Session.Start(dataDir: dir);
            p.Run("wait 3");
            return p;
        }
        void Balance(int diamonds)
        {
            PlayerPrefs.SetString("FirstDay", Today);
            PlayerPrefs.SetInt("GotReward", 1);
            PlayerPrefs.SetInt("Diamond", diamonds);
            PlayerPrefs.SetInt(GlobalDefine.kKeyAddDiamond, diamonds);
        }
        const string Wiped = "数据错误，请联系群主恢复数据。";

        string s = Boot(() =>
        {
            Balance(100 + 240);
            PlayerPrefs.SetInt("WatchAdNumber" + Today, 3);
            PlayerPrefs.SetInt("WatchTaskAdNumber" + Today, 11);
        }).Run("screen");
        Assert.DoesNotContain(Wiped, s);
        Assert.Contains("AnyKeyBtn", s);

        var overs = new (string rule, Action tamper)[]
        {
            ("balance above gains", () => { Balance(50); PlayerPrefs.SetInt("Diamond", 51); }),
            ("fourth ad", () => { Balance(50); PlayerPrefs.SetInt("WatchAdNumber" + Today, 4); }),
            ("twelfth task ad", () => { Balance(50); PlayerPrefs.SetInt("WatchTaskAdNumber" + Today, 12); }),
            ("daily cap", () => Balance(100 + 240 + 1)),
        };
        foreach (var (rule, tamper) in overs)
        {
            s = Boot(tamper).Run("screen");
            Assert.True(s.Contains(Wiped), rule);
            Assert.False(PlayerPrefs.HasKey("Agree"), rule);
            Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
        }
    }

    // R3: a reward that comes less than 10 s after its ad started wipes the save.
    [Fact]
    public void ARewardSoonerThanTenSecondsWipesTheSave()
    {
        float length = TGSDK.AdLength;
        try
        {
            TGSDK.AdLength = 5;
            var p = Session.Home();
            p.Run("click LoveBtn");
            p.Run("wait 1");
            p.Run("click AdBtn");
            p.Run("wait 6");
            Assert.Equal("", PlayerPrefs.GetString("FirstDay"));
            Assert.False(PlayerPrefs.HasKey("Agree"));
        }
        finally { TGSDK.AdLength = length; }
    }
}
