/*
 * Keeps one JsonTestData object and saves it to, or loads it from, JsonTest.json under the
 * persistent data path. Awake registers the static instance, creates empty lists, and then loads
 * the file, which replaces the whole object when the file exists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;


public class JsonTest : MonoBehaviour
{
    public JsonTestData JsonTestData = new JsonTestData();
    public PlayerMessage ActivePlayerMessage = new PlayerMessage();
    /// <summary>
    /// Set in Awake, so it reads null before any JsonTest has woken. If there is more than one
    /// JsonTest, it points to the last one that woke.
    /// </summary>
    static JsonTest m_instance;
    public static JsonTest instance
    {
        get
        {
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
        InitJsonTestData();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Json存储地址
    /// </summary>
    string JsonPath()
    {
        return Application.persistentDataPath + "/JsonTest.json";
    }

    /// <summary>
    /// 保存json
    /// </summary>
    public void SaveJson()
    {
        if (!File.Exists(JsonPath()))
        {
            // Disposing releases the handle left open by File.Create before WriteAllText opens the
            // file.
            File.Create(JsonPath()).Dispose ();
        }      

        // The true argument writes indented JSON.
        string json = JsonUtility.ToJson(JsonTestData, true);
        File.WriteAllText(JsonPath(), json);

        Debug.Log("保存成功");
    }

    void InitJsonTestData()
    {
        // These empty lists survive only when no file exists. Otherwise ReadJson replaces
        // JsonTestData with the deserialized object.
        JsonTestData.lsPlayerMessage = new List<PlayerMessage>();
        JsonTestData.lsMessageStruct = new List<MessageStruct>();
        JsonTestData.lsTaskMessage = new List<TaskMessage>();

        ReadJson();
    }


    /// <summary>
    /// 读取JSON
    /// </summary>
    public void ReadJson()
    {
        if (!File.Exists(JsonPath()))
        {
            Debug.LogError("读取的文件不存在！");
            return;
        }

        string json = File.ReadAllText(JsonPath());
        // Replaces the object rather than merging into it, so references held to the old
        // JsonTestData stop tracking it.
        JsonTestData = JsonUtility.FromJson<JsonTestData>(json);


        Debug.Log("玩家数量:" + JsonTestData.lsPlayerMessage.Count);
        for (int i = 0; i < JsonTestData.lsPlayerMessage.Count; i++)
        {
            Debug.Log(JsonTestData.lsPlayerMessage[i].PlayerId);
            Debug.Log(JsonTestData.lsPlayerMessage[i].PlayerName);
            // Logs the id and name of each player's equipment, one line per field.
            for (int j = 0; j < JsonTestData.lsPlayerMessage[i].PlayerEquip.Count; j++)
            {
                Debug.Log(JsonTestData.lsPlayerMessage[i].PlayerEquip[j].EquipId);
                Debug.Log(JsonTestData.lsPlayerMessage[i].PlayerEquip[j].EquipName);
            }
        }
    }

}
