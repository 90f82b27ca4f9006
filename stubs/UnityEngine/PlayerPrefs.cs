// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in one JSON file beside the program, so that a
// restart sees what was saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        private static Store store;

        private static Store Current
        {
            get
            {
                if (store == null)
                {
                    Reload();
                }
                return store;
            }
        }

        internal static void Reload()
        {
            store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Current.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Current.floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Current.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Current.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Current.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Current.strings[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Current.ints.ContainsKey(key) || Current.floats.ContainsKey(key) || Current.strings.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        /// <summary>
        /// Writes every key to disk; what is not saved is lost on a restart.
        /// </summary>
        public static void Save()
        {
            // Unity also writes prefs to disk on application quit; nothing here does, so only Save
            // and DeleteAll persist anything.
            File.WriteAllText(path, JsonSerializer.Serialize(Current, options));
        }

        private static void Remove(string key)
        {
            Current.ints.Remove(key);
            Current.floats.Remove(key);
            Current.strings.Remove(key);
        }
    }
}
