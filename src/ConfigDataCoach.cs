/*
 * Holds one row of coach configuration and indexes each parsed row by id, type and order in static
 * tables shared by all instances. Parse reads the text columns as-is and the numeric columns with
 * int.TryParse. List columns go through the base class's TryParseIntList and TryParseStringList.
 * Every success flag is AND-ed into one result and checked with CheckParseResult. The row
 * registers itself even when parsing failed.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 教练
/// </summary>
public class ConfigDataCoach : ConfigDataBase
{
    private string m_englishName;
    public string englishName { get { return m_englishName; } }
    
    private string m_courseName;
    public string courseName { get { return m_courseName; } }

    private string m_time;
    public string time { get { return m_time; } }

    private string m_cast;
    public string cast { get { return m_cast; } }

    private string m_level;
    public string level { get { return m_level; } }

    private string m_sportNumber;
    public string sportNumber { get { return m_sportNumber; } }

    private string m_frequency;
    public string frequency { get { return m_frequency; } }

    private string m_bodyData;
    public string bodyData { get { return m_bodyData; } }

    /// <summary>
    /// The list created here is replaced in Parse, because an out argument must be assigned by the
    /// called method.
    /// </summary>
    private List<int> m_warmSportList = new List<int>();
    public List<int> warmSportList { get { return m_warmSportList; } }

    private List<int> m_trainSportList = new List<int>();
    public List<int> trainSportList { get { return m_trainSportList; } }

    private List<int> m_relaxSportList = new List<int>();
    public List<int> relaxSportList { get { return m_relaxSportList; } }

    private int m_locked;
    public int locked { get { return m_locked; } }

    private int m_resumeTotalNumber;
    public int resumeTotalNumber { get { return m_resumeTotalNumber; } }

    private int m_defaultClothesId;
    public int defaultClothesId { get { return m_defaultClothesId; } }

    private List<int> m_clothesList = new List<int>();
    public List<int> clothesList { get { return m_clothesList; } }

    /// <summary>
    /// There is no initializer here, so resumeList stays null until Parse has run.
    /// </summary>
    private List<string> m_resumeList;
    public List<string> resumeList { get { return m_resumeList; } }

    private string m_standClipName;
    public string standClipName { get { return m_standClipName; } }



    private static Dictionary<int, ConfigDataCoach> m_id_Dic = new Dictionary<int, ConfigDataCoach>();
    public static Dictionary<int, ConfigDataCoach> id_Dic { get { return m_id_Dic; } }

    private static Dictionary<int, List<ConfigDataCoach>> m_type_Dic = new Dictionary<int, List<ConfigDataCoach>>();
    public static Dictionary<int, List<ConfigDataCoach>> type_Dic { get { return m_type_Dic; } }

    private static Dictionary<int, ConfigDataCoach> m_order_Dic = new Dictionary<int, ConfigDataCoach>();
    public static Dictionary<int, ConfigDataCoach> order_Dic { get { return m_order_Dic; } }
    /// <summary>
    /// Parse never stops early: the base fields, each column, the check and all three registrations
    /// run in that order for every row.
    /// </summary>
    public override bool Parse(JsonData data)
    {
        var result = base.Parse(data);
        m_englishName = data["englishName"].ToString();
        m_courseName = data["courseName"].ToString();
        m_time = data["time"].ToString();
        m_cast = data["cast"].ToString();
        m_level = data["level"].ToString();
        m_sportNumber = data["sportNumber"].ToString();
        m_frequency = data["frequency"].ToString();
        m_bodyData = data["bodyData"].ToString();
        // The warm-up, training and relax sport lists are int lists, which other code can look up
        // in ConfigDataSport.id_Dic.
        result &= TryParseIntList(data["warmSportList"].ToString(), out m_warmSportList);
        result &= TryParseIntList(data["trainSportList"].ToString(), out m_trainSportList);
        result &= TryParseIntList(data["relaxSportList"].ToString(), out m_relaxSportList);
        result &= int.TryParse(data["locked"].ToString(), out m_locked);
        // resumeTotalNumber is parsed as an int, while resumeList holds strings.
        result &= int.TryParse(data["resumeTotalNumber"].ToString(), out m_resumeTotalNumber);
        result &= int.TryParse(data["defaultClothesId"].ToString(), out m_defaultClothesId);
        // clothesList and defaultClothesId hold int ids, but ConfigDataClothes.coachId is stored
        // as a string.
        result &= TryParseIntList(data["clothesList"].ToString(), out m_clothesList);
        result &= TryParseStringList(data["resumeList"].ToString(), out m_resumeList);
        // standClipName is read after the parse checks above, and its value does not affect
        // result.
        m_standClipName = data["standClipName"].ToString();
        CheckParseResult(result);

        //先缓存一份 由表格工具给出的id
        if (!id_Dic.ContainsKey(id))
        {
            id_Dic.Add(id, this);
        }
        else
        {
            // A duplicate id keeps the first coach in id_Dic and is logged.
            LogMultipleIdInConfigErr();
        }

        if (!m_type_Dic.ContainsKey(type))
        {
            m_type_Dic.Add(type, new List<ConfigDataCoach>() { this });
        }
        else
        {
            // Coaches that share a type are appended in parse order.
            m_type_Dic[type].Add(this);
        }
        if (!m_order_Dic.ContainsKey(order))
        {
            m_order_Dic.Add(order, this);
        }
        else
        {
            // A duplicate order keeps the first coach and is logged.
            LogMultipleOrderInConfigErr();
        }

        return result;
    }
}
