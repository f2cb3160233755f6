// Stand-in for the Unity engine: time, input, logging, resources and the application, written
// from what the game's scripts call and from ../shared/host.md.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Plain fields that Engine.Frame writes each frame; in Unity all of these but timeScale are
    /// read-only properties.
    /// </summary>
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1;
        public static float realtimeSinceStartup;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            return Engine.Resource(path, systemTypeInstance);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        F = 102,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        /// <summary>True in the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return Engine.keysDown.TryGetValue(key, out frame) && frame == Time.frameCount - 1;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int frame;
            return Engine.keysUp.TryGetValue(key, out frame) && frame == Time.frameCount - 1;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "GameData");

        /// <summary>
        /// Fixed false here, whereas Unity gives true while the game runs in the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>A folder that a host can point elsewhere.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        /// <summary>Follows the current UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !culture.Parent.Equals(CultureInfo.InvariantCulture))
                    culture = culture.Parent;
                SystemLanguage language;
                var name = culture.EnglishName.Replace(" ", "").Replace("(", "").Replace(")", "");
                return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>Writes a blank placeholder file: nothing is drawn.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
        }
    }
}
