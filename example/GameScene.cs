// The game scene as the Unity scene file would hold it: its objects, their components and the
// inspector values, built under one inactive root that is switched on at the end, so every Awake
// sees its fields set.
using System.Collections.Generic;
using Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scene;

/// <summary>
/// Holds the components and objects that the game's commands need after building. Its fields are
/// filled as Build goes, so anything that reads them later gets the same instances the scene wired
/// together.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Nine thresholds, in ascending order. MenuScene hands this same array instance to its
    /// MenuController, so the game and the menu read one table.
    /// </summary>
    public static readonly int[] XpToLevel = { 100, 150, 200, 300, 400, 500, 700, 900, 1200 };

    public MainController main;
    public PlayerScript player;
    public PlayerContainer backpack;
    public LootableContainer loot;
    public CraftMenu craft;
    public DeathScreen death;
    public MapScript map;
    public GameObject map_panel;
    public MusicByAnimation music;
    public CameraZoom zoom;
    public VJoystick joystick;
    public EventSystem events;
    /// <summary>
    /// Read from the ground only after RoadScript.SetEventTrigger has run, so it picks up whatever
    /// trigger that call leaves there. GroundTap in Program sends taps and drags straight to it.
    /// </summary>
    public EventTrigger ground;
    public ContentBrush brush;
    /// <summary>
    /// These buttons are also kept on the player frame or wired to the map, so Program can press
    /// them without searching by name.
    /// </summary>
    public Button add_hp, add_food, map_button;
    public Sounder sounder;
    public RadiationSource radiation;
    /// <summary>
    /// Parent of the ground, the player, the placed objects and the brush. The brush also puts its
    /// content here.
    /// </summary>
    public Transform world;

    public static GameScene Build()
    {
        var s = new GameScene();
        var root = new GameObject("Game");
        root.SetActive(false);
        Transform r = root.transform;

        var main = s.main = Go("MainController", r).AddComponent<MainController>();
        main.xp_to_lvl = XpToLevel;
        main.ground_mask = LayerMask.GetMask("Ground");
        main.io_collection = main.gameObject.AddComponent<IOCollection>();
        main.gameObject.AddComponent<Ads>().game_id = "0";
        s.sounder = Go("Sounder", r).AddComponent<Sounder>();
        s.sounder.source = Audio(s.sounder.gameObject);
        s.events = Go("EventSystem", r).AddComponent<EventSystem>();

        // World
        s.world = Go("World", r).transform;
        var ground = Go("Ground", s.world);
        ground.layer = LayerMask.NameToLayer("Ground");
        var ground_box = ground.AddComponent<BoxCollider>();
        // With a height of 1 and a centre at -0.5, the box runs from y -1 to 0, so its top face is
        // the y = 0 plane that GroundTap projects onto. At 400 wide, it spans -200 to 200 on x and
        // z.
        ground_box.center = new Vector3(0, -0.5f, 0);
        ground_box.size = new Vector3(400, 1, 400);
        var road = ground.AddComponent<RoadScript>();
        road.mainController = main;
        road.SetEventTrigger();
        s.ground = ground.GetComponent<EventTrigger>();
        var terrain = ground.AddComponent<Terrain>();
        terrain.terrainData = new TerrainData { size = new Vector3(2000, 50, 2000) };

        // Player
        var player_go = Go("Player", s.world, new Vector3(0, 0, -5));
        player_go.tag = "Player";
        player_go.AddComponent<NavMeshAgent>().speed = 5;
        var body = player_go.AddComponent<BoxCollider>();
        // Centre at 1 with height 2 puts the box from y 0 to 2, so it stands on the ground's top
        // face.
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(0.8f, 2, 0.8f);
        // One component is stored in both the scene and the main controller.
        var player = s.player = main.player = player_go.AddComponent<PlayerScript>();
        player.anim = player_go.AddComponent<Animator>();
        player.weapon_handler = Go("WeaponHandler", player_go.transform).transform;
        player.weapon_handler.localPosition = new Vector3(0.3f, 1.2f, 0.3f);
        player.speed = 5;
        player.hp = new Stat { name = "hp", MaxValue = 200 };
        player.hunger = new Stat { name = "hunger", MaxValue = 125 };
        player.default_eqipable_icon = Sprite("Hand");
        player.walk_sprt = Sprite("Walk");
        player.select_sprt = Sprite("Select");
        player.sprite_target = Go("Marker", s.world).AddComponent<SpriteRenderer>();
        // The target marker starts hidden.
        player.sprite_target.gameObject.SetActive(false);
        var sounds = player.sounds = player_go.AddComponent<PlayerSounds>();
        sounds.walk = Clip("Walk");
        sounds.take_damage = new[] { Clip("Hurt1"), Clip("Hurt2") };
        // Builds three entries whose ActionName matches the clip loaded for it. For example,
        // "Attack" pairs with Clip("Attack").
        sounds.action_sounds = System.Array.ConvertAll(new[] { "PickUp", "Attack", "Arrow" }, n => new PlayerSounds.ActionSounds { ActionName = n, Clip = Clip(n) });
        // Each sound kind gets its own AudioSource on the player, so a walking loop, an action and
        // a hurt clip each play on a separate source.
        sounds.walk_src = Audio(player_go);
        sounds.action_src = Audio(player_go);
        sounds.take_damage_src = Audio(player_go);

        // Cameras
        var rig = Go("CameraRig", r);
        s.zoom = rig.AddComponent<CameraZoom>();
        s.zoom.target = player_go.transform;
        // Starts halfway along the zoom range that the curves below cover.
        s.zoom.zoom_value = 0.5f;
        // Each curve is given as time, value pairs over zoom 0 to 1. Here distance goes from 10 to
        // 30, and the next lines give z offset from -8 to -20, a flat x offset of 0, and angle
        // from 45 to 60.
        s.zoom.distance = Curve(0, 10, 1, 30);
        s.zoom.offsetZ = Curve(0, -8, 1, -20);
        s.zoom.offsetX = Curve(0, 0, 1, 0);
        s.zoom.angle = Curve(0, 45, 1, 60);
        // Being a child of the rig, the main camera moves with whatever the zoom does to the rig.
        var main_camera = Go("Main Camera", rig.transform).AddComponent<Camera>();
        main.main_camera = main_camera;
        main.ui_camera = Go("UI Camera", r).AddComponent<Camera>();

        // UI
        var canvas = Ui<Canvas>("Canvas", r);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
        Transform ui = canvas.transform;

        var frame = main.player_frame = Ui<PlayerFrame>("PlayerFrame", ui);
        frame.level_label = Text("Level", frame.transform);
        frame.xp_slider = Image("XP", frame.transform);
        frame.hp_slider = Bar("HP", frame.transform);
        frame.food_slider = Bar("Food", frame.transform);
        // The lambdas read s.player when clicked, not while building.
        s.add_hp = Button("AddHP", frame.transform, () => s.player.MaximizeHP());
        s.add_food = Button("AddFood", frame.transform, () => s.player.MaximizeHunger());
        frame.add_hp = s.add_hp.transform;
        frame.add_food = s.add_food.transform;

        Set(player, "eqipable_icon", Image("Equiped", ui));
        Set(player, "AmmoInfo", Text("Ammo", ui));
        Button("Uneqip", ui, () => s.player.Uneqip());

        var overlay = main.overlay = Ui<Overlay>("Overlay", ui);
        overlay.low_hp_overlay = Image("LowHP", overlay.transform);
        // Hidden until low health turns it on.
        overlay.low_hp_overlay.gameObject.SetActive(false);
        overlay.damage_overlay = Image("DamageFlash", overlay.transform);
        // Red with alpha 0, so the flash is invisible until its alpha is raised.
        overlay.damage_overlay.color = new Color(1, 0, 0, 0);
        overlay.camera_transform = main_camera.transform;

        var inter = main.inter_controller = Ui<InteractionController>("Interaction", ui);
        var card = inter.card = Ui<IOCard>("Card", inter.transform);
        card.icon = Image("Icon", card.transform);
        card.name = Text("Name", card.transform);
        card.fill = Bar("HP", card.transform);
        card.back = Image("Back", card.transform);
        inter.interraction_button = Ui<RotateInterractionButton>("InteractionButton", inter.transform);
        // The rotating button gets its own Button component so it can take presses.
        inter.interraction_button.gameObject.AddComponent<Button>();
        inter.interraction_button.icon = Image("Arrow", inter.interraction_button.transform);

        var messages = Ui<MessageQueue>("Messages", ui);
        messages.icon = Image("Icon", messages.transform);
        messages.label = Text("Label", messages.transform);
        messages.xp_label = Text("XP", messages.transform);
        // Alpha 0 keeps the message box invisible at start.
        messages.group = Group(messages.gameObject);
        messages.group.alpha = 0;

        // Backpack: a window closed at start, with 12 slots and its two action buttons.
        var bp = s.backpack = player.backpack = Ui<PlayerContainer>("Backpack", ui);
        bp.max_size = 12;
        // The slot count matches max_size. Program's "slot N" uses slots[N - 1], so valid N runs
        // from 1 to 12.
        bp.slots = Slots(bp, 12);
        bp.action_button1 = ActionButton("Action1", bp.transform, () => s.backpack.DoAction1());
        bp.action_button2 = ActionButton("Action2", bp.transform, () => s.backpack.DoAction2());
        // The backpack is only reached through BackpackButton, whose OpenOrClose shows or hides
        // it.
        bp.gameObject.SetActive(false);
        Button("BackpackButton", ui, () => s.backpack.OpenOrClose());
        // The id 3 appears twice, so the start list asks for two of that item and one of item 2.
        Go("StartItems", r).AddComponent<StartItemsInBackPack>().start_items_ids = new[] { 2, 3, 3 };

        var lw = s.loot = main.loot_window = Ui<LootableContainer>("Loot", ui);
        lw.max_size = 6;
        // The loot window gets 6 slots, matching max_size. "loot N" in Program uses N from 1 to 6.
        lw.slots = Slots(lw, 6);
        lw.action_button1 = ActionButton("Collect", lw.transform, () => s.loot.ActionGet());
        // CollectAll and Close are found by name under the loot window in Program, so these names
        // must stay as they are.
        Button("CollectAll", lw.transform, () => s.loot.ActionGetAll());
        Button("Close", lw.transform, () => s.loot.Close());
        lw.ovner_name = Text("Name", lw.transform);
        // Hidden until some loot is opened.
        lw.gameObject.SetActive(false);

        // Craft menu with a card for each default recipe.
        var craft = s.craft = main.craft_menu = Ui<CraftMenu>("Craft", ui);
        craft.default_craft_recipes = new[] { 1, 2, 3, 4, 5, 6, 7 };
        craft.cell_height = 60;
        craft.fly_speed = 5;
        // Adds a vertical layout group under the menu and keeps its RectTransform as the parent
        // for the cards.
        craft.parent = Ui<VerticalLayoutGroup>("Cards", craft.transform).GetComponent<RectTransform>();
        craft.parent.GetComponent<VerticalLayoutGroup>().spacing = 5;
        craft.craft_cards = new List<CraftCard>();
        for (int i = 0; i < craft.default_craft_recipes.Length; i++)
            craft.craft_cards.Add(CraftCard("Card" + (i + 1), craft.parent));
        // The flying icon starts hidden and is moved within the canvas when shown.
        craft.fly_icon = Image("FlyIcon", ui).rectTransform;
        craft.fly_icon.gameObject.SetActive(false);
        craft.fly_target = Go("BackpackButtonTarget", ui, true).GetComponent<RectTransform>();
        // Placed 800 to the right and 400 down from the canvas transform's origin, in local units.
        craft.fly_target.localPosition = new Vector3(800, -400, 0);
        // The menu is closed at start. CraftButton's ShowDefaultCraftMenuOrClose toggles it.
        craft.gameObject.SetActive(false);
        var craft_button = Button("CraftButton", ui, () => s.craft.ShowDefaultCraftMenuOrClose());
        var pulse = craft_button.gameObject.AddComponent<ConversionButton>();
        // Sinus pulsing at speed 3 on the craft button.
        pulse.IsSinus = true;
        pulse.speed = 3;
        var craft_outline = craft_button.gameObject.AddComponent<UIHighlight>();
        craft_outline.EffectColor = Color.yellow;
        // Called after EffectColor is set, so the outline is drawn yellow.
        craft_outline.Draw();

        // Tutorial
        var tutor_message = Ui<TutorialMessage>("TutorialMessage", ui);
        tutor_message.icon = Image("Icon", tutor_message.transform);
        tutor_message.label = Text("Label", tutor_message.transform);
        tutor_message.group = Group(tutor_message.gameObject);
        // Invisible at start, like the message queue.
        tutor_message.group.alpha = 0;
        tutor_message.show_position = Go("ShowPosition", ui, true).transform;
        var tutorial = main.tutorial = Go("Tutorial", r).AddComponent<TutorialController>();
        tutorial.messager = tutor_message;
        tutorial.Player = player_go.transform;
        tutorial.states = new List<TutorialState>
        {
            State("Pick up 2 wood", TutorType.Inspect, 1, 2),
            State("Craft 1 stone axe", TutorType.Craft, 1, 1),
            State("Equip 1 stone axe", TutorType.Eqip, 5, 1),
            State("Chop down 1 tree", TutorType.Gather, 11, 1),
            State("Eat 1 berries", TutorType.Consume, 3, 1),
            State("Kill 1 wolf", TutorType.Kill, 0, 1),
            State("Sleep 1 time in the bed", TutorType.Sleep, 15, 1),
        };

        // Death screen and the map, the special panels.
        var special = Ui<SpecialUIController>("Special", ui);
        // The death screen, its two buttons and the map panel all start hidden.
        var death = s.death = special.death_screen = Ui<DeathScreen>("Lose", special.transform);
        death.fill_xp = Image("XPFill", death.transform);
        death.xp_label = Text("XP", death.transform);
        death.hours_label = Text("Hours", death.transform);
        death.level_label = Text("Level", death.transform);
        death.double_up_button = Button("DoubleXP", death.transform, () => s.death.DoubleXP()).gameObject;
        death.double_up_button.SetActive(false);
        death.continue_button = Button("Continue", death.transform, () => s.death.SaveXP()).gameObject;
        death.continue_button.SetActive(false);
        death.gameObject.SetActive(false);
        s.map_panel = Go("Map", special.transform, true);
        Button("Close", s.map_panel.transform, () => s.map_panel.SetActive(false));
        var map_image = Go("MapImage", s.map_panel.transform, true).GetComponent<RectTransform>();
        map_image.sizeDelta = new Vector2(800, 800);
        s.map_panel.SetActive(false);
        // The special controller knows the two panels by the names "lose" and "map".
        special.panels = new[]
        {
            new SpecialUIController.Panel { name = "lose", panel = death.gameObject },
            new SpecialUIController.Panel { name = "map", panel = s.map_panel },
        };
        // The lambda reads s.map when clicked, so assigning s.map on the next line is early
        // enough.
        s.map_button = Button("MapButton", ui, () => s.map.ShowMap());
        s.map = Go("MapScript", r).AddComponent<MapScript>();
        s.map.map_button = s.map_button.gameObject.AddComponent<SimpleHideShowAnimation>();
        s.map.terrain = terrain;
        s.map.map_image = map_image;
        s.map.player_icon = Sprite("PlayerIcon");
        // A template for map icons, with a RectTransform and an Image.
        s.map.map_icon_pfb = GameObject.CreatePrefab("MapIcon");
        s.map.map_icon_pfb.AddComponent<RectTransform>();
        s.map.map_icon_pfb.AddComponent<Image>();
        s.map.objects_id_to_show = new List<int> { 13, 15 };
        s.map.map_io = Item(10);

        s.music = Ui<MusicByAnimation>("Music", ui);
        s.music.upper = Image("Upper", s.music.transform);
        s.music.bottom = Image("Bottom", s.music.transform);
        // Both fill images start empty.
        s.music.upper.fillAmount = s.music.bottom.fillAmount = 0;
        s.music.button = Button("MusicButton", s.music.transform, () => s.music.OpenOrClose()).transform;
        s.music.button_image = s.music.button.GetComponent<Image>();
        // Distance in canvas units.
        s.music.translation_distance = 120;
        s.music.to_left = Sprite("ToLeft");
        s.music.to_right = Sprite("ToRight");

        s.joystick = Ui<VJoystick>("Joystick", ui);
        s.joystick.canvas = canvas;
        s.joystick.camera = main.ui_camera;
        s.joystick.BackStick = Image("Back", s.joystick.transform).gameObject;
        // The stick image is a child of the back image, so it moves with it.
        s.joystick.Stick = Image("Stick", s.joystick.BackStick.transform).gameObject;
        s.joystick.IsFade = true;

        // Time, weather and light.
        var time = main.time_controller = Go("Time", r).AddComponent<TimeController>();
        // The day starts at 8:00.
        time.StartTime = new HourMin { h = 8, m = 0 };
        time.xp_per_hour = 5;
        time.light = Go("Sun", r).AddComponent<Light>();
        // Time, value keys over 24 hours: 0 → 0.1, 6 → 0.3, 12 → 1, 18 → 0.4, 24 → 0.1. The values
        // at 0 and 24 match, so the light is the same on both sides of midnight. The 8:00 start
        // falls between the 6 and 12 keys.
        time.lighting_curve_by_24h = Curve(0, 0.1f, 6, 0.3f, 12, 1, 18, 0.4f, 24, 0.1f);
        time.light_curve_multipler = 1;
        time.ratio_1h_sec = 60;

        var weather = main.weather_controller = Go("Weather", r).AddComponent<WeatherController>();
        weather.Rain = Go("Rain", weather.transform).AddComponent<MyRainScript>();
        weather.Rain.RainParticles = weather.Rain.gameObject.AddComponent<ParticleSystem>();
        weather.Rain.RainSound = Clip("Rain");
        weather.lighting = Go("Lighting", weather.transform).AddComponent<Lighting>();
        weather.lighting.objectLighting = Go("Bolt", weather.lighting.transform).AddComponent<LineRenderer>();
        weather.lighting.auraLighting = Go("Aura", weather.lighting.transform).AddComponent<LineRenderer>();
        weather.lighting.ShineLight = Go("Flash", weather.lighting.transform).AddComponent<Light>();
        // The flash light stays off until lightning shows it.
        weather.lighting.ShineLight.gameObject.SetActive(false);
        // The arguments are name, parent, fog density, rain intensity, lightning and fog colour.
        // Only Storm has lightning on. Rain is 0 everywhere but LowRain (0.4) and Storm (1).
        weather.sunnyScenario = Weather("Sunny", weather.transform, 0.002f, 0, false, new Color(0.8f, 0.9f, 1f));
        weather.cloudyScenario = Weather("Cloudy", weather.transform, 0.01f, 0, false, Color.gray);
        weather.foggyScenario = Weather("Foggy", weather.transform, 0.05f, 0, false, Color.white);
        weather.lowRainScenario = Weather("LowRain", weather.transform, 0.015f, 0.4f, false, Color.gray);
        weather.stormScenario = Weather("Storm", weather.transform, 0.03f, 1, true, Color.black);
        weather.sandstormScenario = Weather("SandStorm", weather.transform, 0.04f, 0, false, new Color(0.9f, 0.8f, 0.5f));

        var bullets = main.bullet_controller = Go("Bullets", r).AddComponent<BulletController>();
        // One prefab per bullet kind, with counts of 5, 3 and 1.
        bullets.SimpleBulletPrefab = SimpleBulletPrefab();
        bullets.SimpleBulletCount = 5;
        bullets.ShotgunBulletPrefab = ShotgunBulletPrefab();
        bullets.ShotgunBulletCount = 3;
        bullets.RocketBulletPrefab = RocketBulletPrefab();
        bullets.RocketBulletCount = 1;

        // The island's objects.
        var trees = Go("Trees", s.world).AddComponent<TreeLoader>();
        Place(11, trees.transform, new Vector3(8, 0, -2));
        Place(11, trees.transform, new Vector3(10, 0, 4));
        Place(11, trees.transform, new Vector3(-9, 0, 6));
        Place(12, s.world, new Vector3(5, 0, -9));
        Place(13, s.world, new Vector3(-5, 0, -9));
        Place(15, s.world, new Vector3(0, 0, -12));
        Place(1, s.world, new Vector3(2, 0, -2));
        Place(1, s.world, new Vector3(3, 0, -3));
        Place(10, s.world, new Vector3(-3, 0, -1));
        // The garden bed sits at x 4 and z -5, with Item(3) as its product and time_to_grow set to
        // 30.
        var garden = Go("GardenBed", s.world, new Vector3(4, 0, -5)).AddComponent<GardenBed>();
        garden.product = Item(3);
        garden.time_to_grow = 30;
        var spawn = Go("WolfSpawn", s.world).AddComponent<TNavNPC>();
        // The spawn gets an EnemyController on the same object, with CreateID 1.
        spawn.ec = spawn.gameObject.AddComponent<EnemyController>();
        spawn.CreateID = 1;

        var radiation = Go("Radiation", r).AddComponent<RadiationController>();
        radiation.player = player;
        // The source is at (30, 0, 30) with a radius of 10. The player starts at (0, 0, -5), about
        // 46 units away, so the player begins outside it.
        s.radiation = Go("RadiationSource", radiation.transform, new Vector3(30, 0, 30)).AddComponent<RadiationSource>();
        s.radiation.Radius = 10;
        s.radiation.audioGeiger = Audio(s.radiation.gameObject, "Geiger");
        // The Geiger sound starts silent.
        s.radiation.audioGeiger.volume = 0;
        // The controller's list holds only this one source.
        radiation.Radiationsources = new List<RadiationSource> { s.radiation };

        // The editor's content brush, standing on the ground.
        s.brush = Go("ContentBrush", s.world, new Vector3(20, 5, -20)).AddComponent<ContentBrush>();
        // Like main.ground_mask, this is a mask, not a layer index.
        s.brush.ground = LayerMask.GetMask("Ground");
        s.brush.Range = 5;
        s.brush.ContentParent = s.world;
        // The brush paints copies of Item 12's object. Each copy is rotated on Y and scaled no
        // lower than 0.5.
        s.brush.content = new[] { new ContentObjects { obj = Item(12).gameObject, layer = LayerMask.GetMask("Ground"), RotateY = true, minScale = 0.5f } };
        // Starts empty. Program's brush command prints its count after each action.
        s.brush.newcontentsContainer = new List<GameObject>();

        // Everything above was added under an inactive root, so this one call turns it all on at
        // once.
        root.SetActive(true);
        return s;
    }

    /// <summary>
    /// Builds count slots named Slot1 to SlotN under the container. Each has a border, and inside
    /// the border an icon and an info text.
    /// </summary>
    static ContainerSlot[] Slots(Container container, int count)
    {
        var slots = new ContainerSlot[count];
        for (int i = 0; i < count; i++)
        {
            var slot = slots[i] = Ui<ContainerSlot>("Slot" + (i + 1), container.transform);
            slot.border = Image("Border", slot.transform);
            slot.icon = Image("Icon", slot.border.transform);
            slot.info = Text("Info", slot.border.transform);
            // The tap lands on the icon, which a cleared slot switches off.
            slot.icon.gameObject.AddComponent<Button>().onClick.AddListener(() => container.OnSlotClick(slot));
        }
        return slots;
    }

    /// <summary>
    /// Makes a button with the given handler, adds a ContainerActionButton that points back to it
    /// with a label, and hides it until something shows it.
    /// </summary>
    static ContainerActionButton ActionButton(string name, Transform parent, System.Action onClick)
    {
        var button = Button(name, parent, onClick);
        var action = button.gameObject.AddComponent<ContainerActionButton>();
        action.button = button;
        action.label = Text("Label", button.transform);
        button.gameObject.SetActive(false);
        return action;
    }

    /// <summary>
    /// Builds a clickable card that calls its own OnCraft. It has four component icons, each with
    /// its own CanvasGroup, laid out in a horizontal group with 40 width and 5 spacing.
    /// </summary>
    static CraftCard CraftCard(string name, Transform parent)
    {
        var card = Ui<CraftCard>(name, parent);
        card.gameObject.AddComponent<CanvasGroup>();
        card.gameObject.AddComponent<Button>().onClick.AddListener(() => card.OnCraft());
        card.icon = Image("Icon", card.transform);
        card.name = Text("Name", card.transform);
        card.component_width = 40;
        card.component_parent = Ui<HorizontalLayoutGroup>("Components", card.transform);
        card.component_parent.spacing = 5;
        card.component_icons = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            card.component_icons[i] = Image("Component" + (i + 1), card.component_parent.transform);
            card.component_icons[i].gameObject.AddComponent<CanvasGroup>();
        }
        return card;
    }

    static TutorialState State(string message, TutorType type, int item, int count)
    {
        // The highlight list is created empty, not left null.
        return new TutorialState { message = message, type = type, item_to_complete = item, count = count, objects_to_highlight = new List<ObjectHighlight>() };
    }

    /// <summary>
    /// Every scenario gets the same transition speed of 0.5.
    /// </summary>
    static BasicWeatherScenario Weather(string name, Transform parent, float fog, float rain, bool lightning, Color fog_color)
    {
        var w = Go(name, parent).AddComponent<BasicWeatherScenario>();
        w.FogDensity = fog;
        w.FogColor = fog_color;
        w.RainIntensity = rain;
        w.WillLighting = lightning;
        w.SpeedTransition = 0.5f;
        return w;
    }

    /// <summary>
    /// The simple bullet draws its path with a LineRenderer and has a Fire child.
    /// </summary>
    static GameObject SimpleBulletPrefab()
    {
        var prefab = GameObject.CreatePrefab("SimpleBullet");
        var bullet = prefab.AddComponent<SimpleBullet>();
        bullet.bulletPath = prefab.AddComponent<LineRenderer>();
        bullet.ParticleFire = Go("Fire", prefab.transform);
        return prefab;
    }

    static GameObject ShotgunBulletPrefab()
    {
        var prefab = GameObject.CreatePrefab("ShotgunBullet");
        var bullet = prefab.AddComponent<ShotgunBullet>();
        // The pellets child holds the ShotgunCollision and the particle system that Program's shot
        // fills with collision events.
        bullet.bullets = Go("Pellets", prefab.transform).AddComponent<ShotgunCollision>();
        bullet.bullets.BulletParticleSystem = bullet.bullets.gameObject.AddComponent<ParticleSystem>();
        return prefab;
    }

    static GameObject RocketBulletPrefab()
    {
        var prefab = GameObject.CreatePrefab("RocketBullet");
        var bullet = prefab.AddComponent<RocketBullet>();
        bullet.audiosource = Audio(prefab, "RocketLaunch");
        bullet.Explosion = Go("Explosion", prefab.transform);
        bullet.rocket = Go("Rocket", prefab.transform).AddComponent<Rocket>();
        // The rocket and the bullet share one Explosion object.
        bullet.rocket.Explosion = bullet.Explosion;
        bullet.rocket.rend = bullet.rocket.gameObject.AddComponent<MeshRenderer>();
        bullet.rocket.Fire = Go("Fire", bullet.rocket.transform).AddComponent<ParticleSystem>();
        bullet.rocket.Smoke = Go("Smoke", bullet.rocket.transform).AddComponent<ParticleSystem>();
        return prefab;
    }
}
