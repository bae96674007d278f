// Plain stand-in for the Unity engine's assets and services: Resources, TextAsset, JsonUtility, PlayerPrefs, Debug, Application, inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    /// <summary>
    /// Loads from the program's Resources folder (.json or .txt a TextAsset, an image a blank
    /// Texture2D, .physicsMaterial2D a PhysicsMaterial2D) and the prefabs the start program adds.
    /// </summary>
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly List<KeyValuePair<string, GameObject>> prefabs = new List<KeyValuePair<string, GameObject>>();

        /// <summary> Makes the object an asset at that path: it leaves the scene, and Instantiate copies it. </summary>
        public static void AddPrefab(string path, GameObject prefab)
        {
            foreach (Transform t in prefab.GetComponentsInChildren<Transform>())
            {
                t.gameObject.isAsset = true;
                Engine.objects.Remove(t.gameObject);
            }
            prefabs.Add(new KeyValuePair<string, GameObject>(path, prefab));
        }

        public static Object Load(string path)
        {
            KeyValuePair<string, GameObject> prefab = prefabs.Find(p => p.Key == path);
            if (prefab.Value != null) return prefab.Value;
            string dir = Path.Combine(root, Path.GetDirectoryName(path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : LoadFile(file);
        }

        public static T Load<T>(string path) where T : Object { return As<T>(Load(path)); }

        /// <summary> The prefabs under the folder in the order added, then its files by name. </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> all = new List<T>();
            foreach (KeyValuePair<string, GameObject> p in prefabs)
                if (p.Key.StartsWith(path + "/")) all.Add(As<T>(p.Value));
            string dir = Path.Combine(root, path);
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    all.Add(As<T>(LoadFile(file)));
            all.RemoveAll(a => a == null);
            return all.ToArray();
        }

        static T As<T>(Object o) where T : Object
        {
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(object)go.GetComponent(typeof(T));
            return o as T;
        }

        static Object LoadFile(string file)
        {
            Object asset;
            if (loaded.TryGetValue(file, out asset)) return asset;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".json" || ext == ".txt") asset = new TextAsset(File.ReadAllText(file));
            else if (ext == ".png" || ext == ".jpg") asset = new Texture2D();
            else if (ext == ".physicsmaterial2d") asset = new PhysicsMaterial2D();
            else return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            loaded[file] = asset;
            return asset;
        }
    }

    /// <summary> Over System.Text.Json, public fields included. </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }

        /// <summary> Sets each public field of the object that the text names. </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (FieldInfo field in objectToOverwrite.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    JsonElement value;
                    if (doc.RootElement.TryGetProperty(field.Name, out value))
                        field.SetValue(objectToOverwrite, value.Deserialize(field.FieldType, options));
                }
            }
        }
    }

    /// <summary> Kept in a file in Application.persistentDataPath, written on every change. </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                                                  : new Dictionary<string, string>();
                return prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return HasKey(key) ? int.Parse(Prefs[key]) : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return HasKey(key) ? Prefs[key] : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }
    }

    /// <summary> Prints to the console, rendering rich-text colour tags away as the editor's console does. </summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(Plain(message)); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + Plain(message)); }
        public static void LogException(Exception exception) { Console.WriteLine("EXCEPTION: " + exception); }

        static string Plain(object message) { return Regex.Replace(string.Empty + message, "</?color[^>]*>", string.Empty); }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }

        /// <summary> There is no browser: the address is printed. </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
