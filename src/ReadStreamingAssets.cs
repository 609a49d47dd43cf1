using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// Copies the bundled preset files from streaming assets into persistent storage, then announces
/// completion.
/// </summary>
public class ReadStreamingAssets : MonoBehaviour
{
    private string path_front;

    void Awake()
    {
        // The engine refuses the path query in a field initializer (the constructor), so it is read here.
        path_front = Application.streamingAssetsPath + "/";
        // Every file named here must exist in streaming assets; the list is the only record of
        // which presets are copied.
        List<string> fileNameList = new List<string>();
        fileNameList.Add("0.json");
        fileNameList.Add("elaine.json");
        fileNameList.Add("green.json");
        fileNameList.Add("lena.json");
        fileNameList.Add("orange.json");
        fileNameList.Add("carmodel.json");
        fileNameList.Add("carmodelnodress.json");
        fileNameList.Add("uniform.json");
        fileNameList.Add("null.json");
        fileNameList.Add("uniform3.json");
        fileNameList.Add("hiduki.json");
        fileNameList.Add("uniform4.json");
        fileNameList.Add("uniform5.json");
        fileNameList.Add("uniform6.json");


        // Runs as a coroutine so that reading the files does not block the first frames.
        StartCoroutine(ReadData(fileNameList));

    }

    void Update()
    {

    }

    /// <summary>
    /// Files are read one after another. The notification is sent only after the last file has been
    /// read, also when a read failed: FirstView waits for it, and a failed file keeps its earlier copy.
    /// </summary>
    IEnumerator ReadData(List<string> fileNameList)
    {

        for (int i = 0; i < fileNameList.Count; i++)
        {
            string path = path_front + fileNameList[i];
            // WWW is used because on some platforms streaming assets sit inside the package and
            // cannot be opened with File.
            WWW www = new WWW(path);
            yield return www;
            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
            string textString = www.text;

            // An existing file with the same name in persistent storage is overwritten every time
            // the app starts, unless the request failed: then the earlier copy stays.
            if (string.IsNullOrEmpty(www.error))
            {
                SaveJson(textString, fileNameList[i]);
            }
            www.Dispose();

            yield return new WaitForEndOfFrame();
        }
        Notification.Push(NotificationType.LoadStream, LoadStreamEvent.LoadStreamFinish);

    }

    private string JsonPath()
    {
        return Application.persistentDataPath + "/";
    }
    /// <summary>
    /// Writes data to fileName under persistent storage, replacing any existing contents.
    /// </summary>
    public void SaveJson(string data, string fileName)
    {
        if (!File.Exists(JsonPath() + fileName))//如果Json没有创建，先进性创建
        {
            File.Create(JsonPath() + fileName).Dispose();//创建该文件，并释放转到的所有资源
        }
        File.WriteAllText(JsonPath() + fileName, data);
        Debug.Log(fileName + "保存成功");
    }

}
