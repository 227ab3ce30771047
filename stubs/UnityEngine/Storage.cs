// A stand-in for the Unity engine, not Unity itself: PlayerPrefs kept in memory, JsonUtility for
// plain structs of public fields, and SceneManager's active scene by name (no scene files exist).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Only public fields are written and read, whereas Unity's JsonUtility also covers private
        /// fields marked [SerializeField].
        /// </summary>
        static FieldInfo[] Fields(Type type) => type.GetFields(BindingFlags.Instance | BindingFlags.Public);

        /// <summary>The object's public fields as a JSON object, e.g. {"x":1.5,"y":-2}.</summary>
        public static string ToJson(object obj) => "{" + string.Join(",", Fields(obj.GetType()).Select(field =>
            JsonSerializer.Serialize(field.Name) + ":" + JsonSerializer.Serialize(field.GetValue(obj), field.FieldType))) + "}";

        public static T FromJson<T>(string json)
        {
            object result = Activator.CreateInstance(typeof(T));
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (FieldInfo field in Fields(typeof(T)))
                {
                    if (document.RootElement.TryGetProperty(field.Name, out JsonElement element))
                        field.SetValue(result, element.Deserialize(field.FieldType));
                }
            }
            return (T)result;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// LoadScene replaces this at once, whereas Unity's LoadScene finishes loading in the next
        /// frame.
        /// </summary>
        static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>Makes the named scene the active one.</summary>
        public static void LoadScene(string sceneName) => active = new Scene { name = sceneName };
    }
}
