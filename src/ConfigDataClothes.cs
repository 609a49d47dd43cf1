/*
 * Holds one row of clothes configuration and indexes every parsed row in static tables. Parse lets
 * the base class read its own fields, reads the text fields as-is, and reads the numeric fields
 * with int.TryParse. Every success flag is combined into one result before CheckParseResult is
 * called. The row then registers itself by id, by order and in a list per type. These tables are
 * shared by all instances and are never cleared here.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 初始穿戴服装
/// </summary>
public class ConfigDataClothes : ConfigDataBase
{
    private string m_coachId;
    public string coachId { get { return m_coachId; } }

    private string m_coachPhoto;
    public string coachPhoto { get { return m_coachPhoto; } }

    private string m_clothData;
    public string clothData { get { return m_clothData; } }

    private string m_clothesPhoto;
    public string clothesPhoto { get { return m_clothesPhoto; } }

    private static Dictionary<int, ConfigDataClothes> m_order_Dic = new Dictionary<int, ConfigDataClothes>();
    public static Dictionary<int, ConfigDataClothes> order_Dic { get { return m_order_Dic; } }

    private static Dictionary<int, ConfigDataClothes> m_id_Dic = new Dictionary<int, ConfigDataClothes>();
    public static Dictionary<int, ConfigDataClothes> id_Dic { get { return m_id_Dic; } }

    private static Dictionary<int, List<ConfigDataClothes>> m_type_Dic = new Dictionary<int, List<ConfigDataClothes>>();
    public static Dictionary<int, List<ConfigDataClothes>> type_Dic { get { return m_type_Dic; } }


    private int m_locked;
    public int locked { get { return m_locked; } }

    private int m_startLevel;
    public int startLevel { get { return m_startLevel; } }

    private int m_price;
    public int price { get { return m_price; } }

    public override bool Parse(JsonData data)
    {
        var result = base.Parse(data);
        m_coachId = data["coachId"].ToString();
        m_coachPhoto = data["coachPhoto"].ToString();
        m_clothData = data["clothData"].ToString();
        m_clothesPhoto = data["clothesPhoto"].ToString();
        // The &= chain keeps parsing after a failure, so one bad cell makes Parse return false
        // while the other fields are still set. For example, a locked value of "x" leaves m_locked
        // at 0 and result false.
        result &= int.TryParse(data["locked"].ToString(), out m_locked);
        result &= int.TryParse(data["startLevel"].ToString(), out m_startLevel);
        result &= int.TryParse(data["price"].ToString(), out m_price);
        // Registration below still happens when result is false.
        CheckParseResult(result);

        //先缓存一份 由表格工具给出的id
        if (!id_Dic.ContainsKey(id))
        {
            id_Dic.Add(id, this);
        }
        else
        {
            // The first row with a given id stays in id_Dic; later duplicates are only logged.
            LogMultipleIdInConfigErr();
        }

        if (!m_type_Dic.ContainsKey(type))
        {
            m_type_Dic.Add(type, new List<ConfigDataClothes>() { this });
        }
        else
        {
            // Several rows may share a type, so each type maps to a list in parse order rather
            // than to one row.
            m_type_Dic[type].Add(this);
        }
        if (!m_order_Dic.ContainsKey(order))
        {
            m_order_Dic.Add(order, this);
        }
        else
        {
            // As with ids, a duplicate order keeps the first row and only logs.
            LogMultipleOrderInConfigErr();
        }

        return result;
    }
}
