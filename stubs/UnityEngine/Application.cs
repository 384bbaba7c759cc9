// Stand-in for Unity's Application, Debug, LayerMask and PlayerPrefs. OpenURL and Quit are printed;
// the log goes to the console; layer names come from ProjectSettings/TagManager.asset; PlayerPrefs
// are kept in one JSON file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10
    }

    public enum LogType
    {
        Error = 0,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Always reports Android and English, whatever machine it runs on, where Unity reports the
        /// platform and language the player really runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Gives the project's Assets folder, as the Unity Editor does, even though platform
        /// reports Android.
        /// </summary>
        public static string dataPath
        {
            get { return Path.Combine(Engine.ProjectPath, "Assets"); }
        }

        public static string persistentDataPath
        {
            get { return Engine.PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-game-host"); }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        internal static void Write(string message, string stackTrace, LogType type)
        {
            Console.WriteLine(message);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Write(Convert.ToString(message), string.Empty, LogType.Log);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            // The condition passed to logMessageReceived carries an "Error: " prefix here, while
            // Unity hands listeners the logged message alone.
            Application.Write("Error: " + message, string.Empty, LogType.Error);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Application.Write(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace, exception.StackTrace, LogType.Exception);
        }
    }

    public static class LayerMask
    {
        private static List<string> names;

        public static int NameToLayer(string layerName)
        {
            if (names == null)
            {
                names = new List<string>();
                bool inLayers = false;
                foreach (string line in File.ReadAllLines(Path.Combine(Engine.ProjectPath, "ProjectSettings", "TagManager.asset")))
                {
                    if (line.Trim() == "layers:")
                    {
                        inLayers = true;
                    }
                    else if (inLayers && line.TrimStart().StartsWith("-"))
                    {
                        names.Add(line.TrimStart().Substring(1).Trim());
                    }
                    else if (inLayers)
                    {
                        break;
                    }
                }
            }
            return names.IndexOf(layerName);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }
}
