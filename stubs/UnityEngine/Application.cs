// Stand-in for UnityEngine's Application, SystemInfo, PlayerPrefs, Debug and TextAsset (engine not rebuilt here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum SystemLanguage { English = 10 }

    public class Application
    {
        static string _persistent = Path.Combine(AppContext.BaseDirectory, "persistent");

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(_persistent); return _persistent; }
            // Unity's persistentDataPath is read-only. Here it can be set, and setting it empties
            // the PlayerPrefs cache, so the next read loads the file in the new folder.
            set { _persistent = value; PlayerPrefs._data = null; }
        }

        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");
        public static string dataPath => AppContext.BaseDirectory;
        public static string temporaryCachePath => Path.GetTempPath();
        public static string absoluteURL => "";
        public static string srcValue => "";
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isWebPlayer => false;
        public static bool isLoadingLevel => false;
        public static int levelCount => 1;
        public static int loadedLevel => 0;
        public static string loadedLevelName => "Main";
        public static bool runInBackground => false;
        public static int targetFrameRate => 30;
        public static string unityVersion => "4.7.2f1";
        public static bool webSecurityEnabled => false;
        public static string webSecurityHostUrl => "";
        /// <summary>
        /// These answers are fixed, so the game always sees an Android player outside the editor,
        /// in English.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        /// <summary>
        /// The address is only written to the console and nothing is opened, whereas Unity opens it
        /// in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("[Log] OpenURL " + url);
    }

    public class SystemInfo
    {
        public static string deviceModel => "Stand-in Device";
        public static string deviceName => "stand-in";
        public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
        public static int graphicsDeviceID => 0;
        public static string graphicsDeviceName => "None";
        public static string graphicsDeviceVendor => "None";
        public static int graphicsDeviceVendorID => 0;
        public static string graphicsDeviceVersion => "None";
        public static int graphicsMemorySize => 256;
        public static int graphicsPixelFillrate => 0;
        public static int graphicsShaderLevel => 20;
        public static string operatingSystem => "Android OS";
        public static int processorCount => 1;
        public static string processorType => "ARMv7";
        public static bool supportsImageEffects => false;
        public static bool supportsRenderTextures => false;
        public static bool supportsShadows => false;
        public static bool supportsVertexPrograms => true;
        public static int systemMemorySize => 1024;
    }

    public class PlayerPrefs
    {
        internal static Dictionary<string, object> _data;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Data
        {
            get
            {
                if (_data != null) return _data;
                _data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string v = Unesc(p[2]);
                        _data[Unesc(p[1])] = p[0] == "i" ? int.Parse(v) : v;
                    }
                return _data;
            }
        }

        static void Set(string key, object value)
        {
            Data[key] = value;
            var sb = new StringBuilder();
            foreach (var kv in _data)
                sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Esc(kv.Key)).Append('\t').Append(Esc(kv.Value.ToString())).Append('\n');
            // Every Set rewrites the whole file at once, whereas Unity's PlayerPrefs keeps changes
            // in memory until Save or quit.
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");

        static string Unesc(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c; }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
    }

    public class Debug
    {
        static string S(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Console.Out.WriteLine("[Log] " + S(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + S(message));
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + S(message));
        public static void LogException(Exception exception) => Engine.LogEx(exception);
    }

    public class TextAsset : Object
    {
        /// <summary>
        /// The text argument is dropped and there is no text property, whereas Unity's TextAsset
        /// keeps the string as its text.
        /// </summary>
        public TextAsset(string text) { }
    }
}
