/*
 * Holds one task configuration row: a diamond reward, a target number and an introduction text.
 * Parse combines the int parse flags with the base result and calls CheckParseResult. It then
 * registers the row by id, by order and in a per-type list. All three tables are static and shared
 * by every task row.
 */
using System.Collections.Generic;
using LitJson;

public class ConfigDataTask : ConfigDataBase
{
    #region 01. Properties
    private int m_diamondReward;
    public int diamondReward { get { return m_diamondReward; } }

    private int m_target;
    public int target { get { return m_target; } }

    private string m_introduce;
    public string introduce { get { return m_introduce; } }

    private static Dictionary<int, ConfigDataTask> m_order_Dic = new Dictionary<int, ConfigDataTask>();
    public static Dictionary<int, ConfigDataTask> order_Dic { get { return m_order_Dic; } }

    private static Dictionary<int, ConfigDataTask> m_id_Dic = new Dictionary<int, ConfigDataTask>();
    public static Dictionary<int, ConfigDataTask> id_Dic { get { return m_id_Dic; } }

    private static Dictionary<int, List<ConfigDataTask>> m_type_Dic = new Dictionary<int, List<ConfigDataTask>>();
    public static Dictionary<int, List<ConfigDataTask>> type_Dic { get { return m_type_Dic; } }

    #endregion
    public override bool Parse(JsonData data)
    {
        var result = base.Parse(data);
        // A value that does not parse leaves the field at 0 and turns result false, but the row is
        // still registered.
        result &= int.TryParse(data["diamondReward"].ToString(), out m_diamondReward);
        result &= int.TryParse(data["target"].ToString(), out m_target);
        // The introduction text is copied as-is, so it cannot make parsing fail.
        m_introduce = data["introduce"].ToString();
        CheckParseResult(result);
        if (!id_Dic.ContainsKey(id))
        {
            id_Dic.Add(id, this);
        }
        else
        {
            // A duplicate id keeps the first task in id_Dic and is logged.
            LogMultipleIdInConfigErr();
        }

        if (!m_type_Dic.ContainsKey(type))
        {
            m_type_Dic.Add(type, new List<ConfigDataTask>() { this });
        }
        else
        {
            // Tasks with the same type are appended in parse order.
            m_type_Dic[type].Add(this);
        }
        if (!m_order_Dic.ContainsKey(order))
        {
            m_order_Dic.Add(order, this);
        }
        else
        {
            // A duplicate order keeps the first task and is logged.
            LogMultipleOrderInConfigErr();
        }

        return result;
    }
}
