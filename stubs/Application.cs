// Stand-in for the Unity engine's static services: Application, Time, Input, PlayerPrefs,
// JsonUtility, SceneManager and the Inspector attributes. PlayerPrefs live in a file beside the
// persistent data folder; scene loads are run by Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get { return Path.Combine(Engine.dataFolder, "persistent"); } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return Engine.running; } }
        public static int loadedLevel { get { return Engine.activeScene.buildIndex; } }
        public static bool isLoadingLevel { get { return Engine.isLoading; } }

        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

        public static void LoadLevel(int index) { Engine.LoadLater(index); }
        public static void LoadLevel(string name) { Engine.LoadLater(Engine.SceneIndex(name)); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadAsync(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadAsync(Engine.SceneIndex(name)); }
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return Engine.time; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static Vector3 position;
        internal static bool down, up;
        internal static KeyCode keyDown, keyUp;

        public static Vector3 mousePosition { get { return position; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
        public static bool GetKeyUp(KeyCode key) { return keyUp == key; }

        internal static void EndFrame()
        {
            down = up = false;
            keyDown = keyUp = KeyCode.None;
        }

        internal static void Clear()
        {
            EndFrame();
            position = Vector3.zero;
        }
    }

    /// <summary>Ints, floats and strings kept in "playerprefs.json" beside the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();

        static string file { get { return Path.Combine(Engine.dataFolder, "playerprefs.json"); } }

        internal static void Load()
        {
            store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        }

        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(store)); }

        static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
        {
            T value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(store.ints, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(store.floats, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(store.strings, key, defaultValue); }
        public static void SetInt(string key, int value) { store.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { store.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { store.strings[key] = value; Save(); }
    }

    /// <summary>JSON over an object's public fields.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                fields[f.Name] = f.GetValue(obj);
            return JsonSerializer.Serialize(fields, options);
        }

        /// <summary>Empty or invalid text gives null.</summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                        return default(T);
                    object obj = RuntimeHelpers.GetUninitializedObject(typeof(T));
                    foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        JsonElement e;
                        if (doc.RootElement.TryGetProperty(f.Name, out e))
                            f.SetValue(obj, e.Deserialize(f.FieldType, options));
                    }
                    return (T)obj;
                }
            }
            catch (JsonException)
            {
                return default(T);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type;
        public RequireComponent(Type type) { m_Type = type; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.AllObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray();
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void ClearListeners() { sceneLoaded = null; }

        internal static void RaiseLoaded(Scene scene)
        {
            if (sceneLoaded != null)
                sceneLoaded(scene, LoadSceneMode.Single);
        }

        public static Scene GetActiveScene() { return Engine.activeScene; }

        public static void LoadScene(string name) { Engine.LoadLater(Engine.SceneIndex(name)); }
        public static void LoadScene(int index) { Engine.LoadLater(index); }

        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Engine.LoadAsync(index);
        }
    }
}
