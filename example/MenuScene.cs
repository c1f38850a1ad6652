// The menu scene as the Unity scene file would hold it: the islands, the language selector, the
// blocker and the loading screen.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scene;

/// <summary>
/// Holds the menu's controller and panels after Build, for the host's commands.
/// </summary>
public class MenuScene
{
    public MenuController menu;
    public LanguageSelector language;
    public Blocker blocker;
    public LoadingScreen loading;

    public static MenuScene Build()
    {
        var s = new MenuScene();
        var root = new GameObject("Menu");
        root.SetActive(false);
        // The canvas sits under the inactive root, like everything else here.
        Transform ui = Ui<Canvas>("Canvas", root.transform).transform;

        var menu = s.menu = Go("MenuController", root.transform).AddComponent<MenuController>();
        // This is the same array instance that GameScene defines.
        menu.xp_to_lvl = GameScene.XpToLevel;
        // Three levels, one per island. The islands array below has the same length, 3.
        menu.island_levels = new[] { 1, 2, 4 };
        menu.islands = new LevelSelection[3];
        for (int i = 0; i < 3; i++)
        {
            var island = menu.islands[i] = Ui<LevelSelection>("Island" + (i + 1), ui);
            // Sprites Island1 to Island3.
            island.image = Image("Image", island.transform, "Island" + (i + 1));
            island.text = Text("Label", island.transform);
            island.button = island.gameObject.AddComponent<Button>();
            // The press reaches the island even while its button is locked.
            int index = i;
            var press = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown, callback = new EventTrigger.TriggerEvent() };
            press.callback.AddListener(data => s.menu.SelectIsland(index));
            island.gameObject.AddComponent<EventTrigger>().triggers.Add(press);
            // Only islands 2 and 3 get a lock image.
            if (i > 0) Image("Lock", island.transform, "Lock").gameObject.AddComponent<AnimationScript.LockFly>();
        }

        var lang = s.language = Ui<LanguageSelector>("Language", ui);
        lang.flag = Image("Flag", lang.transform);
        lang.lang_label = Text("Label", lang.transform);
        // Next adds 1 and Prev subtracts 1 from the language position.
        lang.next_button = Button("Next", lang.transform, () => s.language.SwitchLanguage(1)).transform;
        lang.prev_button = Button("Prev", lang.transform, () => s.language.SwitchLanguage(-1)).transform;
        Button("Confirm", lang.transform, () => s.language.Confirm());
        // Three entries, one for each language.
        lang.lagn_info_array = new[]
        {
            new LanguageSelector.LangInfo { flag = Sprite("FlagEn"), text = "English", lang = Languages.En },
            new LanguageSelector.LangInfo { flag = Sprite("FlagRu"), text = "Русский", lang = Languages.Ru },
            new LanguageSelector.LangInfo { flag = Sprite("FlagFr"), text = "Français", lang = Languages.Fr },
        };

        var blocker = s.blocker = menu.blocker = Ui<Blocker>("Blocker", ui);
        blocker.shadow = Image("Shadow", blocker.transform);
        blocker.window = Go("Window", blocker.transform, true).transform;
        blocker.level_label = Text("Label", blocker.window);
        Button("Close", blocker.window, () => s.blocker.Hide());
        // The blocker starts hidden. Its Close button calls Hide.
        blocker.gameObject.SetActive(false);

        var loading = s.loading = menu.loading_screen = Ui<LoadingScreen>("Loading", ui);
        loading.gameObject.AddComponent<CanvasGroup>();
        loading.fill_bar = Image("Fill", loading.transform);
        loading.tip_label = Text("Tip", loading.transform);
        loading.percent_label = Text("Percent", loading.transform);
        loading.tips = new[] { "Build a shelter before the night comes", "Keep an eye on your hunger", "Wolves hunt near the forest" };
        // The screen starts hidden, with three tips and tip_time set to 1.
        loading.tip_time = 1;
        loading.gameObject.SetActive(false);

        root.SetActive(true);
        return s;
    }
}
