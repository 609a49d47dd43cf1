/*
 * Drives FrontCoachView (reached through ReplaceFrontCoachBtn) and LotteryView (reached through
 * CoachBtn) from the home screen with a chosen diamond balance. It checks label text through
 * Session.Label, then checks the PlayerPrefs that purchases, draws and coach choices write:
 * Diamond, ClothesNLocked, CoachNUsingClothesId, CoachNResumeNumber, CoachNLocked and
 * FrontModeUsingCoachId. Each test starts from a fresh home, so only coach 1 and its outfit 1 are
 * unlocked and both front-screen lists start on coach 1.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests;

// F1 FrontCoachView and F2 LotteryView, from MainView's ReplaceFrontCoachBtn and CoachBtn.
public class FrontCoachLotteryTests
{
    /// <summary>
    /// Path prefixes of the coach grid and the outfit table, so a label lookup names a toggle
    /// inside those lists and not one of the same name elsewhere.
    /// </summary>
    const string Coaches = "CoachUIScrollView/CoachGrid/";
    const string Outfits = "ClothesUIScrollView/ClothesUITable/";

    // Home with n diamonds, given as the game gives them (a negative cast adds).
    static Player HomeWith(int diamonds)
    {
        // Home starts with no diamonds, so casting −n leaves exactly n. For example, HomeWith(150)
        // followed by the 150 purchase leaves "0".
        var p = Session.Home();
        ViewCommonElement.CastDiamond(-diamonds);
        return p;
    }


    [Fact]
    public void F1_PreviewACoachBuyAnOutfitWearOneAndGoHome()
    {
        // 150 is exactly outfit 2's price.
        var p = HomeWith(150);
        p.Run("click ReplaceFrontCoachBtn");
        string s = p.Run("screen");
        Assert.StartsWith("view: FrontCoachView", s);
        Assert.Contains(Coaches + "CoachToggle(Clone)#1 toggle on", s);
        Assert.Equal("小樱", Session.Label(s, Coaches + "CoachToggle(Clone)#1/CoachNameLabel"));
        Assert.Equal("简历完成度 0/3", Session.Label(s, Coaches + "CoachToggle(Clone)#2/StateLabel"));
        // Locked items are marked: coach 2 carries a LockIcon, and locked outfits carry a LockBar
        // with their price. Outfit 1, which is unlocked, has none.
        Assert.Contains(Coaches + "CoachToggle(Clone)#2/LockIcon", s);
        Assert.Contains(Outfits + "ClothesToggle(Clone)#1/ClothesPhoto texture \"ClothesPhoto_green\"", s);
        Assert.Contains(Outfits + "ClothesToggle(Clone)#3/StarTable/Star3", s);
        Assert.DoesNotContain(Outfits + "ClothesToggle(Clone)#1/StarTable/Star2", s);
        Assert.Equal("150", Session.Label(s, Outfits + "ClothesToggle(Clone)#2/LockBar/PriceLabel"));
        Assert.DoesNotContain(Outfits + "ClothesToggle(Clone)#1/LockBar", s);

        // The preview follows the clicked coach (its stand clip); its outfits fill the list.
        p.Run("click CoachToggle(Clone)#2");
        // Clicking a locked coach still previews it, with its stand clip and its own outfit list.
        s = p.Run("screen");
        Assert.Contains("state Stand2", s);
        Assert.Equal("赛车服", Session.Label(s, Outfits + "ClothesToggle(Clone)#1/ClothesNameLabel"));
        // Coach 1 is reselected so that ClothesToggle #2 below is coach 1's outfit 2.
        p.Run("click CoachToggle(Clone)#1");

        // A locked outfit opens the buy dialog on the first click; bought, it is worn and kept.
        p.Run("click ClothesToggle(Clone)#2");
        s = p.Run("screen");
        Assert.StartsWith("view: TipsView", s);
        Assert.Equal("消耗 150钻石 解锁服装 活力橙", Session.Label(s, "TipsView/ContentLabel"));
        Assert.Equal("买买买！", Session.Label(s, "TipsView/ConfirmBtn/ConfirmLabel"));
        // Confirming spends 150 − 150 = 0, clears Clothes2Locked and makes outfit 2 coach 1's worn
        // outfit.
        p.Run("click ConfirmBtn");
        s = p.Run("screen");
        Assert.StartsWith("view: FrontCoachView", s);
        Assert.Equal("0", Session.Label(s, "FrontCoachView/DiamondLabel"));
        Assert.DoesNotContain(Outfits + "ClothesToggle(Clone)#2/LockBar", s);
        Assert.Equal(0, PlayerPrefs.GetInt("Clothes2Locked"));
        Assert.Equal(2, PlayerPrefs.GetInt("Coach1UsingClothesId"));

        // An unlocked outfit is kept at once.
        p.Run("click ClothesToggle(Clone)#1");
        // An unlocked outfit is written as worn straight away, with no dialog.
        Assert.Equal(1, PlayerPrefs.GetInt("Coach1UsingClothesId"));
        p.Run("click ReturnBtn");
        s = p.Run("screen");
        Assert.StartsWith("view: MainView", s);
        Assert.Contains("state Stand1", s);
    }

    [Fact]
    public void F2_TheFirstDrawRevealsAPieceOfCoach2()
    {
        // 100 diamonds is exactly one draw. Before any draw the big card hides the name as "？？？".
        var p = HomeWith(100);
        p.Run("click CoachBtn");
        string s = p.Run("screen");
        Assert.StartsWith("view: LotteryView", s);
        Assert.Equal("？？？", Session.Label(s, "BigCardCoachNameLabel"));
        Assert.Equal("100", Session.Label(s, "LotteryPriceLabel"));

        // HelpBtn opens the rules in TipsView, and CancelBtn closes them back to LotteryView.
        p.Run("click HelpBtn");
        s = p.Run("screen");
        Assert.Equal("查阅教练简历规则说明", Session.Label(s, "TipsView/TitleLabel"));
        p.Run("click CancelBtn");

        p.Run("click LotteryBtn");
        s = p.Run("screen");
        Assert.Equal("消耗 100钻石 查阅教练简历 ", Session.Label(s, "TipsView/ContentLabel"));
        Assert.Equal("来，翻牌子！", Session.Label(s, "TipsView/ConfirmBtn/ConfirmLabel"));
        // The draw spends 100 − 100 = 0 and adds one resume piece to coach 2. At 1 of 3 pieces,
        // coach 2 stays locked, and its grid label updates on the same screen.
        p.Run("click ConfirmBtn");
        s = p.Run("screen");
        Assert.StartsWith("view: LotteryView", s);
        Assert.Equal("艾琳", Session.Label(s, "BigCardCoachNameLabel"));
        Assert.Equal("生日：6月6日", Session.Label(s, "BigCardResumeLabel"));
        Assert.Equal("简历完成度 1/3", Session.Label(s, "BigCardResumeCompletionLabel"));
        Assert.Contains("BigCardCoachTextrue texture \"CoachPhoto_carmodel\"", s);
        Assert.Equal("简历完成度 1/3", Session.Label(s, Coaches + "CoachToggle(Clone)#2/StateLabel"));
        Assert.Equal("0", Session.Label(s, "LotteryView/DiamondLabel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Coach2ResumeNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("Coach2Locked", 1));

        p.Run("click ReturnBtn");
        Assert.StartsWith("view: MainView", p.Run("screen"));
    }

    [Fact]
    public void TooFewDiamondsSpendNoneAndOpenLoveView()
    {
        // 99 is one short of the draw price.
        var p = HomeWith(99);
        p.Run("click CoachBtn");
        p.Run("click LotteryBtn");
        Assert.Equal("钻石不足，去获取", Session.Label(p.Run("screen"), "TipsView/ConfirmBtn/ConfirmLabel"));
        // Too few diamonds opens LoveView without spending, without adding a resume piece, and
        // without counting a draw in LotteyNumber.
        p.Run("click ConfirmBtn");
        Assert.StartsWith("view: LoveView", p.Run("screen"));
        Assert.Equal(99, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coach2ResumeNumber"));
        Assert.Equal(0, PlayerPrefs.GetInt("LotteyNumber"));

        // A failed outfit purchase likewise spends nothing and keeps the outfit locked.
        // Coach1UsingClothesId is never written.
        p.Run("click ReturnBtn");
        p.Run("click ReplaceFrontCoachBtn");
        p.Run("click ClothesToggle(Clone)#2");
        p.Run("click ConfirmBtn");
        string s = p.Run("screen");
        Assert.StartsWith("view: LoveView", s);
        Assert.Contains("state Stand_17_00", s);
        Assert.Equal(99, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal(1, PlayerPrefs.GetInt("Clothes2Locked", 1));
        Assert.False(PlayerPrefs.HasKey("Coach1UsingClothesId"));
    }

    [Fact]
    public void ALockedCoachIsNotKeptNorItsOutfitsSold()
    {
        // 300 diamonds is enough to buy, so the refusals below come from the coach's lock and not
        // from the price.
        var p = HomeWith(300);
        p.Run("click ReplaceFrontCoachBtn");
        Assert.Contains("FrontCoachView/ReplaceBtn button", p.Run("screen"));
        p.Run("click CoachToggle(Clone)#2");
        string s = p.Run("screen");
        Assert.DoesNotContain("FrontCoachView/ReplaceBtn", s);
        Assert.Contains("FrontCoachView/ReplaceNoBtn button", s);
        // ReplaceNoBtn changes nothing: FrontModeUsingCoachId is still unset when the test returns
        // home.
        p.Run("click ReplaceNoBtn");

        // A locked coach's locked outfit: a toast, no dialog, nothing spent.
        p.Run("click ClothesToggle(Clone)#2");
        // For a locked coach's outfit, the lock check comes before the sale, so only a toast
        // appears and the diamonds stay at 300.
        s = p.Run("screen");
        Assert.StartsWith("view: FrontCoachView", s);
        Assert.Contains("toast: 需要先解锁该教练，才能买买买哦", s);
        Assert.Equal(300, PlayerPrefs.GetInt("Diamond"));

        p.Run("click ReturnBtn");
        s = p.Run("screen");
        Assert.StartsWith("view: MainView", s);
        Assert.Contains("state Stand1", s);
        Assert.False(PlayerPrefs.HasKey("FrontModeUsingCoachId"));
    }

    [Fact]
    public void TheDrawThatCompletesAResumeUnlocksTheCoach()
    {
        // Coaches 2 and 3 hold 3 + 4 pieces: seven draws complete both, in whatever order.
        var p = HomeWith(700);
        // 700 = 7 draws × 100, enough for the 3 + 4 pieces of coaches 2 and 3.
        p.Run("click CoachBtn");
        // Maps the revealed name back to a coach id to build the "Coach" + id keys.
        var ids = new Dictionary<string, int> { ["艾琳"] = 2, ["莉娜"] = 3 };
        for (int draw = 0; draw < 7; draw++)
        {
            p.Run("click LotteryBtn");
            p.Run("click ConfirmBtn");
            string s = p.Run("screen");
            int id = ids[Session.Label(s, "BigCardCoachNameLabel")];
            // Reads the digits of "got/total" from the completion label, such as 2/3 giving got 2
            // and total 3. The saved count must match got, and the coach unlocks exactly on the
            // draw where got reaches total.
            var m = Regex.Match(Session.Label(s, "BigCardResumeCompletionLabel"), @"(\d)/(\d)");
            int got = int.Parse(m.Groups[1].Value), total = int.Parse(m.Groups[2].Value);
            Assert.Equal(got, PlayerPrefs.GetInt("Coach" + id + "ResumeNumber"));
            Assert.Equal(got == total ? 0 : 1, PlayerPrefs.GetInt("Coach" + id + "Locked", 1));
        }
        // All 700 diamonds are spent: 7 × 100.
        Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));

        // None locked: a toast and no dialog.
        p.Run("click LotteryBtn");
        // With no locked coach left, the toast comes before any price check: the balance is 0, yet
        // no dialog or LoveView opens.
        string last = p.Run("screen");
        Assert.StartsWith("view: LotteryView", last);
        Assert.Contains("toast: 教练已全部获取，快去催群主更新吧", last);

        // The unlocked coaches are offered on the front screen, and Replace keeps one.
        p.Run("click ReturnBtn");
        p.Run("click ReplaceFrontCoachBtn");
        last = p.Run("screen");
        // An unlocked coach's StateLabel shows its course summary instead of resume progress, and
        // no LockIcon remains.
        Assert.Equal("20分钟 •180千卡 •中级", Session.Label(last, Coaches + "CoachToggle(Clone)#2/StateLabel"));
        Assert.DoesNotContain("LockIcon", last);
        p.Run("click CoachToggle(Clone)#2");
        // ReplaceBtn saves coach 2 as the front coach and returns home with its Stand2 clip.
        p.Run("click ReplaceBtn");
        last = p.Run("screen");
        Assert.StartsWith("view: MainView", last);
        Assert.Contains("state Stand2", last);
        Assert.Equal(2, PlayerPrefs.GetInt("FrontModeUsingCoachId"));
    }
}
