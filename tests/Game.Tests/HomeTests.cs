/*
 * Drives a home session through the Player's text commands (screen, click, touch, wait, drag,
 * quit) and checks MainView, SetView, CameraView and the sound channels against the screen dump,
 * PlayerPrefs and live Unity objects. Most tests start from Session.Home(). Persistence tests save
 * Application.persistentDataPath, quit, and then Session.Start a new player on that directory;
 * after a 3 s wait and a click on AnyKeyBtn, the player is back home. The test code and the
 * running game share PlayerPrefs, so tests seed keys directly and then reopen a screen to make it
 * read them again.
 */
using SporeImageEffects;
using UnityEngine;
using Xunit;

namespace Game.Tests;

// H1 MainView, H2 SetView, H3 CameraView, H4 Sounds, and the rules under them.
public class HomeTests
{
    // The screen point of the front coach's body collider (tagged "body") from the home camera pose.
    const string TouchBody = "touch 820 362";
    /// <summary>
    /// A point away from the coach's body collider, used to check that a touch there plays no body
    /// sound.
    /// </summary>
    const string TouchBeside = "touch 200 900";

    // The step is the only one of its row shown yellow.
    static bool Marked(string screen, string row, int step) =>
        screen.Contains("SetView/" + row + "/Toggle" + step + "/Yellow sprite")
        && System.Text.RegularExpressions.Regex.Matches(screen, "SetView/" + row + "/Toggle\\d/Yellow sprite").Count == 1;

    /// <summary>
    /// Unity reports eulerAngles in 0..360, so a pose of -170 reads back as 190; the tests compare
    /// yaw against ranges of ±0.5 degrees.
    /// </summary>
    static float Yaw => Camera.main.transform.eulerAngles.y;

    [Fact]
    public void MainViewShowsTheHomeAndEachButtonOpensItsScreen()
    {
        var p = Session.Home();
        string screen = p.Run("screen");
        Assert.Contains("view: MainView", screen);
        Assert.Contains("sound: FrontBgm", screen);
        // The idle state name comes from coach entry 1's standClipName; the trailing space keeps a
        // longer state name with the same prefix from matching.
        Assert.Contains("state " + ConfigDataCoach.id_Dic[1].standClipName + " ", screen);
        Assert.InRange(Yaw, 189.5f, 190.5f); // the move ends within its tolerance of -170 (read back as 190)

        p.Run(TouchBody);
        // At the default voice step a body touch plays at 1.00, the voice channel's top volume.
        Assert.Contains("sound: BodyTouch volume 1.00", p.Run("screen"));
        // Waiting 1.1 s lets the earlier BodyTouch sound leave the dump, so the next check sees
        // only what the off-body touch plays.
        p.Run("wait 1.1");
        p.Run(TouchBeside);
        Assert.DoesNotContain("BodyTouch", p.Run("screen"));

        var buttons = new[] { ("CameraBtn", "CameraView"), ("TrainReadyBtn", "TrainReadyView"), ("ReplaceFrontCoachBtn", "FrontCoachView"),
            ("SetBtn", "SetView"), ("CoachBtn", "LotteryView"), ("LoveBtn", "LoveView"), ("TaskBtn", "TaskView"), ("RecordBtn", "RecordView") };
        foreach (var (button, view) in buttons)
        {
            // CameraBtn runs on the session already open; every later button gets a fresh home
            // session because the previous click left another view open.
            if (button != "CameraBtn") p = Session.Home();
            // An empty reply means the click found and pressed the button; any other reply is an
            // error text, such as "its collider is off" from a refused drag.
            Assert.Equal("", p.Run("click " + button));
            screen = p.Run("screen");
            Assert.Contains("view: " + view, screen);
            Assert.Contains("sound: ButtonClick", screen);
        }
    }

    // The mark shows while one of today's tasks is finished and not claimed (state 1).
    [Fact]
    public void TheTaskRedMarkShowsWhileATaskOfTodayWaitsToBeClaimed()
    {
        var p = Session.Home();
        string today = ViewCommonElement.currentData;
        // A new home session leaves today's login task in state 1, finished and not claimed; today
        // is a yyyyMMdd string.
        Assert.Equal(1, PlayerPrefs.GetInt("TaskState1_" + today));
        Assert.Contains("TaskRedMark", p.Run("screen"));

        // Going to SetView and back re-enters MainView, which checks the task states again.
        string Reopen() { p.Run("click SetBtn"); p.Run("click ReturnBtn"); return p.Run("screen"); }
        PlayerPrefs.SetInt("TaskState1_" + today, 2);
        // Task 3 is finished only under yesterday's key, so it must not bring the mark back: only
        // keys for today count.
        PlayerPrefs.SetInt("TaskState3_" + DateTime.ParseExact(today, "yyyyMMdd", null).AddDays(-1).ToString("yyyyMMdd"), 1);
        Assert.DoesNotContain("TaskRedMark", Reopen());
        PlayerPrefs.SetInt("TaskState4_" + today, 1);
        Assert.Contains("TaskRedMark", Reopen());
    }

    [Fact]
    public void SetViewSwitchesAndStepsAreAppliedKeptAndShownAgain()
    {
        var p = Session.Home();
        p.Run("click SetBtn");
        string screen = p.Run("screen");
        // The defaults are graphics step 0, music step 3, character step 1 and camera step 0.
        Assert.True(Marked(screen, "GraphicsRow", 0) && Marked(screen, "BgmRow", 3) && Marked(screen, "CharacterRow", 1) && Marked(screen, "CameraRow", 0));
        foreach (string t in new[] { "GraphicsRow/Toggle1", "BgmRow/Toggle1", "SoundRow/Toggle2", "CvRow/Toggle0", "CharacterRow/Toggle0", "CameraRow/Toggle1" })
            Assert.Equal("", p.Run("click " + t));
        // Graphics step 1 turns on the glare effect, camera step 1 turns on the gyro, and
        // character step 0 turns off head look.
        Assert.True(Camera.main.GetComponent<ImageEffectGlare>().enabled);
        Assert.True(Camera.main.GetComponent<GyroController>().enabled);
        Assert.False(CharacterManager.instance.character.GetComponent<HeadCortrol>().headLook);
        // Music step 1 is 1/3 × 0.2 = 0.0667, shown as 0.07.
        Assert.Contains("sound: FrontBgm volume 0.07", p.Run("screen"));
        // Each key holds the chosen toggle index of its row.
        Assert.Equal((1, 1, 2, 0, 0, 1), (PlayerPrefs.GetInt("Graphics"), PlayerPrefs.GetInt("MusicVolume"), PlayerPrefs.GetInt("SoundVolume"),
            PlayerPrefs.GetInt("CvVolume"), PlayerPrefs.GetInt("Character"), PlayerPrefs.GetInt("Camera")));

        void AssertShown()
        {
            string s = p.Run("screen");
            // The dump is passed as the message so a failure shows which steps were marked.
            Assert.True(Marked(s, "GraphicsRow", 1) && Marked(s, "BgmRow", 1) && Marked(s, "SoundRow", 2) && Marked(s, "CvRow", 0)
                && Marked(s, "CharacterRow", 0) && Marked(s, "CameraRow", 1), s);
        }
        p.Run("click ReturnBtn");
        Assert.Contains("view: MainView", p.Run("screen"));
        p.Run("click SetBtn");
        // The reopened SetView draws its toggles from the saved values, not from the clicks of the
        // earlier instance.
        AssertShown();

        // After a restart (a new scene with a new SetView) the saved settings are applied again and shown.
        string dir = Application.persistentDataPath;
        p.Run("quit");
        // A new player on the same data directory acts as a restart that keeps the saved
        // PlayerPrefs.
        p = Session.Start(dataDir: dir);
        p.Run("wait 3");
        p.Run("click AnyKeyBtn");
        p.Run("wait 1");
        Assert.True(Camera.main.GetComponent<ImageEffectGlare>().enabled);
        Assert.True(Camera.main.GetComponent<GyroController>().enabled);
        Assert.False(CharacterManager.instance.character.GetComponent<HeadCortrol>().headLook);
        Assert.Contains("sound: FrontBgm volume 0.07", p.Run("screen"));
        p.Run("click SetBtn");
        AssertShown();
        p.Run("click CameraRow/Toggle0");
        Assert.False(Camera.main.GetComponent<GyroController>().enabled);
        // Turning the camera step back to 0 disables the gyro and also resets the camera's local
        // rotation to zero.
        Assert.Equal(Vector3.zero, Camera.main.transform.localEulerAngles);
    }

    // Each step is index/3 of the channel's top volume (music 0.2, effects 0.4, voice 1.0); the saved
    // mutes silence the channels, the coach's own voice source included.
    [Fact]
    public void VolumeStepsScaleEachChannelAndSavedMutesSilenceThem()
    {
        var p = Session.Home();
        p.Run("click SetBtn");
        // Step i gives i/3 × 0.2: 0, 0.0667, 0.1333 and 0.2, formatted to two places.
        var music = new[] { "0.00", "0.07", "0.13", "0.20" };
        for (int i = 0; i < 4; i++)
        {
            p.Run("click BgmRow/Toggle" + i);
            Assert.Contains("sound: FrontBgm volume " + music[i], p.Run("screen"));
        }
        // The wait lets the row clicks' ButtonClick sounds end, so the next dump shows only the
        // click at the new effects step.
        p.Run("wait 1.1");
        p.Run("click SoundRow/Toggle1");
        // Effects step 1 is 0.4 / 3 = 0.133, shown as 0.13.
        Assert.Contains("sound: ButtonClick volume 0.13", p.Run("screen"));
        p.Run("click CvRow/Toggle1");
        p.Run("click ReturnBtn");
        p.Run("wait 1");
        p.Run(TouchBody);
        // Voice step 1 is 1.0 / 3, shown as 0.33.
        Assert.Contains("sound: BodyTouch volume 0.33", p.Run("screen"));

        PlayerPrefs.SetInt("MusicMute", 1);
        PlayerPrefs.SetInt("SoundMute", 1);
        // The mute flags are written straight into PlayerPrefs; after the restart each channel
        // keeps its step volume but is flagged muted.
        PlayerPrefs.SetInt("CvMute", 1);
        string dir = Application.persistentDataPath;
        p.Run("quit");
        p = Session.Start(dataDir: dir);
        p.Run("wait 3");
        p.Run("click AnyKeyBtn");
        p.Run("wait 2");
        p.Run(TouchBody);
        string screen = p.Run("screen");
        // Music is still at 0.20 because the loop left it on step 3.
        Assert.Contains("sound: FrontBgm volume 0.20 muted", screen);
        Assert.Contains("sound: BodyTouch volume 0.33 muted", screen);
        p.Run("click SetBtn");
        Assert.Contains("sound: ButtonClick volume 0.13 muted", p.Run("screen"));
    }

    [Fact]
    public void CameraViewOrbitsTheCameraByDragOnceItHasArrived()
    {
        var p = Session.Home();
        p.Run("click CameraBtn");
        p.Run("wait 2");
        // CameraView's pose has yaw 180; 2 s is enough for the move to arrive.
        Assert.InRange(Yaw, 179.5f, 180.5f);
        Assert.Equal("", p.Run("drag RotatColliderCamera 90 0"));
        // A 90-unit horizontal drag turns the camera 30 degrees, from 180 to 210.
        Assert.InRange(Yaw, 209.5f, 210.5f);
        p.Run("click RetrunBtn");
        Assert.Contains("view: MainView", p.Run("screen"));
        // Back on MainView, the drag collider is off again, so the drag is refused.
        Assert.Contains("its collider is off", p.Run("drag RotatColliderCamera 90 0"));
        p.Run("wait 2");
        // The camera then returns to the home yaw, read back as 190.
        Assert.InRange(Yaw, 189.5f, 190.5f);
    }

    // Until CameraLerpChange pushes ChangeFinish the drag collider stays off; a drag then turns nothing.
    [Fact]
    public void ADragBeforeTheCameraHasArrivedDoesNotTurnIt()
    {
        var p = Session.Home();
        p.Run("click CameraBtn");
        // The drag is refused right after the click because the camera is still moving.
        Assert.Contains("its collider is off", p.Run("drag RotatColliderCamera 90 0"));
        p.Run("wait 2");
        Assert.InRange(Yaw, 179.5f, 180.5f);
        Assert.Equal("", p.Run("drag RotatColliderCamera 90 0"));
    }

    // MainView's pose has a negative yaw (-170), which the rig reads back as 190: its move still ends.
    [Fact]
    public void TheHomeCameraMoveEndsWithChangeFinish()
    {
        var p = Session.Home();
        p.Run("click SetBtn");
        bool finished = false;
        Notification.Callback onFinish = () => finished = true;
        // The listener exists only around the return, so only the ChangeFinish of the move back to
        // MainView is caught.
        Notification.AddListener(NotificationType.Camera, (int)CameraEvent.ChangeFinish, onFinish);
        p.Run("click ReturnBtn");
        p.Run("wait 2");
        // Removing the listener keeps it from firing in later tests that push the same event.
        Notification.RemoveListener(NotificationType.Camera, (int)CameraEvent.ChangeFinish, onFinish);
        Assert.True(finished);
    }

    [Fact]
    public void SoundsReuseTheirChannelsAndMusicChangesOnlyWhenItsNameDoes()
    {
        var p = Session.Home();
        AudioSource music = SoundsManager.instance.musicSource;
        p.Run("wait 0.5");
        float before = music.time;
        p.Run("click SetBtn");
        // Over the one frame of the click, the track advances 1/60 s instead of restarting,
        // although SetView asks for FrontBgm again.
        Assert.Equal(before + 1 / 60f, music.time, 3);
        for (int i = 0; i < 3; i++) p.Run("click BgmRow/Toggle3");
        int holders = SoundsManager.instance.GetComponentsInChildren<AudioSourceHolder>().Length;
        // Three quick clicks overlap, so each needs its own holder for its ButtonClick.
        Assert.True(holders >= 3);
        p.Run("wait 1.1");
        Assert.DoesNotContain("ButtonClick", p.Run("screen"));
        for (int i = 0; i < 3; i++) p.Run("click BgmRow/Toggle3");
        // Once the earlier clicks have ended, three more clicks reuse idle holders and add none.
        Assert.Equal(holders, SoundsManager.instance.GetComponentsInChildren<AudioSourceHolder>().Length);

        p.Run("click ReturnBtn");
        p.Run("click TrainReadyBtn");
        p.Run("click StartTrainBtn");
        string screen = p.Run("screen");
        // The sport view asks for a different track name, so SportMusic replaces FrontBgm on the
        // music channel.
        Assert.Contains("sound: SportMusic volume 0.20", screen);
        Assert.DoesNotContain("FrontBgm", screen);
    }

    // StopMusic stops the track; the next view's request for the same name plays it again.
    [Fact]
    public void StoppedMusicPlaysAgainWhenTheSameTrackIsAsked()
    {
        var p = Session.Home();
        Notification.Push(NotificationType.Sounds, SoundsEvent.StopMusic);
        Assert.DoesNotContain("FrontBgm", p.Run("screen"));
        p.Run("click SetBtn");
        // After StopMusic, the same name is not treated as already playing, so SetView's request
        // starts it again.
        Assert.Contains("sound: FrontBgm volume 0.20", p.Run("screen"));
    }
}
