/*
 * Keeps progress between tries in two static fields and mirrors them in PlayerPrefs: Load reads
 * the total XP and the JSON of LevelData, and Save writes both and flushes them to disk, first
 * copying the felled tree IDs from TreeLoader when its list exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What is kept between tries, through PlayerPrefs: the total XP and the felled trees.
/// </summary>
public static class StaticData
{
    [Serializable]
    public class LevelData
    {
        public List<int> destroyed_trees = new List<int>();
    }

    public static int XPOnStart;
    public static LevelData level_data = new LevelData();

    public static void Load()
    {
        XPOnStart = PlayerPrefs.GetInt("XPOnStart", 0);
        level_data = JsonUtility.FromJson<LevelData>(PlayerPrefs.GetString("level_data", "{}"));
    }

    public static void Save()
    {
        if (TreeLoader.destroyed_trees != null)
            level_data.destroyed_trees = TreeLoader.DestroyedTreesIDs;
        PlayerPrefs.SetInt("XPOnStart", XPOnStart);
        PlayerPrefs.SetString("level_data", JsonUtility.ToJson(level_data));
        PlayerPrefs.Save();
    }
}
