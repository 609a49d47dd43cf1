/*
 * Holds one sport (exercise) configuration row: clips, texts, target values, camera points, skirt
 * forces and phone placement. Parse reads the text columns as-is. Int and float columns go through
 * TryParse, and the camera list and phone data go through base helpers. Every flag is AND-ed into
 * one result before CheckParseResult, and the row then registers itself by id and in a per-type
 * list. There is no order table for sports.
 */
using System.Collections.Generic;
using LitJson;

public class ConfigDataSport : ConfigDataBase
{
    #region 01. Properties
    /// <summary>
    /// coachId is kept as a string, while ConfigDataCoach keys its id_Dic by int.
    /// </summary>
    private string m_coachId;
    public string coachId { get { return m_coachId; } }

    private string m_sportPhoto;
    public string sportPhoto { get { return m_sportPhoto; } }

    private string m_clipName;
    public string clipName { get { return m_clipName; } }

    private int m_sportType;
    public int sportType { get { return m_sportType; } }

    private int m_numberOrTime;
    public int numberOrTime { get { return m_numberOrTime; } }

    private int m_targetValue;
    public int targetValue { get { return m_targetValue; } }

    private int m_isInteraction;
    public int isInteraction { get { return m_isInteraction; } }

    private string m_interactionClipName;
    public string interactionClipName { get { return m_interactionClipName; } }

    /// <summary>
    /// The CameraFloatData list stays null until Parse assigns it.
    /// </summary>
    private List<CameraFloatData> m_cameraData;
    public List<CameraFloatData> cameraData { get { return m_cameraData; } }

    private string m_interactionText;
    public string interactionText { get { return m_interactionText; } }

    private string m_keyText;
    public string keyText { get { return m_keyText; } }

    private string m_tipText;
    public string tipText { get { return m_tipText; } }

    private string m_breathText;
    public string breathText { get { return m_breathText; } }

    private string m_errorText;
    public string errorText { get { return m_errorText; } }

    private string m_interactionIdleClipName;
    public string interactionIdleClipName { get { return m_interactionIdleClipName; } }

    private int m_interactionTargetValue;
    public int interactionTargetValue { get { return m_interactionTargetValue; } }

    private string m_idleClipName;
    public string idleClipName { get { return m_idleClipName; } }

    private float m_skirtForceY;
    public float skirtForceY { get { return m_skirtForceY; } }

    private float m_skirtRadius;
    public float skirtRadius { get { return m_skirtRadius; } }

    private string m_phoneParent;
    public string phoneParent { get { return m_phoneParent; } }

    private int m_interacionType;
    public int interacionType { get { return m_interacionType; } }

    /// <summary>
    /// PhoneData stays null until Parse assigns it; its position and rotation floats are filled by
    /// TryParsePhoneData.
    /// </summary>
    private PhoneData m_phoneData;
    public PhoneData phoneData { get { return m_phoneData; } }


    private static Dictionary<int, ConfigDataSport> m_id_Dic = new Dictionary<int, ConfigDataSport>();
    public static Dictionary<int, ConfigDataSport> id_Dic { get { return m_id_Dic; } }

    private static Dictionary<int, List<ConfigDataSport>> m_type_Dic = new Dictionary<int, List<ConfigDataSport>>();
    public static Dictionary<int, List<ConfigDataSport>> type_Dic { get { return m_type_Dic; } }
    #endregion
    public override bool Parse(JsonData data)
    {
        var result = base.Parse(data);
        m_coachId = data["coachId"].ToString();
        m_sportPhoto = data["sportPhoto"].ToString();
        m_clipName = data["clipName"].ToString();
        // Each int column that fails to parse is left at 0 and sets result to false, but the
        // remaining columns are still read.
        result &= int.TryParse(data["sportType"].ToString(), out m_sportType);
        result &= int.TryParse(data["numberOrTime"].ToString(), out m_numberOrTime);
        result &= int.TryParse(data["targetValue"].ToString(), out m_targetValue);
        result &= int.TryParse(data["isInteraction"].ToString(), out m_isInteraction);
        m_interactionClipName = data["interactionClipName"].ToString();
        // Camera points come from a single text cell.
        result &= TryParseCameraFloatDataList(data["cameraData"].ToString(), out m_cameraData);
        m_interactionText = data["interactionText"].ToString();
        m_keyText = data["keyText"].ToString();
        m_tipText = data["tipText"].ToString();
        m_breathText = data["breathText"].ToString();
        m_errorText = data["errorText"].ToString();
        m_interactionIdleClipName = data["interactionIdleClipName"].ToString();
        result &= int.TryParse(data["interactionTargetValue"].ToString(), out m_interactionTargetValue);
        m_idleClipName = data["idleClipName"].ToString();
        // float.TryParse without a culture argument uses the current culture's number format for
        // the decimal separator.
        result &= float.TryParse(data["skirtForceY"].ToString(), out m_skirtForceY);
        result &= float.TryParse(data["skirtRadius"].ToString(), out m_skirtRadius);
        m_phoneParent = data["phoneParent"].ToString();
        // phoneData is parsed before interacionType, but the order of these steps does not change
        // the result.
        result &= TryParsePhoneData(data["phoneData"].ToString(), out m_phoneData);
        result &= int.TryParse(data["interacionType"].ToString(), out m_interacionType);
        CheckParseResult(result);

        //先缓存一份 由表格工具给出的id
        if (!id_Dic.ContainsKey(id))
        {
            id_Dic.Add(id, this);
        }
        else
        {
            // A duplicate id keeps the first sport and is only logged.
            LogMultipleIdInConfigErr();
        }

        if (!m_type_Dic.ContainsKey(type))
        {
            m_type_Dic.Add(type, new List<ConfigDataSport>() { this });
        }
        else
        {
            // Sports with the same type are appended in parse order.
            m_type_Dic[type].Add(this);
        }

        return result;
    }
}
