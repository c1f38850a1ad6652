// The host: stands in for the Unity player. It builds the scene that is loaded, runs its frames,
// turns typed commands into the taps and button presses the scene wires, and prints what the
// screen shows as it changes. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives the built scenes from lines typed on standard input, one command per line.
/// </summary>
public static class Program
{
    /// <summary>
    /// 30 frames per second.
    /// </summary>
    public const float Frame = 1f / 30f;

    public static GameScene game;
    public static MenuScene menu;
    static Watcher watcher;

    /// <summary>
    /// The sceneLoaded handler is added before LoadScene, so loading builds the scene through Load.
    /// A first argument of "menu" picks Menu, and anything else picks Game. Step(1) then runs one
    /// frame and prints the screen.
    /// </summary>
    public static int Main(string[] args)
    {
        SceneManager.sceneLoaded += (scene, mode) => Load(scene.name);
        SceneManager.LoadScene(args.Length > 0 && args[0] == "menu" ? "Menu" : "Game");
        Step(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Empty lines and lines starting with # are skipped without being echoed.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            // quit is echoed before the loop ends.
            if (words[0] == "quit") break;
            try
            {
                // Any exception from a command prints its message after "!", and the loop reads
                // the next line.
                if (game != null) GameCommand(words);
                else MenuCommand(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
        return 0;
    }

    public static void Load(string name)
    {
        // Both references are cleared, so exactly one scene is set afterwards. Any name other than
        // "Game" builds the menu.
        game = null;
        menu = null;
        if (name == "Game")
        {
            game = GameScene.Build();
            watcher = Watcher.Game(game);
        }
        else
        {
            menu = MenuScene.Build();
            watcher = Watcher.Menu(menu);
        }
    }

    /// <summary>Runs frames, looking at the screen every quarter of a second.</summary>
    static void Step(int frames)
    {
        // Eight frames make about 0.267 s. Step(60) prints at frames 8, 16 … 56 and then at 60,
        // eight prints in all.
        for (int i = 1; i <= frames; i++)
        {
            Engine.Step(Frame);
            if (i % 8 == 0 || i == frames) watcher.Print(false);
        }
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" works in any locale. "2" gives 60 frames and
    /// "0.5" gives 15.
    /// </summary>
    static int Seconds(string s) => (int)Math.Round(float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) / Frame);

    static void MenuCommand(string[] w)
    {
        switch (w[0])
        {
            case "next": Press(menu.language.next_button); break;
            case "prev": Press(menu.language.prev_button); break;
            case "confirm": Press(menu.language.transform.Find("Confirm")); break;
            case "island": Island(int.Parse(w[1])); break;
            case "close": Press(menu.blocker.window.Find("Close")); break;
            // wait and look return before the trailing Step(1). Every other command runs one frame
            // so its effect shows.
            case "wait": Step(Seconds(w[1])); return;
            case "look": watcher.Print(true); return;
            default: Console.WriteLine("! commands: next, prev, confirm, island N, close, wait S, look, quit"); return;
        }
        Step(1);
    }

    /// <summary>A finger on an island: its EventTrigger gets the press.</summary>
    public static void Island(int number)
    {
        // Numbers run from 1 to 3. The event has no EventSystem behind it.
        menu.menu.islands[number - 1].GetComponent<EventTrigger>().OnPointerDown(new PointerEventData(null));
    }

    /// <summary>A finger on a button: only a shown, interactable button whose image is on answers.</summary>
    public static bool Press(Component c)
    {
        // With no Button on the object, button is null and the check below throws. Main catches
        // it.
        var button = c.GetComponent<UnityEngine.UI.Button>();
        var image = c.GetComponent<UnityEngine.UI.Graphic>();
        // A hidden object, a button that isn't interactable, or a disabled Graphic on the pressed
        // object each refuse the press. A cleared slot's icon is one such case.
        if (!button.gameObject.activeInHierarchy || !button.interactable || (image != null && !image.enabled))
        {
            Console.WriteLine("(" + button.name + " can't be pressed now)");
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    static void GameCommand(string[] w)
    {
        GameScene g = game;
        switch (w[0])
        {
            case "tap":
                // Two numbers mean a ground point. Anything else is joined back into a name, so
                // "tap berry bush" looks for "berry bush".
                if (w.Length == 3 && float.TryParse(w[1], out float x)) GroundTap(x, float.Parse(w[2]));
                else g.main.ObjectClick(Find(string.Join(" ", w.Skip(1))));
                break;
            case "drag": GroundTap(float.Parse(w[1]), float.Parse(w[2]), true); break;
            case "backpack": Press(Ui("BackpackButton")); break;
            case "slot": Press(g.backpack.slots[int.Parse(w[1]) - 1].icon.transform); break;
            // Aliases: drop is action1, and eqip and consume are both action2.
            case "drop":
            case "action1": Press(g.backpack.action_button1.transform); break;
            case "eqip":
            case "consume":
            case "action2": Press(g.backpack.action_button2.transform); break;
            case "uneqip": Press(Ui("Uneqip")); break;
            case "craft": Press(Ui("CraftButton")); break;
            case "card": Press(g.craft.craft_cards[int.Parse(w[1]) - 1].transform); break;
            case "loot": Press(g.loot.slots[int.Parse(w[1]) - 1].icon.transform); break;
            case "collect": Press(g.loot.action_button1.transform); break;
            case "collectall": Press(g.loot.transform.Find("CollectAll")); break;
            case "closeloot": Press(g.loot.transform.Find("Close")); break;
            case "adhp": Press(g.add_hp.transform); break;
            case "adfood": Press(g.add_food.transform); break;
            case "map": Press(g.map_button.transform); break;
            case "closemap": Press(g.map_panel.transform.Find("Close")); break;
            case "double": Press(g.death.double_up_button.transform); break;
            case "continue": Press(g.death.continue_button.transform); break;
            case "music": Press(g.music.button); break;
            case "pinch": Pinch(float.Parse(w[1]), float.Parse(w[2])); break;
            // No touches is how both pinch fingers are lifted.
            case "release": Input.touches = new Touch[0]; break;
            case "stick": Stick(w); break;
            case "shot": Shot(w[1]); break;
            case "brush": Brush(w[1]); break;
            case "testnull": TestNull(Find(string.Join(" ", w.Skip(1)))); break;
            case "wait": Step(Seconds(w[1])); return;
            case "look": watcher.Print(true); return;
            default:
                Console.WriteLine("! commands: tap X Z, drag X Z, tap NAME, backpack, slot N, drop, eqip, consume, uneqip, craft, card N, loot N, collect, collectall, closeloot, adhp, adfood, map, closemap, double, continue, music, pinch A B, release, stick DX DY | stick up, shot simple|shotgun|rocket, brush add|remove|cancel|clear, testnull NAME, wait S, look, quit");
                return;
        }
        Step(1);
    }

    /// <summary>
    /// Matches the exact object name. First throws when nothing matches, and Main catches it.
    /// </summary>
    public static Transform Ui(string name) => UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>().First(b => b.name == name).transform;

    /// <summary>
    /// "Wolf(Clone)" becomes "wolf", so names typed in any case match cloned objects.
    /// </summary>
    static string Plain(string name) => name.Replace("(Clone)", "").Trim().ToLowerInvariant();

    /// <summary>The object of that name nearest to the player: what the finger would land on, only
    /// where an active collider is.</summary>
    public static GameObject Find(string name)
    {
        Vector3 p = game.player.transform.position;
        // Candidates are selectable interactables plus all enemies. Each needs a name equal under
        // Plain and at least one enabled collider on it or its children. The nearest to the player
        // wins.
        var found = UnityEngine.Object.FindObjectsOfType<InteractableObject>().Where(i => i.is_selectable).Select(i => i.gameObject)
            .Concat(UnityEngine.Object.FindObjectsOfType<Enemy>().Select(e => e.gameObject))
            .Where(o => Plain(o.name) == Plain(name) && o.GetComponentsInChildren<Collider>().Any(c => c.enabled))
            .OrderBy(o => Vector3.Distance(o.transform.position, p)).FirstOrDefault();
        return found ?? throw new ArgumentException("nothing called " + name);
    }

    /// <summary>A finger on the ground: the ground's EventTrigger gets the press, or the drag, at that screen point.</summary>
    public static void GroundTap(float x, float z, bool drag = false)
    {
        // Projects the point on the y = 0 plane to the screen and also stores it as the mouse
        // position, so code that reads Input sees the same spot.
        Input.mousePosition = game.main.main_camera.WorldToScreenPoint(new Vector3(x, 0, z));
        var data = new PointerEventData(game.events) { position = Input.mousePosition };
        if (drag) game.ground.OnDrag(data);
        else game.ground.OnPointerDown(data);
    }

    static void Pinch(float from, float to)
    {
        // The fingers are first put down at the starting distance for one frame. Then five frames
        // move them in equal steps. From 100 to 600 the steps are 200, 300, 400, 500 and 600.
        Input.touches = Fingers(from);
        Step(1);
        for (int i = 1; i <= 5; i++)
        {
            Input.touches = Fingers(from + (to - from) * i / 5);
            Step(1);
        }
    }

    /// <summary>
    /// Two fingers on a horizontal line through 960, 540, one on each side, exactly distance apart.
    /// </summary>
    static Touch[] Fingers(float distance) => new[]
    {
        new Touch { position = new Vector2(960 - distance / 2, 540) },
        new Touch { position = new Vector2(960 + distance / 2, 540) },
    };

    static void Stick(string[] w)
    {
        // Each stick gesture starts at 300, 300. "stick 50 0" presses there and drags to 350, 300.
        // The finger stays down until "stick up".
        var centre = new Vector2(300, 300);
        if (w[1] == "up")
        {
            game.joystick.OnPointerUp(new PointerEventData(game.events) { position = centre });
            return;
        }
        game.joystick.OnPointerDown(new PointerEventData(game.events) { position = centre });
        game.joystick.OnDrag(new PointerEventData(game.events) { position = centre + new Vector2(float.Parse(w[1]), float.Parse(w[2])) });
    }

    /// <summary>Fires one pooled bullet from the player at the nearest living enemy; particles report their hits.</summary>
    public static BaseBullet Shot(string kind)
    {
        Transform player = game.player.transform;
        // Only enemies with an enabled Collider on their own object count, and the nearest is
        // chosen.
        Enemy target = UnityEngine.Object.FindObjectsOfType<Enemy>().Where(e => e.GetComponent<Collider>().enabled).OrderBy(e => Vector3.Distance(e.transform.position, player.position)).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine("shot: nothing to shoot at");
            return null;
        }
        Vector3 from = player.position + Vector3.up;
        Vector3 direction = (target.transform.position + Vector3.up * 0.5f - from).normalized;
        var aim = new GameObject("Aim");
        aim.transform.position = from;
        // LookRotation points the local forward along the direction. The extra 90° about x turns
        // the local up onto that direction.
        aim.transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(90, 0, 0);
        // Any kind other than shotgun or rocket, "simple" among them, gets the pistol bullet.
        TypeWeapon type = kind == "shotgun" ? TypeWeapon.Shotgun : kind == "rocket" ? TypeWeapon.Rocket : TypeWeapon.Pistol;
        BaseBullet bullet = game.main.bullet_controller.GetBullet(type, player);
        bullet.StartShow(new BulletInfo { StartBulletPosition = from, StartFlyBulletPosition = from, Direction = direction, parent = aim.transform }, player);
        if (bullet is ShotgunBullet shotgun)
        {
            // Three collision events are queued on the target, and the pellets are then told of
            // one collision with it.
            for (int i = 0; i < 3; i++)
                shotgun.bullets.BulletParticleSystem.AddCollisionEvent(target.gameObject, target.transform.position);
            shotgun.bullets.SendMessage("OnParticleCollision", target.gameObject);
        }
        // The aim object is destroyed after 5 seconds.
        UnityEngine.Object.Destroy(aim, 5);
        Console.WriteLine("shot: " + bullet.GetType().Name + " at " + target.Name);
        return bullet;
    }

    static void Brush(string action)
    {
        switch (action)
        {
            case "add": game.brush.AddContent(false); break;
            case "remove": game.brush.RemoveContent(); break;
            case "cancel": game.brush.Cancel(); break;
            case "clear": game.brush.ClearList(); break;
        }
        // An unknown action changes nothing, but the count and position still print.
        Console.WriteLine("brush: " + game.brush.newcontentsContainer.Count + " placed, at " + game.brush.transform.position);
    }

    static void TestNull(GameObject target)
    {
        // The test object holds the target's InteractableObject. It runs one frame with the target
        // alive and two after the target is destroyed, then is destroyed itself.
        var test = new GameObject("testInterfaceNull").AddComponent<testInterfaceNull>();
        test.io = target.GetComponent<InteractableObject>();
        Engine.Step(Frame);
        UnityEngine.Object.Destroy(target);
        Engine.Step(Frame);
        Engine.Step(Frame);
        UnityEngine.Object.Destroy(test.gameObject);
    }
}
