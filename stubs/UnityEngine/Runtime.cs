// Stand-in for Unity's runtime services: Time, Input, Screen, Resources, PlayerPrefs, Application, Debug,
// the script attributes, KeyCode and the coroutine yield types.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.s_Time; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only two key codes exist in this stub, each with the value Unity gives it.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        Menu = 319,
    }

    public static class Input
    {
        internal static Vector3 s_Acceleration, s_MousePosition;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static bool s_MouseDown, s_MouseUp;

        public static Vector3 acceleration { get { return s_Acceleration; } }
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
        /// <summary>
        /// Only the left button (0) is tracked, so any other button index always gives false here,
        /// unlike Unity, which reports each mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

        internal static void EndFrame()
        {
            s_Keys.Clear();
            s_MouseDown = s_MouseUp = false;
        }

        internal static void Reset()
        {
            EndFrame();
            s_Acceleration = s_MousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 800 by 480 unless the engine core sets them, while Unity reports the actual
        /// window size.
        /// </summary>
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 480;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>What Engine.AddResource registered, else Resources/path.xml beside the program as a TextAsset.</summary>
        public static Object Load(string path)
        {
            object asset = Engine.LoadResource(path);
            if (asset != null) return (Object)asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }

        public static Object Load(string path, Type type)
        {
            Object asset = Load(path);
            return asset != null && type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>Kept in memory and written through to PlayerPrefs.txt beside the program.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string FilePath { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return s_Values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            // Ints are kept as text, so GetInt also returns a value stored by SetString when it
            // parses as an integer, whereas Unity keeps string and int prefs apart and gives the
            // default.
            return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void DeleteAll()
        {
            s_Values = new Dictionary<string, string>();
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("application quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Only prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadLevelAsync(index); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Func<bool> m_Done;
        internal Coroutine(Func<bool> done) { m_Done = done; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        internal void Finish()
        {
            progress = 1f;
            isDone = true;
        }
    }
}
