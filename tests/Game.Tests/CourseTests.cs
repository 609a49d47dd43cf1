/*
 * Drives the game from the home screen with Player commands ("click", "wait", "screen") and checks
 * the screen dump and the PlayerPrefs the game writes. A dump starts with a "view: Name" line,
 * followed by one line per object path and kind, plus "toast:", "sound:" and "coach:" lines. Most
 * tests open TrainReadyView, start a course, and then rely on timed waits to reach a given
 * exercise, count or clock value. Daily keys such as "TrainTime" and "TaskState2_" take today's
 * date as a suffix, so they are read back with Date.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests;

// C1–C4: choose a course in TrainReadyView, learn an exercise in SportExpressView, run the course in
// StartTrainView, see it in ResultView; and the lock, buy, pause and minute-task rules under them.
public class CourseTests
{
    /// <summary>
    /// Opens TrainReadyView from home and waits 1 s, so the first screen read finds the view's
    /// lists built.
    /// </summary>
    static Player TrainReady()
    {
        var p = Session.Home();
        p.Run("click TrainReadyBtn");
        p.Run("wait 1");
        return p;
    }

    /// <summary>
    /// Returns the first dump line whose first space-separated token, the object path, ends with
    /// pathEnd, or "" if there is none. For example, "CourseNameLabel" matches
    /// "TrainReadyView/CourseNameLabel label ...".
    /// </summary>
    static string Line(string screen, string pathEnd)
    {
        return screen.Split('\n').FirstOrDefault(l => l.Split(' ')[0].EndsWith(pathEnd)) ?? "";
    }

    /// <summary>
    /// The first line of a dump is always the "view: Name" line.
    /// </summary>
    static string View(Player p) { return p.Run("screen").Split('\n')[0]; }

    /// <summary>
    /// The same date string the game appends to its daily keys.
    /// </summary>
    static string Date => ViewCommonElement.currentData;

    [Fact]
    public void TrainReadyListsTheCoachesOutfitsAndCourseAndOpensTheDemos()
    {
        var p = TrainReady();
        string s = p.Run("screen");
        // Coach 1 is selected by default. Coaches 2 and 3 show resume progress against their 3 and
        // 4 pieces.
        Assert.Contains("CoachToggle(Clone)#1 toggle on", s);
        Assert.Contains("CoachToggle(Clone)#1/CoachNameLabel label \"小樱\"", s);
        Assert.Contains("CoachToggle(Clone)#2/StateLabel label \"简历完成度 0/3\"", s);
        Assert.Contains("CoachToggle(Clone)#3/StateLabel label \"简历完成度 0/4\"", s);
        Assert.Contains("TrainReadyView/CourseNameLabel label \"晨间唤醒\"", s);
        Assert.Contains("SportTypeBg(Clone)#1/SportTypeLabel label \"热身 2个\"", s);
        Assert.Contains("SportTypeBg(Clone)#2/SportTypeLabel label \"训练 4个\"", s);
        Assert.Contains("SportBtn(Clone)#2/StateLabel label \"3次\"", s);
        Assert.Contains("ClothesToggle(Clone)#2/LockBar/PriceLabel label \"150\"", s);
        Assert.Contains("ClothesToggle(Clone)#3/StarTable/Star3", s);
        Assert.Contains("TrainReadyView/StartTrainBtn button", s);

        // Another coach: its course and outfits, and its voice.
        p.Run("click CoachToggle(Clone)#3");
        s = p.Run("screen");
        Assert.Contains("TrainReadyView/CourseNameLabel label \"核心强化\"", s);
        Assert.Contains("ClothesToggle(Clone)#1/ClothesNameLabel label \"制服四\"", s);
        Assert.Contains("sound: SwitchCoach", s);
        Assert.Contains("coach: Sport_TPose(Clone) state Stand3", s);

        // Coach 1 is selected again before the demos, because a locked coach blocks them. SportBtn
        // #2 opens SportExpressView, the InteractionBtn under SportBtn #3's photo opens
        // InteractionExpressView, and each ReturnBtn comes back here.
        p.Run("click CoachToggle(Clone)#1");
        p.Run("click SportBtn(Clone)#2");
        Assert.Equal("view: SportExpressView", View(p));
        p.Run("click ReturnBtn");
        p.Run("click SportBtn(Clone)#3/CoachPhoto/InteractionBtn");
        Assert.Equal("view: InteractionExpressView", View(p));
        p.Run("click ReturnBtn");
        // The path prefix picks TrainReadyView's own ReturnBtn.
        p.Run("click TrainReadyView/ReturnBtn");
        Assert.Equal("view: MainView", View(p));
    }

    [Fact]
    public void ALockedOutfitIsBoughtWithEnoughDiamondsElseTheGameGoesToLoveView()
    {
        // The player starts with no diamonds, so the 150-diamond outfit offers "get diamonds"
        // instead of a purchase.
        var p = TrainReady();
        p.Run("click ClothesToggle(Clone)#2");
        string s = p.Run("screen");
        Assert.Contains("TipsView/ContentLabel label \"消耗 150钻石 解锁服装 活力橙\"", s);
        Assert.Contains("ConfirmLabel label \"钻石不足，去获取\"", s);
        // Confirming without enough diamonds opens LoveView and leaves the outfit locked. The
        // default of 1 passed to GetInt counts a missing key as locked.
        p.Run("click ConfirmBtn");
        Assert.Equal("view: LoveView", View(p));
        Assert.Equal(1, PlayerPrefs.GetInt("Clothes2Locked", 1));

        // A negative cast adds diamonds: 0 + 200 = 200. After the 150 purchase the label reads 200
        // − 150 = 50.
        ViewCommonElement.CastDiamond(-200);
        p.Run("click LoveView/ReturnBtn");
        p.Run("click TrainReadyBtn");
        p.Run("click ClothesToggle(Clone)#2");
        Assert.Contains("ConfirmLabel label \"买买买！\"", p.Run("screen"));
        // The purchase unlocks outfit 2, puts it on coach 1 (Coach1UsingClothesId 2) and brings
        // StartTrainBtn back, since both the coach and the outfit are now unlocked.
        p.Run("click ConfirmBtn");
        s = p.Run("screen");
        Assert.Equal("view: TrainReadyView", s.Split('\n')[0]);
        Assert.Contains("TrainReadyView/DiamondLabel label \"50\"", s);
        Assert.Contains("ClothesToggle(Clone)#2 toggle on", s);
        Assert.DoesNotContain("ClothesToggle(Clone)#2/LockBar", s);
        Assert.Contains("TrainReadyView/StartTrainBtn button", s);
        Assert.Equal(0, PlayerPrefs.GetInt("Clothes2Locked", 1));
        Assert.Equal(2, PlayerPrefs.GetInt("Coach1UsingClothesId", 0));
    }

    [Fact]
    public void ALockedCoachOrOutfitHidesStartAndTheDemos()
    {
        // Coach 2 is locked, so StartTrainNoBtn replaces StartTrainBtn and the exercise demos
        // answer with a toast.
        var p = TrainReady();
        p.Run("click CoachToggle(Clone)#2");
        string s = p.Run("screen");
        Assert.DoesNotContain("StartTrainBtn", s);
        Assert.Contains("TrainReadyView/StartTrainNoBtn", s);
        p.Run("click SportBtn(Clone)#1");
        Assert.Contains("toast: 你还没有解锁该课程", p.Run("screen"));
        // A locked coach's locked outfit is not offered for sale.
        p.Run("click ClothesToggle(Clone)#2");
        // The dialog is never opened: the view stays TrainReadyView and only the toast appears.
        s = p.Run("screen");
        Assert.Equal("view: TrainReadyView", s.Split('\n')[0]);
        Assert.Contains("toast: 需要先解锁该教练，才能买买买哦", s);

        // An unlocked coach wearing a locked outfit (the sale refused) cannot start either.
        p.Run("click CoachToggle(Clone)#1");
        Assert.Contains("TrainReadyView/StartTrainBtn button", p.Run("screen"));
        // Outfit 3 is locked. Cancelling the sale leaves it selected but still locked, so start
        // stays hidden and SportBtn does not leave the view.
        p.Run("click ClothesToggle(Clone)#3");
        p.Run("click CancelBtn");
        Assert.DoesNotContain("StartTrainBtn", p.Run("screen"));
        p.Run("click SportBtn(Clone)#1");
        Assert.Equal("view: TrainReadyView", View(p));
        // Selecting the unlocked outfit 1 shows start again.
        p.Run("click ClothesToggle(Clone)#1");
        Assert.Contains("TrainReadyView/StartTrainBtn button", p.Run("screen"));
    }

    [Fact]
    public void SportExpressExplainsStepsThroughTheStagesAndReturnsToTheCourse()
    {
        // After 20 s the session clock reads only 00:03, so most of the opening span is not
        // counted as training time.
        var p = TrainReady();
        p.Run("click StartTrainBtn");
        p.Run("wait 20");
        Assert.Contains("thisTimeLabel label \"00:03\"", p.Run("screen"));

        // ExpressBtn opens the explanation of the current exercise, which is the first one, so
        // there is no LastBtn.
        p.Run("click ExpressBtn");
        string s = p.Run("screen");
        Assert.Equal("view: SportExpressView", s.Split('\n')[0]);
        Assert.Contains("SportExpressView/SportNameLabel label \"原地踏步\"", s);
        Assert.Contains("KeyLabel label \"原地踏步的动作要领\"", s);
        Assert.Contains("TipLabel label \"原地踏步的小贴士\"", s);
        Assert.Contains("BreathLabel label \"发力时呼气，还原时吸气\"", s);
        Assert.Contains("ErrorLabel label \"原地踏步的常见错误\"", s);
        Assert.DoesNotContain("LastBtn", s);
        Assert.Contains("coach: Sport_TPose(Clone) state MarchInPlaceIdle", s);
        // Two Next clicks from the first exercise reach the third. LastLabel names the exercise
        // before it, which gives the order 原地踏步, 开合跳, 深蹲.
        p.Run("click NextBtn");
        p.Run("click NextBtn");
        s = p.Run("screen");
        Assert.Contains("SportExpressView/SportNameLabel label \"深蹲\"", s);
        Assert.Contains("LastLabel label \"开合跳\"", s);
        p.Run("click LastBtn");
        Assert.Contains("SportExpressView/SportNameLabel label \"开合跳\"", p.Run("screen"));

        // Back in the course at the exercise last shown, the session time going on from 3 s.
        p.Run("click ReturnBtn");
        // The course resumes at the last exercise shown in SportExpressView (开合跳), not the one it
        // left from.
        Assert.Equal("view: StartTrainView", View(p));
        p.Run("wait 16");
        s = p.Run("screen");
        Assert.Contains("BottomLeftBg/SportNameLabel label \"开合跳\"", s);
        // ThisTrainTime must be above the 3 s seen before, so the clock kept going after the
        // return. The "00:0" prefix in the label check assumes fewer than 10 s, and the day's
        // TrainTime equals it because there was no earlier training today.
        int session = PlayerPrefs.GetInt("ThisTrainTime");
        Assert.True(session > 3, "session time " + session);
        Assert.Contains("thisTimeLabel label \"00:0" + session + "\"", s);
        Assert.Equal(session, PlayerPrefs.GetInt("TrainTime" + Date));

        // HomeBtn in a SportExpressView opened from a course leads straight to MainView.
        p.Run("click ExpressBtn");
        p.Run("click HomeBtn");
        Assert.Equal("view: MainView", View(p));
    }

    [Fact]
    public void ACourseRunsToTheResultAndCountsTheDay()
    {
        var p = TrainReady();
        p.Run("click StartTrainBtn");
        p.Run("wait 1.5");
        // At 1.5 s a centre countdown shows 3.
        Assert.Contains("CenterLabel label \"3\"", p.Run("screen"));
        // At 20 s in total, the first exercise shows 3 of its target 10.
        p.Run("wait 18.5");
        string s = p.Run("screen");
        Assert.Contains("BottomLeftBg/SportNameLabel label \"原地踏步\"", s);
        Assert.Contains("FinishNumLabel label \"3\"", s);
        Assert.Contains("TargetNumLabel label \"10\"", s);

        // At 180 s in total the course has ended in ResultView. It counts Course1FinishNumber as
        // 1, formats the session with Utility.IntToTimeStr, and, since the session is at least 60
        // s, sets TaskState2_ to 1 (finished).
        p.Run("wait 160");
        s = p.Run("screen");
        Assert.Equal("view: ResultView", s.Split('\n')[0]);
        Assert.Contains("ResultView/CourseNameLabel label \"晨间唤醒\"", s);
        Assert.Contains("ResultView/NumberLabel label \"1\"", s);
        int session = PlayerPrefs.GetInt("ThisTrainTime");
        Assert.True(session >= 60, "session time " + session);
        Assert.Contains("ResultView/TimeLabel label \"" + Utility.IntToTimeStr(session) + "\"", s);
        Assert.Contains("coach: Sport_TPose(Clone) state TrainFinish", s);
        Assert.Equal(1, PlayerPrefs.GetInt("Course1FinishNumber"));
        Assert.Equal(session, PlayerPrefs.GetInt("TrainTime" + Date));
        Assert.Equal(1, PlayerPrefs.GetInt("TaskState2_" + Date));

        p.Run("click HomeBtn");
        Assert.Equal("view: MainView", View(p));
    }

    [Fact]
    public void PauseStopsTheCountAndContinueResumesItAfterACountdown()
    {
        // AllBtn comes before PauseBtn in the click sequence. While paused, Time.timeScale is 0
        // and the count (3) and the clock (00:03) stay still through 5 s.
        var p = TrainReady();
        p.Run("click StartTrainBtn");
        p.Run("wait 20");
        p.Run("click AllBtn");
        p.Run("click PauseBtn");
        string paused = p.Run("screen");
        Assert.Contains("FinishNumLabel label \"3\"", paused);
        Assert.Contains("StartTrainView/ContinueBtn button", paused);
        p.Run("wait 5");
        string s = p.Run("screen");
        Assert.Contains("FinishNumLabel label \"3\"", s);
        Assert.Contains("thisTimeLabel label \"00:03\"", s);
        Assert.Equal(0f, Time.timeScale);

        // Continue first shows a 3 countdown, and 2 s later the count is still 3. After 5 s in
        // total, time scale is back to 1, the count has reached 5 and the countdown label is gone.
        p.Run("click ContinueBtn");
        Assert.Contains("CenterNumberLabel label \"3\"", p.Run("screen"));
        p.Run("wait 2");
        Assert.Contains("FinishNumLabel label \"3\"", p.Run("screen"));
        p.Run("wait 3");
        s = p.Run("screen");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("FinishNumLabel label \"5\"", s);
        Assert.DoesNotContain("CenterNumber", s);
    }

    [Fact]
    public void LastOrNextWhilePausedStartsTheExerciseAndTimeRunsAgain()
    {
        // At 41 s LastBtn leads back to 原地踏步, so the course had reached 开合跳 by then. Last or Next
        // while paused restarts the chosen exercise without a separate Continue.
        var p = TrainReady();
        p.Run("click StartTrainBtn");
        p.Run("wait 41");
        p.Run("click AllBtn");
        p.Run("click PauseBtn");
        p.Run("click LastBtn");
        p.Run("wait 20");
        string s = p.Run("screen");
        Assert.Contains("BottomLeftBg/SportNameLabel label \"原地踏步\"", s);
        Assert.Contains("FinishNumLabel label \"7\"", s);
        Assert.Contains("thisTimeLabel label \"00:19\"", s);

        p.Run("click AllBtn");
        p.Run("click PauseBtn");
        // As at the course start, most seconds after a switch are not counted: 16 s of waiting
        // moves the clock only from 00:19 to 00:23.
        p.Run("click NextBtn");
        p.Run("wait 16");
        s = p.Run("screen");
        Assert.Contains("BottomLeftBg/SportNameLabel label \"开合跳\"", s);
        Assert.Contains("FinishNumLabel label \"2\"", s);
        Assert.Contains("thisTimeLabel label \"00:23\"", s);
    }

    [Fact]
    public void AMinuteTaskIsFinishedOnceWhenTodaysTrainingTimeReachesItsTarget()
    {
        // 598 s of training today is 9 min 58 s. TaskState2_ = 2 marks the 1-minute task as
        // already claimed.
        var p = TrainReady();
        // Earlier today: 9 min 58 s of training, the 1-minute task already claimed.
        PlayerPrefs.SetInt("TrainTime" + Date, 598);
        PlayerPrefs.SetInt("TaskState2_" + Date, 2);
        p.Run("click StartTrainBtn");
        // One more counted second gives 599. TaskProgress4_ counts whole minutes, so 599 / 60 = 9,
        // still under the target of 10, with no state change and no toast.
        p.Run("wait 18");
        Assert.Equal(599, PlayerPrefs.GetInt("TrainTime" + Date));
        Assert.Equal(9, PlayerPrefs.GetInt("TaskProgress4_" + Date));
        Assert.Equal(0, PlayerPrefs.GetInt("TaskState4_" + Date));
        Assert.DoesNotContain("toast:", p.Run("screen"));

        // The next second reaches 600 / 60 = 10, so task 4 turns to finished (1) with a toast and
        // the Encourage sound. Task 2 keeps its claimed state 2 rather than being set to finished
        // again.
        p.Run("wait 1");
        Assert.Equal(10, PlayerPrefs.GetInt("TaskProgress4_" + Date));
        Assert.Equal(1, PlayerPrefs.GetInt("TaskState4_" + Date));
        Assert.Equal(2, PlayerPrefs.GetInt("TaskState2_" + Date));
        string s = p.Run("screen");
        Assert.Contains("toast: 完成训练10分钟", s);
        Assert.Contains("sound: Encourage", s);
    }
}
