// Stand-in for UnityEngine.PlayerPrefs: ints and strings by key, kept in PlayerPrefs.json next
// to the program (loaded on first use, written on every change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // One key holds one type; setting it with another type replaces it (as in Unity).
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store()
                        : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
            // Every change rewrites the whole file at once here; Unity keeps changes in memory and
            // writes them to disk only on Save or when the application quits.
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.Strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
        }
    }
}
