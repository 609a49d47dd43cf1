/*
 * Loads the shipped config tables through ConfigManager.instance.Init and calls the ConfigDataBase
 * list parsers directly, then checks the parsed values and the messages written to the console.
 * Init fills static id_Dic and order_Dic dictionaries that later tests read, and a second Parse
 * adds to the same dictionaries. The assembly-wide attribute below runs tests one at a time, which
 * the swapped Console.Out and CurrentCulture also depend on.
 */
using LitJson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests;

// B1's first half: the shipped tables load, and the parse rules the tables rest on.
public class ConfigTests
{
    /// <summary>
    /// Redirects the process-wide Console.Out to a StringWriter while action runs. The finally
    /// restores the old writer even when an assertion inside action throws, so later tests still
    /// write to the real console.
    /// </summary>
    static string CaptureLog(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    [Fact]
    public void InitLoadsTheShippedTables()
    {
        // id_Dic is keyed by a row's id and order_Dic by its order. Coach 1 ships unlocked and
        // coach 2 ships locked.
        ConfigManager.instance.Init();
        Assert.Equal(1, ConfigDataCoach.order_Dic[1].id);
        Assert.Equal(0, ConfigDataCoach.order_Dic[1].locked);
        Assert.Equal(1, ConfigDataCoach.id_Dic[2].locked);
        Assert.Equal(new[] { 1, 2, 3 }, ConfigDataCoach.id_Dic[1].clothesList);
        Assert.Equal(3, ConfigDataCoach.id_Dic[1].resumeList.Count);
        foreach (var sport in ConfigDataSport.id_Dic.Values)
        {
            Assert.True(sport.cameraData.Count >= 2);
            Assert.NotNull(sport.phoneData);
        }
        Assert.Equal("Interaction_Squat", ConfigDataSport.id_Dic[3].interactionClipName);
        // Checks that order i holds the task whose id is i. A missing order inside 1..Count would
        // throw KeyNotFoundException instead of failing the assertion.
        for (int i = 1; i <= ConfigDataTask.order_Dic.Count; i++)
            Assert.Equal(i, ConfigDataTask.order_Dic[i].id);
    }

    [Fact]
    public void ListParsersKeepTheEntriesBeforeABadOne()
    {
        var parser = new ConfigDataBase();
        // Parsing stops at the first bad entry and returns false. The entries before it are kept:
        // "1|x|3" gives [1], and the 3 after "x" is dropped. An empty string is not an error and
        // gives an empty list.
        Assert.False(parser.TryParseIntList("1|x|3", out var ints));
        Assert.Equal(new[] { 1 }, ints);
        Assert.True(parser.TryParseIntList("", out ints));
        Assert.Empty(ints);
        // The middle entry "3" has no comma pair, so only "1,2" is kept.
        Assert.False(parser.TryParseIntIntPairList("1,2|3|4,5", out var pairs));
        Assert.Single(pairs);
        // Empty entries between two separators are skipped rather than counted as failures.
        Assert.True(parser.TryParseStringList("a||b", out var strings));
        Assert.Equal(new[] { "a", "b" }, strings);
    }

    [Fact]
    public void CameraAndPhoneDataNeedTheirFieldCounts()
    {
        var parser = new ConfigDataBase();
        string log = CaptureLog(() =>
        {
            // Each camera entry needs 7 fields and phone data needs 6. The second camera entry has
            // 3 fields, so it fails and is logged with the length check and the entry text, as
            // asserted below.
            Assert.False(parser.TryParseCameraFloatDataList("0,1,2,3,4,5,6|0,1,2", out var cams));
            Assert.Single(cams);
            Assert.False(parser.TryParsePhoneData("1,2,3,4,5", out _));
            Assert.True(parser.TryParsePhoneData("1,2,3,4,5,6", out var phone));
            Assert.Equal(6f, phone.rz);
        });
        Assert.Contains("(strArry.Length != 7) 0,1,2", log);
        Assert.Contains("(strArry.Length != 6) 1,2,3,4,5", log);
    }

    // A device set to a comma decimal separator still reads the tables' dot decimals.
    [Fact]
    public void DotDecimalsLoadUnderACommaCulture()
    {
        // de-DE uses a comma as its decimal separator. The values checked after Init, such as 1.2
        // and 0.05, show that the tables' dot decimals were not read under that culture's rules.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { ConfigManager.instance.Init(); } finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        ConfigDataSport sport = ConfigDataSport.id_Dic[1];
        Assert.Equal((1f, 1.2f, 0.5f, -2.5f), (sport.cameraData[1].px, sport.cameraData[1].py, sport.cameraData[1].pz, sport.cameraData[1].cz));
        Assert.Equal((0.05f, 0.02f, 90f), (sport.phoneData.px, sport.phoneData.pz, sport.phoneData.ry));
    }

    [Fact]
    public void ADuplicateIdIsLoggedAndTheFirstRowKept()
    {
        ConfigManager.instance.Init();
        string first = ConfigDataTask.id_Dic[1].name;
        // This row collides with the loaded task on both id 1 and order 1. Parse keeps the first
        // row under each key and logs each collision.
        var row = JsonMapper.ToObject("{\"id\":1,\"type\":1,\"order\":1,\"name\":\"again\",\"diamondReward\":1,\"target\":1,\"introduce\":\"x\"}");
        string log = CaptureLog(() => new ConfigDataTask().Parse(row));
        Assert.Equal(first, ConfigDataTask.id_Dic[1].name);
        Assert.Equal(first, ConfigDataTask.order_Dic[1].name);
        Assert.Contains("含有多个相同id=1", log);
        Assert.Contains("含有多个相同order=1", log);
    }
}
