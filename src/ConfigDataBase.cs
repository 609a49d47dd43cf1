/*
 * Parses table-driven configuration records from LitJson objects and decodes the compact text
 * formats inside their fields. Each record starts with Parse, which fills the shared id, type,
 * order and name fields. The TryParse helpers split text on '|' into entries and on ',' into
 * numbers, and each returns false on a bad entry instead of throwing. The logging helpers write
 * the runtime type and the already parsed id or order, so they give the most detail when called
 * after Parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

public class ConfigDataBase {

    /// <summary>
    /// Maps each config kind listed here to the ConfigDataBase subclass that holds its records;
    /// only these five kinds have an entry.
    /// </summary>
    public static readonly Dictionary<ConfigTypeEnum, Type> ConfigFileList = new Dictionary<ConfigTypeEnum, Type> 
    {
        {ConfigTypeEnum.Map, typeof(ConfigDataMap)},
        {ConfigTypeEnum.Coach, typeof(ConfigDataCoach)},
        {ConfigTypeEnum.Clothes, typeof(ConfigDataClothes)},
        {ConfigTypeEnum.Sport, typeof(ConfigDataSport)},
        {ConfigTypeEnum.Task, typeof(ConfigDataTask)},
    };

    private int m_id;
    private string m_name;
    private int m_type;
    private int m_order;
    public int id
    {
        get { return m_id; }
    }
    public string name 
    {
        get { return m_name; }
    }
    public int type
    {
        get { return m_type; }
    }
    public int order
    {
        get { return m_order; }
    }

    public virtual bool Parse(JsonData data)
    {
        bool res = true;
        // The &= operator on bool does not short-circuit, so all three numeric fields are
        // attempted even after one fails; a field that fails to parse is left 0 by TryParse.
        res &= int.TryParse(data["id"].ToString(), out m_id);
        res &= int.TryParse(data["type"].ToString(), out m_type);
        res &= int.TryParse(data["order"].ToString(), out m_order);
        // The name is taken as raw text with no check, so it never affects the returned result.
        m_name = data["name"].ToString();
        return res;
    }

    /// <summary>
    /// Decodes "a,b|c,d" into pairs, for example "1,2|3,4" gives [(1,2),(3,4)]; empty segments from
    /// "||" or a trailing '|' are skipped.
    /// </summary>
    public bool TryParseIntIntPairList(string text, out List<IntIntPair> list)
    {
        bool res = true;
        list = new List<IntIntPair>();
        string[] strArry = text.Split( new Char[] {'|'});
        for (int i = 0, len = strArry.Length; i < len; i++)
        {
            if (!string.IsNullOrEmpty(strArry[i]))
            {
                IntIntPair iip = null;
                res &= TryParseIntIntPair(strArry[i], out iip);
                // Once res turns false it stays false, so the failing entry and every later one
                // are left out: "1,2|x|3,4" yields only [(1,2)] and returns false.
                if (res)
                {
                    list.Add(iip);
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Same splitting rules as the pair list: "5||7|" gives [5,7] and true, while "5|a|7" gives [5]
    /// and false.
    /// </summary>
    public bool TryParseIntList(string text, out List<int> list)
    {
        bool res = true;
        list = new List<int>();
        string[] strArry = text.Split(new Char[] { '|' });
        for (int i = 0, len = strArry.Length; i < len; i++)
        {
            if (!string.IsNullOrEmpty(strArry[i]))
            {
				int v;
                res &= int.TryParse(strArry[i], out v);
                if (res)
                {
                    list.Add(v);
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Only drops empty segments, so it cannot fail and always returns true.
    /// </summary>
    public bool TryParseStringList(string text, out List<string> list)
    {
        bool res = true;
        list = new List<string>();
        string[] strArry = text.Split(new Char[] { '|' });
        for (int i = 0, len = strArry.Length; i < len; i++)
        {
            if (!string.IsNullOrEmpty(strArry[i]))
            {
                list.Add(strArry[i]);
            }
        }
        return res;
    }

    public bool TryParseIntIntPair(string text, out IntIntPair intIntPair)
    {
        bool res = true;
        string[] strArry = text.Split(new Char[] { ',' });
        intIntPair = new IntIntPair();
        // Split never returns null, so the length decides: "3,4,9" uses the first two values, "3"
        // logs an error and returns false with a default pair, and "a,4" sets num1 to 4, leaves
        // num0 at 0 and returns false.
        if (strArry != null && strArry.Length >= 2)
        {
            res &= int.TryParse(strArry[0], out intIntPair.num0);
            res &= int.TryParse(strArry[1], out intIntPair.num1);
        }
        else if(strArry.Length < 2)
        {
            Debug.LogError(string.Format("(strArry.Length < 2) {0}", text));
            res = false;
        }
        return res;
    }

    public bool TryParseCameraFloatDataList(string text, out List<CameraFloatData> list)
    {
        bool res = true;
        list = new List<CameraFloatData>();
        string[] strArry = text.Split(new Char[] { '|' });
        for (int i = 0, len = strArry.Length; i < len; i++)
        {
            if (!string.IsNullOrEmpty(strArry[i]))
            {
                CameraFloatData cfd = null;
                res &= TryParseCameraFloatData(strArry[i], out cfd);
                if (res)
                {
                    list.Add(cfd);
                }
            }
        }
        return res;
    }

    public bool TryParsePhoneData(string text, out PhoneData pd)
    {
        bool res = true;
        string[] strArry = text.Split(new Char[] { ',' });
        pd = new PhoneData();
        // Needs exactly six comma-separated floats for px, py, pz, rx, ry and rz; five or seven
        // parts are rejected as a whole.
        if (strArry != null && strArry.Length == 6 )
        {
            // InvariantCulture makes "1.5" parse the same on devices whose locale uses a comma as
            // the decimal mark.
            res &= float.TryParse(strArry[0], NumberStyles.Float, CultureInfo.InvariantCulture, out pd.px);
            res &= float.TryParse(strArry[1], NumberStyles.Float, CultureInfo.InvariantCulture, out pd.py);
            res &= float.TryParse(strArry[2], NumberStyles.Float, CultureInfo.InvariantCulture, out pd.pz);
            res &= float.TryParse(strArry[3], NumberStyles.Float, CultureInfo.InvariantCulture, out pd.rx);
            res &= float.TryParse(strArry[4], NumberStyles.Float, CultureInfo.InvariantCulture, out pd.ry);
            res &= float.TryParse(strArry[5], NumberStyles.Float, CultureInfo.InvariantCulture, out pd.rz);
        }
        else
        {
            Debug.LogError(string.Format("(strArry.Length != 6) {0}", text));
            res = false;
        }
        return res;
    }
    public bool TryParseCameraFloatData(string text, out CameraFloatData cfd)
    {
        bool res = true;
        string[] strArry = text.Split(new Char[] { ',' });
        cfd = new CameraFloatData();
        // Needs exactly seven floats, filled in order into px, py, pz, ax, ay, az and cz.
        if (strArry != null && strArry.Length == 7)
        {
            res &= float.TryParse(strArry[0], NumberStyles.Float, CultureInfo.InvariantCulture, out cfd.px);
            res &= float.TryParse(strArry[1], NumberStyles.Float, CultureInfo.InvariantCulture, out cfd.py);
            res &= float.TryParse(strArry[2], NumberStyles.Float, CultureInfo.InvariantCulture, out cfd.pz);
            res &= float.TryParse(strArry[3], NumberStyles.Float, CultureInfo.InvariantCulture, out cfd.ax);
            res &= float.TryParse(strArry[4], NumberStyles.Float, CultureInfo.InvariantCulture, out cfd.ay);
            res &= float.TryParse(strArry[5], NumberStyles.Float, CultureInfo.InvariantCulture, out cfd.az);
            res &= float.TryParse(strArry[6], NumberStyles.Float, CultureInfo.InvariantCulture, out cfd.cz);
        }
        else
        {
            Debug.LogError(string.Format("(strArry.Length != 7) {0}", text));
            res = false;
        }
        return res;
    }

    /// <summary>
    /// Turns a false parse result into one logged error that carries the type and the id read by
    /// Parse.
    /// </summary>
    protected void CheckParseResult(bool parseResult)
    {
        if (!parseResult)
        {
            LogParseErr();
        }
    }
    protected void LogParseErr()
    {
        Debug.LogError(string.Format("{0}解析出错 id = {1}", GetType(), m_id));
    }
    /// <summary>
    /// The single &amp; evaluates both checks, so a record missing both keys logs two errors rather
    /// than one; subclasses can override this to require more keys.
    /// </summary>
    protected virtual bool CheckKeys(JsonData data)
    {
        return
            CheckKey(data, "id") &
            CheckKey(data, "type");
    }

    protected bool CheckKey(JsonData data, string key)
    {
        // Looks only at the key's presence, not at its value or type.
        if (!data.Keys.Contains(key))
        {
            Debug.LogError(string.Format("{0} dont has key : {1}", GetType(), key));
            return false;
        }
        return true;
    }

    /// <summary>
    /// These report this instance's own id or order, so the fields must already be parsed when they
    /// are called.
    /// </summary>
    protected void LogMultipleIdInConfigErr()
    {
        Debug.LogError(string.Format("{0}含有多个相同id={1}", GetType(), m_id));
    }
    protected void LogMultipleOrderInConfigErr()
    {
        Debug.LogError(string.Format("{0}含有多个相同order={1}", GetType(), m_order));
    }
}
