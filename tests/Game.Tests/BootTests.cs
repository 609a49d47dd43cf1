using UnityEngine;
using Xunit;

namespace Game.Tests;

// B1-B3: the start to the home screen, the disclaimer, the time service, the save check, the coach.
public class BootTests
{
    static string DataDir => Environment.GetEnvironmentVariable("GAME_DATA_DIR");

    // Writes a save as a past session would have left it; the next Session.Start(dataDir: ...) reads it.
    static string Seed(Action setPrefs)
    {
        Player p = Session.Start();
        setPrefs();
        p.Run("quit");
        return DataDir;
    }

    static float HeadTurn()
    {
        Transform head = Utility.FindChild(CharacterManager.instance.character, "cf_s_head");
        return Quaternion.Angle(head.localRotation, Quaternion.identity);
    }

    [Fact]
    public void BootsToMainViewAndRemembersTheAgreement()
    {
        Player p = Session.Start();
        p.Run("wait 3");
        string first = p.Run("screen");
        Assert.Contains("view: TipsView", first);
        Assert.Contains("TitleLabel label \"用户须知\"", first);
        Assert.Contains("FirstView/AnyKeyBtn button", first);
        Assert.Contains("sound: FrontBgm", first);
        Assert.Contains("coach: Sport_TPose(Clone) (hidden)", first);
        Assert.Equal(Session.Today, PlayerPrefs.GetString("FirstDay"));
        foreach (string file in Directory.GetFiles(Application.streamingAssetsPath))
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(Path.Combine(DataDir, Path.GetFileName(file))));
        Assert.Equal(14, Directory.GetFiles(Application.streamingAssetsPath).Length);

        p.Run("click ConfirmBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("Agree"));
        p.Run("click AnyKeyBtn");
        p.Run("wait 1");
        string home = p.Run("screen");
        Assert.Contains("view: MainView", home);
        Assert.Contains("coach: Sport_TPose(Clone) state Stand1", home);
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalDefine.kKeyTaskState(1, Session.Today)));
        Assert.False(Camera.main.GetComponent<GyroController>().enabled);
        Assert.True(HeadTurn() > 2f); // "Character" is 1 by default: the head turns to the camera

        // The next start: no disclaimer; "Camera" = 1 turns the gyro camera on at the tap.
        PlayerPrefs.SetInt("Camera", 1);
        p.Run("quit");
        p = Session.Start(dataDir: DataDir);
        p.Run("wait 3");
        Assert.DoesNotContain("TipsView", p.Run("screen"));
        p.Run("click AnyKeyBtn");
        Assert.Contains("view: MainView", p.Run("screen"));
        Assert.True(Camera.main.GetComponent<GyroController>().enabled);
    }

    // A shipped file that cannot be read leaves the copy from an earlier start as it was, and the start goes on.
    [Fact]
    public void AFileThatFailsToCopyKeepsItsEarlierCopy()
    {
        Player p = Session.Start();
        p.Run("wait 3");
        p.Run("quit");
        string kept = File.ReadAllText(Path.Combine(DataDir, "hiduki.json"));
        string shipped = Path.Combine(Application.streamingAssetsPath, "hiduki.json");
        File.Move(shipped, shipped + ".away");
        try
        {
            p = Session.Start(dataDir: DataDir);
            p.Run("wait 3");
            Assert.Contains("TitleLabel label \"用户须知\"", p.Run("screen"));
            Assert.Equal(kept, File.ReadAllText(Path.Combine(DataDir, "hiduki.json")));
        }
        finally { File.Move(shipped + ".away", shipped); }
    }

    [Fact]
    public void RefusingTheDisclaimerEndsTheProgram()
    {
        Player p = Session.Start();
        p.Run("wait 3");
        p.Run("click CancelBtn");
        Assert.True(p.Ended);
        Assert.DoesNotContain("Agree", File.ReadAllText(PlayerPrefs.FilePath));
    }

    [Fact]
    public void WithoutTheTimeServerTheGameRetriesUntilItAnswers()
    {
        Player p = Session.Start(timeServer: false);
        p.Run("wait 1.5");
        string waiting = p.Run("screen");
        Assert.Contains("view: FirstView", waiting);
        Assert.Contains("LoadingLabel label \"正在连接服务器...\"", waiting);
        Assert.Contains("toast: 服务器连接失败，正在重连", waiting);
        p.Run("wait 4"); // past one toast's 3 s: it shows again because the game asked again
        Assert.Contains("toast: 服务器连接失败，正在重连", p.Run("screen"));
        Assert.Equal("", PlayerPrefs.GetString("FirstDay"));

        int port = new Uri(Environment.GetEnvironmentVariable("http_proxy")).Port;
        using (TimeServer.Start(port))
        {
            p.Run("wait 2.1");
            Assert.Contains("TitleLabel label \"用户须知\"", p.Run("screen"));
            Assert.Equal(Session.Today, PlayerPrefs.GetString("FirstDay"));
        }
    }

    [Fact]
    public void EachIspjRuleWipesTheSaveAndBlocksTheWayOn()
    {
        // Through the player: more diamonds than were ever gained.
        string dir = Seed(() => { PlayerPrefs.SetInt("Agree", 1); PlayerPrefs.SetInt("Diamond", 10); });
        Player p = Session.Start(dataDir: dir);
        p.Run("wait 3");
        string screen = p.Run("screen");
        Assert.Contains("LoadingLabel label \"数据错误，请联系群主恢复数据。\"", screen);
        Assert.DoesNotContain("AnyKeyBtn", screen);
        Assert.False(PlayerPrefs.HasKey("Agree"));

        // Each rule as FirstView asks it (today's date known): a hit wipes, its clean neighbour passes.
        string today = ViewCommonElement.currentData;
        bool Check(params (string key, object value)[] prefs)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("FirstDay", today);
            foreach (var (key, value) in prefs)
                if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, (string)value);
            bool hit = GameManager.instance.ISPJ();
            Assert.Equal(hit, !PlayerPrefs.HasKey("FirstDay"));
            return hit;
        }
        Assert.False(Check());
        // A locked coach (coach 2 by config) with finished courses.
        Assert.True(Check(("Course2FinishNumber", 1)));
        Assert.False(Check(("Course2FinishNumber", 1), ("Coach2Locked", 0)));
        // A locked outfit (outfit 2 of coach 1 by config) in use.
        Assert.True(Check(("Coach1UsingClothesId", 2)));
        Assert.False(Check(("Coach1UsingClothesId", 2), ("Clothes2Locked", 0)));
        // An ad reward less than 10 s after the ad began.
        Assert.True(Check(("ggkssj", 100), ("ggjlffsj", 109)));
        Assert.False(Check(("ggkssj", 100), ("ggjlffsj", 110)));
        // More than 3 ads, or more than 11 task ads, today.
        Assert.True(Check((GlobalDefine.kKeyWatchAdNumber(today), 4)));
        Assert.False(Check((GlobalDefine.kKeyWatchAdNumber(today), 3), (GlobalDefine.kKeyWatchTaskAdNumber(today), 11)));
        Assert.True(Check((GlobalDefine.kKeyWatchTaskAdNumber(today), 12)));
        // More diamonds (held + spent) than gained.
        Assert.True(Check(("Diamond", 10), ("CastDiamond", 21), ("AddDiamond ", 30)));
        Assert.False(Check(("Diamond", 10), ("CastDiamond", 20), ("AddDiamond ", 30)));
        // More than 240 a day since the first day, plus 100 for GotReward.
        Assert.True(Check(("Diamond", 241), ("AddDiamond ", 241)));
        Assert.False(Check(("Diamond", 340), ("AddDiamond ", 340), ("GotReward", 1)));
        string yesterday = DateTime.ParseExact(today, "yyyyMMdd", null).AddDays(-1).ToString("yyyyMMdd");
        Assert.False(Check(("Diamond", 480), ("AddDiamond ", 480), ("FirstDay", yesterday)));
    }

    [Fact]
    public void TheCoachIsBuiltFromItsCoachsFiles()
    {
        // Coach 2 (body "elaine", outfit 4 "carmodel", clip "Stand2") at home, head look off.
        string dir = Seed(() =>
        {
            PlayerPrefs.SetInt("Agree", 1);
            PlayerPrefs.SetInt("Coach2Locked", 0);
            PlayerPrefs.SetInt("FrontModeUsingCoachId", 2);
            PlayerPrefs.SetInt("Character", 0);
        });
        Player p = Session.Start(dataDir: dir);
        p.Run("wait 3");
        p.Run("click AnyKeyBtn");
        p.Run("wait 1");
        Assert.Contains("state Stand2", p.Run("screen"));
        GameObject coach = CharacterManager.instance.character;
        Assert.Equal(36, coach.GetComponent<ModifyBody>().Height);
        Assert.Equal(53, coach.GetComponentInChildren<ModifyHead>().FaceLenth);
        Assert.True(HeadTurn() < 0.5f);

        var outfit = ClothesJson("carmodel");
        var smr = coach.GetComponentInChildren<SkinnedMeshRenderer>();
        Assert.Equal(outfit["elementList"].Split('|').Append("Body"), smr.materials.Select(m => m.name));
        Transform head = Utility.FindChild(coach, "cf_s_head").GetChild(0);
        Assert.Equal(outfit["eyeMaterial"], Utility.FindChild(head.gameObject, "cf_Ohitomi_L02").GetComponent<SkinnedMeshRenderer>().material.name.Replace(" (Instance)", ""));
        Transform faceUp = Utility.FindChild(coach, "cf_J_FaceUp_ty");
        Assert.NotNull(faceUp.Find(outfit["frontHair"] + "(Clone)"));
        Transform hairB = faceUp.Find(outfit["backHair"] + "(Clone)");
        Assert.Equal(3, hairB.GetComponentInChildren<DynamicBone>().m_Colliders.Count);
        DynamicBone[] rootBones = Utility.FindChild(coach, "cf_j_root").GetComponents<DynamicBone>();
        string[] acs = outfit["acsList"].Split('|'), parents = outfit["acsParentNameList"].Split('|'), types = outfit["acsBoneTypeList"].Split('|');
        for (int i = 0; i < acs.Length; i++)
        {
            Transform a = Utility.FindChild(coach, parents[i]).Find(acs[i] + "(Clone)");
            Assert.NotNull(a);
            if (types[i] != " ")
                Assert.Same(rootBones[int.Parse(types[i])].m_Colliders, a.GetComponentInChildren<DynamicBone>().m_Colliders);
        }

        // The build reads the outfit file at each build; without the file it warns and keeps the last one.
        File.WriteAllText(Path.Combine(DataDir, "carmodel.json"),
            "{\"elementList\":\"Swimsuit\",\"frontHair\":\"Hair_F_03\",\"backHair\":\"Hair_B_03\",\"dressJoint\":\"0\",\"eyeMaterial\":\"Eye_Brown\"}");
        CharacterManager.instance.GenerateFrontCoach();
        Assert.Equal(new[] { "Swimsuit", "Body" }, smr.materials.Select(m => m.name));
        Assert.NotNull(faceUp.Find("Hair_F_03(Clone)"));
        File.Delete(Path.Combine(DataDir, "carmodel.json"));
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        try { CharacterManager.instance.GenerateFrontCoach(); } finally { Console.SetOut(stdout); }
        Assert.Contains("Warning: 读取的文件不存在！", log.ToString());
        Assert.Equal(new[] { "Swimsuit", "Body" }, smr.materials.Select(m => m.name));
        Assert.NotNull(faceUp.Find("Hair_F_03(Clone)"));
    }

    static Dictionary<string, string> ClothesJson(string name)
    {
        using var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(DataDir, name + ".json")));
        return doc.RootElement.EnumerateObject().ToDictionary(x => x.Name, x => x.Value.GetString());
    }
}
