// Stand-in for UnityEngine's Application, PlayerPrefs (in memory), Time, Debug, Resources, Input and
// the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName = "";

        /// <summary>There are no scene files: the level's name is taken and the scene emptied.</summary>
        public static void LoadLevel(string name)
        {
            // Unity would load the named scene's objects; here only the name is kept and every
            // object in the host's scene is destroyed, so the caller must build the new scene
            // itself.
            loadedLevelName = name;
            foreach (GameObject go in Host.scene.ToList()) Object.Destroy(go);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends, unlike Unity,
        /// which keeps them between runs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return prefs.TryGetValue(key, out object v) ? (float)v : defaultValue; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Time
    {
        public static float deltaTime, time, realtimeSinceStartup, timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path, Type type = null)
        {
            if (!loaded.ContainsKey(path))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file == null) return null;
                string kind = Path.GetExtension(file);
                loaded[path] = kind == ".prefab" ? BuildPrefab(Path.GetFileName(path), File.ReadAllLines(file))
                    : kind == ".png" ? new Texture2D { name = path } : (Object)new AudioClip { name = path };
            }
            return type == null || type.IsInstanceOfType(loaded[path]) ? loaded[path] : null;
        }

        /// <summary>
        /// Does nothing here, whereas Unity frees assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        /// <summary>
        /// A prefab file has a line per object: its path under the root ("." for the root), then
        /// tag=Tag and its components, each as Type or Type:field:!field to set bool fields true or false.
        /// </summary>
        static GameObject BuildPrefab(string name, string[] lines)
        {
            GameObject root = new GameObject(name, true);
            foreach (string line in lines.Where(l => l.Trim() != "" && !l.StartsWith("#")))
            {
                string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Transform t = root.transform;
                foreach (string part in tokens[0] == "." ? new string[0] : tokens[0].Split('/'))
                {
                    Transform child = t.Find(part);
                    if (child == null) { child = new GameObject(part, true).transform; child.parent = t; }
                    t = child;
                }
                foreach (string token in tokens.Skip(1))
                {
                    if (token.StartsWith("tag=")) { t.gameObject.tag = token.Substring(4); continue; }
                    string[] parts = token.Split(':');
                    Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(parts[0]) ?? a.GetType("UnityEngine." + parts[0])).First(x => x != null);
                    Component c = t.gameObject.AddComponent(type);
                    foreach (string field in parts.Skip(1)) type.GetField(field.TrimStart('!')).SetValue(c, !field.StartsWith("!"));
                }
            }
            return root;
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Ended }

    public static class Input
    {
        public static List<Touch> touches = new List<Touch>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

        /// <summary>The host presses a button: GetButtonDown is true for the next frame only.</summary>
        public static void Press(string buttonName) { pressed.Add(buttonName); }

        internal static void NextFrame() { down = pressed; pressed = new HashSet<string>(); }

        internal static void Clear() { touches.Clear(); axes.Clear(); pressed.Clear(); down.Clear(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored: unlike Unity, adding the component does not also add the required
        /// one.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
