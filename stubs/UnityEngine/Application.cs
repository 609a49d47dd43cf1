// Stand-in for Unity's Application, SystemInfo and the clipboard (GUIUtility, TextEditor): data folders, quit, a per-data-folder device id.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        // $GAME_DATA_DIR when set (read at each access), else ~/.fitness-game; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fitness-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // Saves PlayerPrefs and asks the player to end.
        public static void Quit()
        {
            PlayerPrefs.Save();
            EngineLoop.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        // A GUID kept in the data folder: fixed for that folder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (File.Exists(file)) { string id = File.ReadAllText(file).Trim(); if (id.Length > 0) return id; }
                string nid = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, nid);
                return nid;
            }
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        public string text = "";
        int selectStart, selectEnd;
        public void SelectAll() { selectStart = 0; selectEnd = text == null ? 0 : text.Length; }
        // Copies the selection (all of `text` when nothing was selected) to the clipboard.
        public void Copy()
        {
            string t = text ?? "";
            int a = Math.Min(selectStart, t.Length), b = Math.Min(selectEnd, t.Length);
            GUIUtility.systemCopyBuffer = b > a ? t.Substring(a, b - a) : t;
        }
    }
}
