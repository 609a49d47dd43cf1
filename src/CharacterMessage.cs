/*
 * Saves and loads a character's body and head shape settings as a JSON file named after the
 * character. On Start it takes the name from CharacterManager, finds the ModifyBody component on
 * this object and a ModifyHead on it or a child, and then reads the file if one exists. Reading
 * parses the file into the nested JsonData and copies its values into those two components by
 * matching public field names through reflection. Saving copies the values the other way first and
 * then writes the file. Both components must be found before any copy runs, because each direction
 * reads or writes them.
 */
using UnityEngine;
using System.IO;
using System.Reflection;

public class CharacterMessage : MonoBehaviour
{

    /// <summary>
    /// Set in Start from CharacterManager.instance, so any value typed in the inspector is replaced
    /// before a path is built; it becomes the file name.
    /// </summary>
    public string characterName;
    /// <summary>
    /// Holds the values being saved or loaded and starts with every field at its declared default;
    /// ReadJson swaps in a whole new object parsed from the file.
    /// </summary>
    JsonData jsondata = new JsonData();

    /// <summary>
    /// API设定调用ModifyBody的实例
    /// </summary>
    ModifyBody modifyBodyInstance;
    /// <summary>
    /// Found with GetComponentInChildren, so the first ModifyHead on this object or any of its
    /// children is the one read and written.
    /// </summary>
    ModifyHead modifyHeadInstance;
    private void Start()
    {
        characterName = CharacterManager.instance.characterName;
        modifyBodyInstance = GetComponent<ModifyBody>();
        modifyHeadInstance = GetComponentInChildren<ModifyHead>();
        // Runs after both components are looked up, because a successful read immediately writes
        // into them.
        InitJsonData();
    }
    private void Update()
    {

    }
    string JsonPath()
    {
        // Builds the per-character path under Unity's persistent data folder; for characterName
        // "hero" it gives <persistentDataPath>/hero.json.
        return Application.persistentDataPath + "/" + characterName + ".json";

    }
    /// <summary>
    /// 写入文件到Json
    /// </summary>
    [ContextMenu("SaveJson")]
    public void SaveJson()
    {

        if (!File.Exists(JsonPath()))
        {
            // File.Create returns an open stream, and disposing it at once releases the handle so
            // WriteAllText below can open the same file.
            File.Create(JsonPath()).Dispose();
        }
        // Pulls the current component values into jsondata first, so the file reflects what is on
        // the character now rather than what was last read.
        InstantToData();
        // The true argument pretty-prints with indentation; WriteAllText then replaces any earlier
        // contents of the file in full.
        string json = JsonUtility.ToJson(jsondata, true);
        File.WriteAllText(JsonPath(), json);
        Debug.Log("保存成功");
    }

    void InitJsonData()
    {
        ReadJson();
    }
    /// <summary>
    /// 解析Json到Data类中 
    /// </summary>
    [ContextMenu("ReadJson")]
    public void ReadJson()
    {
        if (!File.Exists(JsonPath()))
        {
            Debug.LogWarning("读取的文件不存在！");
            // With no file the method returns before touching jsondata or the components, so both
            // keep their current values; a later SaveJson creates the file.
            return;
        }
        string text = File.ReadAllText(JsonPath());
        // Replaces jsondata with a new object built from the text; the components are updated only
        // after this parse succeeds.
        jsondata = JsonUtility.FromJson<JsonData>(text);
        DataToInstant();
    }
    /// <summary>
    /// 参数匹配将Json中的Data加载到 身体、头部的设置数据中
    /// </summary>

    [ContextMenu("DataToInstant")]
    public void DataToInstant()
    {
        // GetFields lists public fields only. Each BodyData field is written into the ModifyBody
        // field with the same name, and a field present on only one side is skipped; a same-named
        // target must accept the source value's type or FieldInfo.SetValue throws.
        FieldInfo[] bodyDataFields = typeof(BodyData).GetFields();
        FieldInfo[] targetFields = typeof(ModifyBody).GetFields();


        foreach (FieldInfo sourceField in bodyDataFields)
        {
            object value = sourceField.GetValue(jsondata.bodyData);
            foreach (FieldInfo targetField in targetFields)
            {
                if (sourceField.Name == targetField.Name)
                {
                    targetField.SetValue(modifyBodyInstance, value);
                }
            }
        }

        // The same name-matching pass for the head, from HeadData into the ModifyHead instance.
        FieldInfo[] headDataFields = typeof(HeadData).GetFields();
        targetFields = typeof(ModifyHead).GetFields();
        foreach (FieldInfo sourceField in headDataFields)
        {
            object value = sourceField.GetValue(jsondata.headData);
            foreach (FieldInfo targetField in targetFields)
            {
                if (sourceField.Name == targetField.Name)
                {
                    targetField.SetValue(modifyHeadInstance, value);
                }
            }
        }

    }
    /// <summary>
    ///  参数匹配 将身体、头部的设置数据中的数据,加载到Json
    /// </summary>
    [ContextMenu("InstantToData")]
    public void InstantToData()
    {
        // Mirror of DataToInstant: reads public fields from the live ModifyBody and ModifyHead and
        // writes them into the same-named fields of bodyData and headData, leaving data fields
        // with no counterpart at their previous values.
        FieldInfo[] modifyBodyFields = typeof(ModifyBody).GetFields();
        FieldInfo[] targetFields = typeof(BodyData).GetFields();


        foreach (FieldInfo sourceField in modifyBodyFields)
        {
            object value = sourceField.GetValue(modifyBodyInstance);
            foreach (FieldInfo targetField in targetFields)
            {
                if (sourceField.Name == targetField.Name)
                {
                    targetField.SetValue(jsondata.bodyData, value);
                }
            }
        }

        FieldInfo[] modifyHeadFields = typeof(ModifyHead).GetFields();
        targetFields = typeof(HeadData).GetFields();
        foreach (FieldInfo sourceField in modifyHeadFields)
        {
            object value = sourceField.GetValue(modifyHeadInstance);
            foreach (FieldInfo targetField in targetFields)
            {
                if (sourceField.Name == targetField.Name)
                {
                    targetField.SetValue(jsondata.headData, value);
                }
            }
        }
    }

    /// <summary>
    /// Top-level object handed to JsonUtility; its two members become the "bodyData" and "headData"
    /// objects in the file.
    /// </summary>
    public class JsonData
    {
        public BodyData bodyData = new BodyData();
        public HeadData headData = new HeadData();
    }
    /// <summary>
    /// Serializable, so JsonUtility writes its fields as a nested object; the initial values are
    /// what gets saved for any field that ModifyBody does not have.
    /// </summary>
    [System.Serializable]
    public class BodyData
    {
        public int Height = 30;
        public int HeadSize = 50;
        public int NeckWidth = 50;
        public int NeckThikness = 50;
        public int NeckHeight = 22;
        public int TrapeziusSize = 50;
        public int BreastSize = 25;
        public int UpperTorsoWidth = 50;
        public int LowerTorsoWidth = 50;
        public int UpperHipWidth = 50;
        public int LowerHipWidth = 50;
        public int ButtThikness = 40;
        public int ButtHeight = 40;
        public int ButtWidth = 40;
        public int ButtAngle = 33;
        public int KneePositionY = 50;
        public int CrotchPositionY = 50;
        public int BreastSpacing = 50;
        public int BreastAngle = 50;
    }
    [System.Serializable]
    public class HeadData
    {
        /// <summary>
        /// The only head field without an initializer, so it starts at 0 while most others start at
        /// 50.
        /// </summary>
        public int LowerJawProtrusion;   //颚向前
        public int OverallWidth = 50;  //脸部宽度
        public int UpperFaceRrotrusion = 50;  //上半脸蛋微凸 
        public int FaceLenth = 50;  //脸长 
        public int UppweHeadSize = 50; //额头大小
        public int LowerFaceRrotrusion = 50; //下半脸微微凸起
        public int LowerFaceWidth = 50; //下半脸蛋宽度 
        public int UpperEyelidShape1 = 66; // 上眼睑形状1
        public int UpperEyelidShape2 = 66; // 上眼睑形状2
        public int UpperEyelidShape3 = 66; // 上眼睑形状3
        public int LowerEyelidShape1 = 33; // 下眼睑形状1
        public int LowerEyelidShape2 = 33; // 下眼睑形状2
        public int LowerEyelidShape3 = 33; // 下眼睑形状3
        public int InEyelidY = 50;          //下内眼睑
        public int OutEyelidX = 50;         //外眼睑1
        public int OutEyelidY = 50;         //外眼睑2
        public int EyeHeight = 50;         //眼睑尺寸
        public int EyeWidth = 50;          //眼睛宽度 
        public int EyeAngle = 25;          //眼睛旋转
        public int EyePositionX = 50;      //眼睛远近
        public int EyePositionY = 50;       //眼睛垂直
        public int EyePositionZ = 50;       //眼睛左右
        public int NoseAllPositionZ = 50;     //鼻子拖斜
        public int NoseSize = 25;             //鼻子大小
        public int NosePositionY = 50;        //鼻子位置
        public int BridgeHeight = 25;         //鼻尖高度
        public int BridgePositionY = 50;       //鼻尖位置
        public int BridgeAngle = 10;          //鼻子下俯
        public int LowerJawPosition = 50;    //颚角
        public int JawPositionY = 50;        //下颔角大小
        public int JawWidth = 50;            //下颔宽度
        public int JawProtrusion = 50;       //下颔向前
        public int ChinPositionY = 50;      //下巴垂直
        public int ChinProtrusion = 50;     // 下巴向前
        public int ChinWidth = 1;           //下巴大小
        public int EyebrowPositionY = 50;           //眉毛垂直
        public int EyebrowPositionZ = 1;            // 眉毛左右
        public int EyebrowAngle = 50;               // 眉毛旋转
        public int EyebrowShapeInner = 1;       //内侧眉毛形状
        public int EyebrowShapeOuter = 1;       //外侧侧眉毛形状

    }

}
