// The host's view of the screen: each line is something the player can see, printed when it changes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Collects named probes, each a function that reads something the player can see and returns it as
/// text, and prints a probe's line only when that text changes. Game and Menu each build a Watcher
/// for one scene by adding probes in a fixed order. The probes capture scene objects once and read
/// their live state on every Print. Print runs the probes in the order they were added, compares
/// each result with the last one kept in shown, and writes the changes to the console. A probe that
/// returns null, or throws, counts as nothing shown.
/// </summary>
public class Watcher
{
    /// <summary>
    /// This is a list rather than a dictionary so that lines print in the order the probes were
    /// added.
    /// </summary>
    readonly List<KeyValuePair<string, Func<string>>> probes = new List<KeyValuePair<string, Func<string>>>();
    /// <summary>
    /// Keeps the last value of each probe by name, null included, so a line that disappears and
    /// later comes back prints again.
    /// </summary>
    readonly Dictionary<string, string> shown = new Dictionary<string, string>();

    void Add(string name, Func<string> probe) => probes.Add(new KeyValuePair<string, Func<string>>(name, probe));

    /// <summary>Prints what changed since the last look, or everything when all is set.</summary>
    public void Print(bool all)
    {
        foreach (var p in probes)
        {
            string value;
            // A probe that throws, for example because an object it reads is gone, reads as hidden
            // instead of stopping the look.
            try { value = p.Value(); }
            catch (Exception) { value = null; }
            shown.TryGetValue(p.Key, out string before);
            // Null is never printed, and with all set every non-null line prints. For example,
            // with message "Hi" shown, then hidden, then "Hi" again: the first look prints it, the
            // second prints nothing and stores null, and the third prints it again.
            if (value != null && (all || value != before)) Console.WriteLine(p.Key + ": " + value);
            shown[p.Key] = value;
        }
    }

    /// <summary>
    /// Empty when the image is disabled or has no sprite, so a change of icon alone changes the
    /// line.
    /// </summary>
    static string Icon(Image image) => image.enabled && image.sprite != null ? " [" + image.sprite.name + "]" : "";
    /// <summary>
    /// Needs the item catalogue to be initialised, because ids are looked up at index id - 1.
    /// </summary>
    static string Name(int id) => IOCollection.GetInfo(id).io_name;
    /// <summary>
    /// Equal names merge in the order they first appear, so Stone, Stick, Stone gives "Stone x2,
    /// Stick".
    /// </summary>
    static string Counted(IEnumerable<string> names) => string.Join(", ", names.GroupBy(n => n).Select(x => x.Count() > 1 ? x.Key + " x" + x.Count() : x.Key));
    /// <summary>
    /// Invariant culture keeps a point as the decimal separator on any device; the default format
    /// rounds to a whole number, so 12.6 prints as 13.
    /// </summary>
    static string F(float v, string format = "0") => v.ToString(format, System.Globalization.CultureInfo.InvariantCulture);

    public static Watcher Game(GameScene g)
    {
        var w = new Watcher();
        MainController m = g.main;
        PlayerScript p = g.player;
        // Found once here; if there is none, the message probe throws on every look and so prints
        // nothing.
        var messages = UnityEngine.Object.FindObjectOfType<MessageQueue>();
        var tutor = m.tutorial.messager;
        w.Add("scene", () => SceneManager.GetActiveScene().name);
        // The xp label is appended only when it has text.
        w.Add("message", () => messages.group.alpha > 0 ? messages.label.text + Icon(messages.icon) + (messages.xp_label.text == "" ? "" : " " + messages.xp_label.text) : null);
        // An alpha above 0.05 counts as shown, so a nearly faded tutorial panel reads as hidden.
        w.Add("tutorial", () => tutor.group.alpha > 0.05f ? tutor.label.text + Icon(tutor.icon) : null);
        w.Add("level", () => m.player_frame.level_label.text + ", XP bar " + F(m.player_frame.xp_slider.fillAmount * 100) + "%, total XP " + m.total_xp + " (this try " + m.total_xp_this_try + ")");
        w.Add("hp", () => F(p.hp.CurrentValue) + "/" + F(p.hp.MaxValue) + (m.overlay.low_hp_overlay.gameObject.activeSelf ? ", low-HP overlay alpha " + F(m.overlay.low_hp_overlay.color.a, "0.00") : ""));
        // Hunger is rounded up to a multiple of 5 so that small drops print no new line: 41.2
        // becomes 9 fives, which is 45.
        w.Add("hunger", () => F(Mathf.CeilToInt(p.hunger.CurrentValue / 5) * 5) + "/" + F(p.hunger.MaxValue) + (m.player_frame.FoodIsLow ? " (low)" : ""));
        w.Add("backpack", () => Counted(p.backpack.GetContainer().Select(Name)) + (g.backpack.gameObject.activeSelf ? " (open)" : ""));
        w.Add("ammo", () => string.Join(", ", p.backpack.Ammo.Where(a => a.Value > 0).Select(a => Name(a.Key) + " " + a.Value)));
        w.Add("buttons", () => string.Join(", ", new[] { g.backpack.action_button1, g.backpack.action_button2 }.Where(b => b.gameObject.activeInHierarchy).Select(b => b.label.text)));
        // The icon and the ammo text are private fields of the player script, read by reflection.
        w.Add("hand", () => (p.EquipedItem.io_name ?? "bare hands") + Icon(Scene.Get<Image>(p, "eqipable_icon")) + " " + Scene.Get<Text>(p, "AmmoInfo").text);
        w.Add("marker", () => p.sprite_target.gameObject.activeSelf ? "shown at " + F(p.destiny.position.x, "0.#") + " " + F(p.destiny.position.z, "0.#") : "hidden");
        // While the player moves, only "walking" is reported, so the position prints once when the
        // player stops rather than on every look.
        w.Add("player", () => p.GetComponent<NavMeshAgent>().velocity.magnitude > 0 ? "walking" : "at " + F(p.transform.position.x, "0.#") + " " + F(p.transform.position.z, "0.#") + (p.Fighting ? ", fighting" : ""));
        w.Add("card", () => m.inter_controller.card.gameObject.activeSelf ? m.inter_controller.card.name.text + " " + F(m.inter_controller.card.fill.main_fill.fillAmount * 100) + "%" : "hidden");
        w.Add("loot", () => g.loot.gameObject.activeSelf ? g.loot.ovner_name.text + ": " + Counted(g.loot.GetContainer().Select(Name)) : "closed");
        w.Add("craft", () => g.craft.gameObject.activeSelf ? string.Join(", ", g.craft.craft_cards.Where(c => c.gameObject.activeSelf).Select(c => c.name.text + (c.EnableToCraft ? "" : " (can't)"))) : "closed");
        // Null while the lose screen is closed, so closing it prints nothing.
        w.Add("lose screen", () => g.death.gameObject.activeSelf ? g.death.hours_label.text + ", level " + g.death.level_label.text + ", XP " + g.death.xp_label.text + (g.death.double_up_button.activeSelf ? ", [Double XP]" : "") + (g.death.continue_button.activeSelf ? " [Continue]" : "") : null);
        w.Add("map button", () => g.map.map_button.gameObject.activeSelf ? "shown" : "hidden");
        w.Add("map", () => g.map_panel.activeSelf ? string.Join(", ", g.map.map_image.GetComponentsInChildren<Image>().Select(i => i.sprite.name + " at " + F(i.rectTransform.anchoredPosition.x) + " " + F(i.rectTransform.anchoredPosition.y))) : "closed");
        w.Add("time", () => m.time_controller.GameTime.H.ToString("00") + ":00, light " + F(m.time_controller.light.intensity, "0.0"));
        w.Add("weather", () => m.weather_controller.weatherState + ", fog " + F(RenderSettings.fogDensity, "0.000") + ", rain " + F(m.weather_controller.Rain.RainIntensity, "0.0"));
        // Null between flashes, so each flash prints one line as it appears.
        w.Add("lightning", () => m.weather_controller.lighting.ShineLight.gameObject.activeSelf ? "flash" : null);
        // A clip played again right after itself gives the same text and so no new line.
        w.Add("sound", () => g.sounder.source.lastPlayedClip?.name);
        w.Add("geiger", () => g.radiation.gameObject.activeSelf ? "source on, volume " + F(g.radiation.audioGeiger.volume, "0.0") : "source off");
        w.Add("camera", () => "zoom " + F(g.zoom.zoom_value, "0.00") + ", height " + F(g.zoom.transform.position.y, "0.0"));
        w.Add("joystick", () => "horizontal " + F(CrossPlatformInputManager.GetAxis("Horizontal"), "0.00") + ", vertical " + F(CrossPlatformInputManager.GetAxis("Vertical"), "0.00"));
        w.Add("music panel", () => F(g.music.upper.fillAmount, "0.0"));
        // Enemies are searched for on every look, and distances round to whole metres.
        w.Add("enemies", () => string.Join(", ", UnityEngine.Object.FindObjectsOfType<Enemy>().Select(e => e.Name + " " + F(e.current_hp) + "/" + F(e.max_hp) + " at " + F(Vector3.Distance(e.transform.position, p.transform.position)) + " m")));
        w.Add("bullets", () => string.Join(", ", UnityEngine.Object.FindObjectsOfType<BaseBullet>().Select(b => b.GetType().Name
            + (b is SimpleBullet s ? " tracer " + F(s.bulletPath.GetPosition(0).x) + " " + F(s.bulletPath.GetPosition(0).z) + " to " + F(s.bulletPath.GetPosition(1).x) + " " + F(s.bulletPath.GetPosition(1).z) : "")
            + (b is RocketBullet r && r.rocket.rend.enabled ? " at " + F(r.rocket.transform.position.x) + " " + F(r.rocket.transform.position.z) : ""))));
        // Instantiated copies carry "(Clone)" in their names, which is removed here so copies of
        // one prefab count together; bubble names are used as they stand.
        w.Add("highlights", () => Counted(UnityEngine.Object.FindObjectsOfType<HighlightScript>().Select(h => h.name.Replace("(Clone)", "") + " (outline)")
            .Concat(UnityEngine.Object.FindObjectsOfType<BubbleHighlight>().Select(h => h.name + " (bubble)"))));
        // Only selectable objects are listed, counted by item name.
        w.Add("world", () => Counted(IOCollection.AllInteractableObjectsOnScene.Where(i => i.is_selectable).Select(i => i.io_name)));
        return w;
    }

    /// <summary>
    /// Builds the menu scene's probes the same way as Game: the scene, the islands with locked ones
    /// marked, the language, the blocker and the loading screen.
    /// </summary>
    public static Watcher Menu(MenuScene s)
    {
        var w = new Watcher();
        w.Add("scene", () => SceneManager.GetActiveScene().name);
        w.Add("islands", () => string.Join(", ", s.menu.islands.Select(i => i.text.text + (i.Active ? "" : " (locked)"))));
        w.Add("language", () => s.language.lang_label.text + " [" + s.language.flag.sprite.name + "]");
        w.Add("blocker", () => s.blocker.gameObject.activeSelf ? s.blocker.level_label.text : "hidden");
        w.Add("loading", () => s.loading.gameObject.activeSelf ? s.loading.percent_label.text + ", tip: " + s.loading.tip_label.text : "hidden");
        return w;
    }
}
