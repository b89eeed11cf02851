/*
 * Stand-in for the Unity engine (not Unity itself): Resources (text files from the Resources
 * folder beside the program, and the assets that the start registered), JsonUtility, PlayerPrefs
 * kept in one file, the system language and the log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }

        public override string ToString() => text;
    }

    public static class Resources
    {
        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Engine.assets.TryGetValue(path, out Object registered) ? registered : LoadText(Path.Combine(Folder, path + ".*"));
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static Object[] LoadAll(string path)
        {
            string folder = Path.Combine(Folder, path);
            Dictionary<string, Object> found = Engine.assets.Where(a => a.Key.StartsWith(path)).ToDictionary(a => a.Key, a => a.Value);
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder)) found.TryAdd(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file), LoadText(file));
            return found.Values.ToArray();
        }

        // A file of any extension under that name is a TextAsset, as Unity imports text files.
        static Object LoadText(string pattern)
        {
            string folder = Path.GetDirectoryName(pattern);
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(pattern)).FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// Kept in the JSON file that the environment variable PLAYERPREFS names, by default
    /// PlayerPrefs.json in the user's local application data; every change is written at once.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs.json");

        static Dictionary<string, int> Values => values = values ?? (File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>());

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>The languages that the game names, and Unknown for the others.</summary>
    public enum SystemLanguage { Arabic, Chinese, English, French, German, Italian, Russian, Spanish, Unknown }

    public static class Application
    {
        /// <summary>From the current UI culture's language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
                return Enum.TryParse(language, out SystemLanguage found) ? found : SystemLanguage.Unknown;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);

        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}
