using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the menu scene: numbers the islands and opens those the player's level reaches; a tap on
/// an open island loads the game, on a locked one it tells the level needed.
/// </summary>
public class MenuController : MonoBehaviour
{
    public LevelSelection[] islands;
    public int[] island_levels;
    public int[] xp_to_lvl;
    public Blocker blocker;
    public LoadingScreen loading_screen;
    public string game_scene = "Game";

    void Start()
    {
        StaticData.Load();
        int level = PlayerLevel(StaticData.XPOnStart);
        for (int i = 0; i < islands.Length; i++)
        {
            islands[i].SetValue(i + 1);
            islands[i].button.interactable = level >= island_levels[i];
        }
    }

    /// <summary>
    /// The level that total XP reaches through the xp_to_lvl table, as the player frame counts it.
    /// </summary>
    int PlayerLevel(int xp)
    {
        int level = 1;
        while (level <= xp_to_lvl.Length && xp >= xp_to_lvl[level - 1])
        {
            xp -= xp_to_lvl[level - 1];
            level++;
        }
        return level;
    }

    public void SelectIsland(int index)
    {
        if (!islands[index].Active)
        {
            blocker.SetLevel(island_levels[index]);
            blocker.Show();
            return;
        }
        loading_screen.Show(SceneManager.LoadSceneAsync(game_scene));
    }
}
