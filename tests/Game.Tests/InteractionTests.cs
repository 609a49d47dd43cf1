/*
 * Exercises coach 1's interactive sports from TrainReadyView: the squat counted by tilt, the
 * crunch counted by gyro and the clap counted by taps, each with a target of 3 reps. Open goes
 * home, opens TrainReadyView, waits for the sport buttons and presses one exercise's interaction
 * button to reach its express view; StartTrainBtn then begins counting. Motion is fed as tilt,
 * gyro and click commands separated by waits. Results are read from labels with Session.Label and
 * from PlayerPrefs keys dated Session.Today.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests;

// I1–I3: the interactive exercises of coach 1's course (sport 3 tilt, 4 gyro, 5 tap; target 3 reps).
public class InteractionTests
{
    /// <summary>
    /// #3, #4 and #5 pick the cloned sport buttons of sports 3, 4 and 5.
    /// </summary>
    const string Squat = "SportBtn(Clone)#3/CoachPhoto/InteractionBtn";
    const string Crunch = "SportBtn(Clone)#4/CoachPhoto/InteractionBtn";
    const string Clap = "SportBtn(Clone)#5/CoachPhoto/InteractionBtn";

    static Player Open(string interactionBtn)
    {
        var p = Session.Home();
        p.Run("click TrainReadyBtn");
        // The wait lets the sport buttons be created before one is clicked.
        p.Run("wait 0.5");
        Assert.Equal("", p.Run("click " + interactionBtn));
        return p;
    }

    // From the start of a session: down (value 0.25) once the first target shows, then up (0.75): one squat.
    static void Squat1(Player p)
    {
        // The value is -z/2: a tilt of -0.5 gives 0.25 (down), and -1.5 gives 0.75 (up, past the
        // 0.6 target); the 1.2 s wait lets the first target show.
        p.Run("tilt 0 0 -0.5");
        p.Run("wait 1.2");
        p.Run("tilt 0 0 -1.5");
        p.Run("wait 0.2");
    }


    [Fact]
    public void ExpressViewShowsTheExerciseWithThePhoneAndLeadsOn()
    {
        var p = Open(Squat);
        p.Run("wait 0.3");
        string s = p.Run("screen");
        Assert.Contains("view: InteractionExpressView", s);
        Assert.Equal("深蹲", Session.Label(s, "/SportNameLabel"));
        Assert.Equal("深蹲的动作要领", Session.Label(s, "/KeyLabel"));
        Assert.Contains("state Interaction_SquatIdle", s);
        // The phone is shown attached to the right-hand bone at this offset and rotation.
        Assert.Contains("phone: on cf_j_hand_R (0.05, 0.00, 0.02) euler (-0.00, 90.00, 0.00)", s);
        Assert.Contains("sound: InteractionExpress ", s);
        p.Run("click ReturnBtn");
        Assert.Contains("view: TrainReadyView", p.Run("screen"));

        // Clicking the interaction button again reopens the express view, whose StartTrainBtn
        // leads to InteractionTrainView.
        p.Run("click " + Squat);
        p.Run("click StartTrainBtn");
        s = p.Run("screen");
        Assert.Contains("view: InteractionTrainView", s);
        Assert.Equal("0", Session.Label(s, "/FinishNumLabel"));
        Assert.Equal("3", Session.Label(s, "/TargetNumLabel"));
        p.Run("click ExpressBtn");
        s = p.Run("screen");
        Assert.Contains("view: InteractionExpressView", s);
        // Opened from the train view by ExpressBtn, the express view has no start button, and
        // HomeBtn leaves the session.
        Assert.DoesNotContain("StartTrainBtn", s);
        p.Run("click HomeBtn");
        Assert.Contains("view: MainView", p.Run("screen"));
    }

    [Fact]
    public void TiltSportCountsSquatsUpToTheResultScreen()
    {
        var p = Open(Squat);
        p.Run("click StartTrainBtn");
        Squat1(p);
        string s = p.Run("screen");
        Assert.Equal("1", Session.Label(s, "/FinishNumLabel"));
        Assert.Contains("ValueBar slider 0.75", s);
        Assert.Contains("sound: SquatTip ", s);
        Squat1(p);
        Squat1(p);
        // The wait lets the third rep's result view open.
        p.Run("wait 1");
        s = p.Run("screen");
        Assert.Contains("view: InteractionResultView", s);
        Assert.Equal("深蹲 本次互动数据", Session.Label(s, "/SportNameLabel"));
        Assert.Equal("3", Session.Label(s, "/NumberLabel"));
        int time = PlayerPrefs.GetInt("ThisTrainTime");
        // ThisTrainTime is in seconds; three squats at about 1.4 s each plus the waits land
        // between 4 and 8.
        Assert.InRange(time, 4, 8);
        Assert.Equal(Utility.IntToTimeStr(time), Session.Label(s, "/TimeLabel"));
        Assert.Equal(3, PlayerPrefs.GetInt("TrainNumber" + Session.Today));
        // The three reps go both to today's training count and to task 3's progress.
        Assert.Equal(3, PlayerPrefs.GetInt("TaskProgress3_" + Session.Today));
        p.Run("click HomeBtn");
        Assert.Contains("view: MainView", p.Run("screen"));
    }

    [Fact]
    public void SensorRepsNeedTheThresholdCrossed()
    {
        var p = Open(Squat);
        p.Run("click StartTrainBtn");
        p.Run("tilt 0 0 -0.5");
        p.Run("wait 1.2");
        // -1.1 gives 0.55, short of the 0.6 target, so no rep counts however long it is held.
        p.Run("tilt 0 0 -1.1");   // 0.55: short of the 0.6 target
        p.Run("wait 1");
        string s = p.Run("screen");
        Assert.Contains("ValueBar slider 0.55", s);
        Assert.Equal("0", Session.Label(s, "/FinishNumLabel"));

        p.Run("click ReturnBtn");
        p.Run("click " + Crunch);
        p.Run("click StartTrainBtn");
        p.Run("gyro -70 0 0");    // screen tilted down: 0.11
        p.Run("wait 1.2");
        Assert.Contains("ValueBar slider 0.11", p.Run("screen"));
        // A gyro pitch of -70 gives 0.11 and 20 gives 0.61, which passes the crunch's 0.4 target.
        p.Run("gyro 20 0 0");     // screen up: 0.61, past the 0.4 target
        p.Run("wait 0.2");
        s = p.Run("screen");
        Assert.Equal("1", Session.Label(s, "/FinishNumLabel"));
        Assert.Equal("屏幕朝上", Session.Label(s, "/MaxValueLabel"));
    }

    [Fact]
    public void TapSportCountsOneTapASecondAndIgnoresTheSensors()
    {
        var p = Open(Squat);
        p.Run("click StartTrainBtn");
        // The squat session is left before any rep, while it still waits for the phone to go down.
        p.Run("wait 1.2");        // the squat waits for the phone to go down
        p.Run("click ReturnBtn");
        p.Run("click " + Clap);
        p.Run("click StartTrainBtn");
        // The tap sport ignores the tilt that counted a squat before and shows no value bar.
        Squat1(p);
        string s = p.Run("screen");
        Assert.Equal("0", Session.Label(s, "/FinishNumLabel"));
        Assert.DoesNotContain("ValueBar", s);

        p.Run("click CenterButton");
        p.Run("wait 0.5");
        p.Run("click CenterButton");
        // Two taps 0.5 s apart count once, because only one tap a second counts.
        Assert.Equal("1", Session.Label(p.Run("screen"), "/FinishNumLabel"));
        p.Run("wait 0.6");
        p.Run("click CenterButton");
        p.Run("wait 1");
        // Each of these taps comes at least a second after the last counted one, so each counts: 2
        // and then 3.
        p.Run("click CenterButton");
        p.Run("wait 1.1");
        s = p.Run("screen");
        Assert.Contains("view: InteractionResultView", s);
        Assert.Equal("3", Session.Label(s, "/NumberLabel"));
    }

    [Fact]
    public void CountTaskFinishesWhenTodaysCountReachesItsTarget()
    {
        var p = Open(Clap);
        // Task 3's progress follows the day's training count, so seeding 8 puts it two reps from
        // 10.
        PlayerPrefs.SetInt("TrainNumber" + Session.Today, 8);
        p.Run("click StartTrainBtn");
        p.Run("click CenterButton");
        p.Run("wait 1.1");
        Assert.Equal(9, PlayerPrefs.GetInt("TaskProgress3_" + Session.Today));
        // At 9, below 10, the task stays in state 0 and no toast shows.
        Assert.Equal(0, PlayerPrefs.GetInt("TaskState3_" + Session.Today));
        Assert.DoesNotContain("toast:", p.Run("screen"));
        p.Run("click CenterButton");
        string s = p.Run("screen");
        Assert.Equal(10, PlayerPrefs.GetInt("TaskProgress3_" + Session.Today));
        Assert.Equal((int)TaskState.Finish, PlayerPrefs.GetInt("TaskState3_" + Session.Today));
        // The tenth rep finishes the task and shows its toast.
        Assert.Contains("toast: 完成互动10次", s);
    }
}
