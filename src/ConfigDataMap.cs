/*
 * Holds one map configuration row: a level and a list of int pairs read by the base class's
 * TryParseIntIntPairList. Parsed rows are registered in static tables by id and as lists per type.
 * Unlike the clothes, coach and task rows, maps have no order table.
 */
using System.Collections.Generic;
using LitJson;

public class ConfigDataMap : ConfigDataBase
{
    #region 01. Properties
    private int m_mapLevel;
    public int mapLevel { get { return m_mapLevel; } }

    /// <summary>
    /// This field stays null until Parse assigns it through the out argument.
    /// </summary>
    private List<IntIntPair> m_spotList;
    public List<IntIntPair> spotList { get { return m_spotList; } }

    private static Dictionary<int, ConfigDataMap> m_id_mapDic = new Dictionary<int, ConfigDataMap>();
    public static Dictionary<int, ConfigDataMap> id_mapDic { get { return m_id_mapDic; } }

    private static Dictionary<int, List<ConfigDataMap>> m_type_mapDic = new Dictionary<int, List<ConfigDataMap>>();
    public static Dictionary<int, List<ConfigDataMap>> type_mapDic { get { return m_type_mapDic; } }
    #endregion
    public override bool Parse(JsonData data)
    {
        var result = base.Parse(data);
        result &= int.TryParse(data["mapLevel"].ToString(), out m_mapLevel);
        // A failed pair-list parse only clears result; the row is still registered below.
        result &= TryParseIntIntPairList(data["spotList"].ToString(), out m_spotList);
        CheckParseResult(result);
        if (!id_mapDic.ContainsKey(id))
        {
            id_mapDic.Add(id, this);
        }
        else
        {
            LogMultipleIdInConfigErr();
        }

        if (!m_type_mapDic.ContainsKey(type))
        {
            m_type_mapDic.Add(type, new List<ConfigDataMap>() { this });
        }
        else
        {
            // Maps with the same type are appended in the order they are parsed.
            m_type_mapDic[type].Add(this);
        }

        return result;
    }
}
