// Stand-in for Unity's PlayerPrefs: typed keys in memory, loaded lazily from and saved to playerprefs.json in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;   // int, float or string

        /// <summary>
        /// Unity keeps prefs in a platform store, such as the registry on Windows or a plist on
        /// macOS, and not in a JSON file under persistentDataPath.
        /// </summary>
        public static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                string file = FilePath;
                if (File.Exists(file))
                {
                    try
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(file));
                        foreach (var p in doc.RootElement.EnumerateObject())
                        {
                            var v = p.Value;
                            string type = v.GetProperty("type").GetString();
                            var val = v.GetProperty("value");
                            values[p.Name] = type == "int" ? val.GetInt32() : type == "float" ? (object)val.GetSingle() : val.GetString();
                        }
                    }
                    catch (Exception ex) { Debug.LogWarning("PlayerPrefs file unreadable: " + ex.Message); }
                }
                return values;
            }
        }

        // Forgets the in-memory values; the next access reads the file again.
        internal static void Forget() { values = null; }

        /// <summary>
        /// Unity's SetFloat, GetFloat and DeleteKey have no counterparts here, so a float value
        /// read from the file can't be read back through this class, and GetInt gives the default
        /// for it.
        /// </summary>
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            var vals = Values;
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (var p in vals)
                {
                    w.WriteStartObject(p.Key);
                    if (p.Value is int i) { w.WriteString("type", "int"); w.WriteNumber("value", i); }
                    else if (p.Value is float f) { w.WriteString("type", "float"); w.WriteNumber("value", f); }
                    else { w.WriteString("type", "string"); w.WriteString("value", (string)p.Value); }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            string file = FilePath, tmp = file + ".tmp";
            File.WriteAllBytes(tmp, stream.ToArray());
            File.Move(tmp, file, true);
        }
    }
}
