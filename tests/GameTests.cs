// One test per thing the game scene does for the player, and per editor tool.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[Collection("game")]
public class GameTests : SceneTest
{
    [Fact]
    public void StartGame()
    {
        // Expects 130 starting XP to give level 2 with the bar at 0.2. If level 1 takes 100 XP and
        // level 2 takes 150, that is 30 of 150, the same split that XpAndLevels checks.
        PlayerPrefs.SetInt("XPOnStart", 130);
        Game();
        PlayerFrame f = g.main.player_frame;
        // Both stats start full, so both frame sliders read 1.
        Assert.Equal(200, g.player.hp.CurrentValue);
        Assert.Equal(125, g.player.hunger.CurrentValue);
        Assert.Equal(1, f.hp_slider.Value);
        Assert.Equal(1, f.food_slider.Value);
        Assert.Equal(new[] { 2, 3, 3 }, Backpack);
        Assert.Equal("2", f.level_label.text);
        Assert.Equal(0.2f, f.xp_slider.fillAmount, 3);
        Assert.Equal(8, g.main.time_controller.GameTime.H);
        Assert.Equal(WeatherStates.Sunny, g.main.weather_controller.weatherState);
        Assert.False(g.main.inter_controller.card.gameObject.activeSelf);
        // The tutorial's first message is only checked after a second of play, once it has faded
        // in past alpha 0.3.
        Run(1);
        TutorialMessage t = g.main.tutorial.messager;
        Assert.Equal("Pick up 2 wood", t.label.text);
        Assert.True(t.group.alpha > 0.3f);
    }

    [Fact]
    public void Walk()
    {
        Game();
        var target = new Vector3(4, 0, -1);
        TapGround(4, -1);
        // After 0.2 s the tap marker sits one unit above the tapped point. It is hidden again once
        // the player arrives.
        Run(0.2f);
        Assert.True(g.player.sprite_target.gameObject.activeSelf);
        Assert.True(Vector3.Distance(target + Vector3.up, g.player.sprite_target.transform.position) < 0.01f);
        Run(2);
        Assert.False(g.player.sprite_target.gameObject.activeSelf);
        Assert.True(Vector3.Distance(target, g.player.transform.position) < 0.1f);
        // With the backpack open, a ground tap must not move the player, so the position stays at
        // the first target.
        Press(Program.Ui("BackpackButton"));
        TapGround(-4, -5);
        Run(2);
        Assert.True(Vector3.Distance(target, g.player.transform.position) < 0.1f);
    }

    [Fact]
    public void BackpackActions()
    {
        Game();
        PlayerContainer bp = g.backpack;
        Image hand = Scene.Get<Image>(g.player, "eqipable_icon");
        Text ammo = Scene.Get<Text>(g.player, "AmmoInfo");
        // Adds item 62 with 7 rounds so that it can later be equipped and its ammo label read.
        bp.Add(62);
        bp.Ammo[62] = 7;
        // Hunger is lowered to 100 so that eating has room to raise it: consuming item 3 lands it
        // between 110 and 120.
        g.player.hunger.CurrentValue = 100;
        Press(Program.Ui("BackpackButton"));
        // Slot 1 holds a 3, which offers Consume. Slot 0 holds the 2, which only offers Drop.
        Press(bp.slots[1].icon);
        Assert.Equal(new[] { "Drop", "Consume" }, Buttons());
        Press(bp.action_button2);
        Assert.InRange(g.player.hunger.CurrentValue, 110, 120);
        Assert.Equal("PlayerEating", g.sounder.source.lastPlayedClip.name);
        Press(bp.slots[0].icon);
        Assert.Equal(new[] { "Drop" }, Buttons());
        Press(bp.action_button1);
        // The dropped 2 is now the one item of ID 2 counted in the scene.
        Assert.Equal(1, Count(2));
        // After eating one 3 and dropping the 2, slot 1 now holds the 62 added above, which offers
        // Eqip.
        Press(bp.slots[1].icon);
        Assert.Equal(new[] { "Drop", "Eqip" }, Buttons());
        Press(bp.action_button2);
        Assert.Equal(62, g.player.EquipedItem.ID);
        Assert.Equal("Pistol", hand.sprite.name);
        Assert.Equal("7", ammo.text);
        // Equipping takes 62 out of the backpack, leaving the remaining 3. Uneqip puts it back and
        // clears the ammo label.
        Assert.Equal(new[] { 3 }, Backpack);
        Press(Program.Ui("Uneqip"));
        Assert.Equal(new[] { 3, 62 }, Backpack);
        Assert.Equal("Hand", hand.sprite.name);
        Assert.Equal("", ammo.text);
    }

    [Fact]
    public void Craft()
    {
        Game();
        // Starting from 2, 3, 3 this adds two wood (1) and a second 2, enough for two stone axes.
        g.backpack.Add(new[] { 1, 1, 2 });
        CraftMenu c = g.craft;
        Press(Program.Ui("CraftButton"));
        // Expects the enabled flags of the seven cards in order, with the axe card first.
        Assert.Equal(new[] { true, true, true, false, true, false, false }, c.craft_cards.Select(k => k.EnableToCraft));
        Assert.Equal("Stone axe", c.craft_cards[0].name.text);
        Run(0.6f);
        Press(c.craft_cards[0]);
        // Crafting the axe (5) used one 1 and one 2 and awarded 10 XP with a Crafted message.
        Assert.Equal(new[] { 1, 2, 3, 3, 5 }, Backpack);
        Assert.Equal(10, g.main.total_xp);
        Assert.Equal("Crafted", Msg.label.text);
        Assert.Equal("+ 10 XP", Msg.xp_label.text);
        Assert.True(c.fly_icon.gameObject.activeSelf);
        // A second press while the fly icon is still animating leaves the backpack unchanged.
        Press(c.craft_cards[0]);
        Assert.Equal(new[] { 1, 2, 3, 3, 5 }, Backpack);
        Run(2.5f);
        Assert.False(c.fly_icon.gameObject.activeSelf);
        // After the icon lands, the second axe uses up the last 1 and 2, so the axe card is
        // disabled.
        Press(c.craft_cards[0]);
        Assert.Equal(new[] { 3, 3, 5, 5 }, Backpack);
        Assert.False(c.craft_cards[0].EnableToCraft);
        // Pressing the craft button again closes the menu.
        Press(Program.Ui("CraftButton"));
        Assert.False(c.gameObject.activeSelf);
    }

    [Fact]
    public void PickUpAndGather()
    {
        Game();
        var gathered = new System.Collections.Generic.List<int>();
        // OnGather reports the ID of each object gathered from, collected here in order.
        g.main.OnGather += gathered.Add;
        Tap("Wood");
        Run(1.5f);
        // Picking up a wood adds one 1 and leaves one wood on the ground.
        Assert.Equal(new[] { 1, 2, 3, 3 }, Backpack);
        Assert.Equal(1, Count(1));
        Tap("Rock");
        // Gathering the rock for 8 s adds two 2s and leaves the rock at HP 30. It reports ID 12
        // once.
        Run(8);
        Assert.Equal(new[] { 1, 2, 2, 2, 3, 3 }, Backpack);
        Assert.Equal(30, Find("Rock").HP);
        Assert.Equal(new[] { 12 }, gathered);
        g.player.EquipedItem = IOCollection.GetInfo(5);
        InteractableObject tree = Find("Tree");
        Tap("Tree");
        Run(2.5f);
        // The axe hits a tree three times as hard: one blow of 10 x 3 fells it.
        Assert.Equal(0, tree.HP);
        // The felled tree's card turns gray, and the tree reports ID 11 and drops three wood, so
        // four 1s are counted.
        Assert.Equal(Color.gray, g.main.inter_controller.card.back.color);
        Assert.Equal(new[] { 12, 11 }, gathered);
        Assert.Equal(4, Count(1));
        Assert.Equal("TreeFall", g.sounder.source.lastPlayedClip.name);
        // The felled tree is destroyed within the next six seconds.
        Run(6);
        Assert.True(tree == null);
    }

    [Fact]
    public void Looting()
    {
        Game();
        LootableContainer l = g.loot;
        Tap("Chest");
        Run(2);
        Assert.True(l.gameObject.activeSelf);
        Assert.Equal("Chest", l.ovner_name.text);
        // The chest's contents in order. Slot 0 is the 4 collected next.
        Assert.Equal(new[] { 4, 9, 9, 62, 67, 68 }, l.GetContainer());
        Press(l.slots[0].icon);
        Assert.Equal("Collect", l.action_button1.label.text);
        Press(l.action_button1);
        Assert.Equal(new[] { 2, 3, 3, 4 }, Backpack);
        // CollectAll moves everything left, and the 62 brings 12 rounds with it. Both the panel
        // and the chest's own loot list end empty.
        Press(l.transform.Find("CollectAll"));
        Assert.Equal(new[] { 2, 3, 3, 4, 9, 9, 62, 67, 68 }, Backpack);
        Assert.Equal(12, g.backpack.Ammo[62]);
        Assert.Empty(l.GetContainer());
        Assert.Empty(Find("Chest").loot.list);
    }

    [Fact]
    public void Fight()
    {
        Game();
        var kills = new System.Collections.Generic.List<int>();
        // OnKill reports the enemy type, so the spawned wolf of type 1 adds a 1.
        g.player.OnKill += kills.Add;
        Enemy wolf = Object.FindObjectOfType<Enemy>();
        // Walking to (0, 3) brings the player near the wolf, which starts the fight and shows the
        // wolf's card.
        TapGround(0, 3);
        Run(6);
        Assert.True(g.player.hp.CurrentValue < 200);
        Assert.True(g.player.Fighting);
        Assert.True(g.main.inter_controller.card.gameObject.activeSelf);
        Assert.Equal("Wolf", g.main.inter_controller.card.name.text);
        // Nine more seconds finish the wolf, worth 20 XP, and end the fight.
        Run(9);
        Assert.Equal(0, wolf.current_hp);
        Assert.Equal(20, g.main.total_xp);
        Assert.Equal(new[] { 1 }, kills);
        Assert.False(g.player.Fighting);
        // An arrow that reaches its point without meeting an enemy ends its flight.
        Projective arrow = IOCollection.Create(9).GetComponentInChildren<Projective>();
        // The arrow is aimed 6 m off on x and z, where no enemy stands, at speed 15.
        arrow.Init(g.player.transform.position + Vector3.up, g.player.transform.position + new Vector3(-6, 1, -6), 15, () => { });
        Run(3.5f);
        Assert.True(arrow == null);
    }

    [Fact]
    public void HungerAndHealth()
    {
        Game();
        Stat hunger = g.player.hunger, hp = g.player.hp;
        // From 32, one tick takes hunger to 31 and the next to 30, where FoodIsLow turns on with
        // the hungry message. A tick comes about every two seconds.
        hunger.CurrentValue = 32;
        Run(2.1f);
        Assert.Equal(31, hunger.CurrentValue);
        Assert.False(g.main.player_frame.FoodIsLow);
        Run(2);
        Assert.Equal(30, hunger.CurrentValue);
        Assert.True(g.main.player_frame.FoodIsLow);
        Assert.Equal("I'm so hungry!", Msg.label.text);
        // At 1, the next tick empties hunger, and starving then costs 4 HP: 200 to 196.
        hunger.CurrentValue = 1;
        Run(4.1f);
        Assert.Equal(0, hunger.CurrentValue);
        Assert.Equal(196, hp.CurrentValue);
        // 196 − 156 = 40 HP is 0.2 of 200, which is the overlay's expected alpha.
        g.player.TakeDamage(156);
        Image overlay = g.main.overlay.low_hp_overlay;
        Assert.True(overlay.gameObject.activeSelf);
        Assert.Equal(0.2f, overlay.color.a, 3);
        // Neither button changes the stats here. RulesTests shows add_hp working once
        // Advertisement.Initialize has been called.
        Press(g.add_hp);
        Press(g.add_food);
        Assert.Equal(40, hp.CurrentValue);
        Assert.Equal(0, hunger.CurrentValue);
    }

    [Fact]
    public void XpAndLevels()
    {
        Game();
        PlayerFrame f = g.main.player_frame;
        var ups = new System.Collections.Generic.List<int>();
        f.OnLevelUp += ups.Add;
        // 50 of the first level's 100 XP fills the bar halfway. 125 more makes 175, which is level
        // 2 with 75 of 150 filled.
        g.main.AddXP(50);
        Assert.Equal(0.5f, f.xp_slider.fillAmount, 3);
        g.main.AddXP(125);
        Assert.Equal("2", f.level_label.text);
        Assert.Equal(0.5f, f.xp_slider.fillAmount, 3);
        // A huge gain stops at level 10 with the bar full. It raises OnLevelUp once for each of
        // levels 2 to 10.
        g.main.AddXP(10000);
        Assert.Equal("10", f.level_label.text);
        Assert.Equal(1, f.xp_slider.fillAmount);
        Assert.Equal(Enumerable.Range(2, 9), ups);
        // At the cap, extra XP still adds to the total (50 + 125 + 10000 + 5 = 10180) but raises
        // no further level-up.
        g.main.AddXP(5);
        Assert.Equal("10", f.level_label.text);
        Assert.Equal(9, ups.Count);
        Assert.Equal(10180, g.main.total_xp);
    }

    [Fact]
    public void Death()
    {
        Game();
        g.main.AddXP(120);
        // 300 damage is more than the full 200 HP, so one frame later the death screen is up.
        g.player.TakeDamage(300);
        Engine.Step(Frame);
        DeathScreen d = g.death;
        Assert.True(d.gameObject.activeSelf);
        Assert.Equal("You survived 0 hours", d.hours_label.text);
        Assert.Equal("2", d.level_label.text);
        // The XP label counts up to the 120 earned: partway after 0.5 s, and done within 2 s.
        Run(0.5f);
        Assert.InRange(int.Parse(d.xp_label.text), 40, 80);
        Run(1.5f);
        Assert.Equal("120", d.xp_label.text);
        // A further hit on the dead player does not run the death again.
        g.player.TakeDamage(10);
        Engine.Step(Frame);
        Assert.Equal("120", d.xp_label.text);
        // Press returns true for both buttons. The double-up button leaves total XP at 120.
        Assert.True(Press(d.double_up_button.transform));
        Assert.Equal(120, g.main.total_xp);
        // Continue starts a new game object, so g is read again. XP and level carry over, and HP
        // is full.
        Assert.True(Press(d.continue_button.transform));
        g = Program.game;
        Assert.Equal(120, g.main.total_xp);
        Assert.Equal("2", g.main.player_frame.level_label.text);
        Assert.Equal(200, g.player.hp.CurrentValue);
    }

    [Fact]
    public void DayAndNight()
    {
        Game();
        TimeController t = g.main.time_controller;
        float morning = t.light.intensity;
        // 60.1 s of play is expected to advance the clock one hour, 8 to 9, with the light
        // following the 24 h curve.
        Run(60.1f);
        Assert.Equal(9, t.GameTime.H);
        Assert.Equal(t.lighting_curve_by_24h.Evaluate(t.GameTime.GetGameTime()), t.light.intensity, 4);
        Assert.True(t.light.intensity > morning);
        Assert.Equal(1, g.main.total_hours_this_try);
        // One survived hour is counted and earns 5 XP.
        Assert.Equal(5, g.main.total_xp);
        bool slept = false;
        g.main.OnSleep += () => slept = true;
        // Sleeping in the bed raises OnSleep and moves the clock from 9 to 17.
        Tap("Bed");
        Run(2);
        Assert.True(slept);
        Assert.Equal(17, t.GameTime.H);
    }

    [Fact]
    public void Weather()
    {
        Game();
        WeatherController w = g.main.weather_controller;
        Assert.Equal(WeatherStates.Sunny, w.weatherState);
        Assert.Equal(0.002f, RenderSettings.fogDensity, 4);
        // Seeding Unity's random makes the scenario's picks repeat between runs.
        UnityEngine.Random.InitState(3);
        Run(4.5f);
        Assert.True(w.sunnyScenario.IsStarted);
        Assert.InRange(w.sunnyScenario.TimeLeft, 190, 360);
        // Zeroing TimeLeft makes the next frame end the sunny scenario and start a storm at full
        // rain.
        w.sunnyScenario.TimeLeft = 0;
        Engine.Step(Frame);
        Assert.Equal(WeatherStates.Storm, w.weatherState);
        Assert.Equal(1, w.Rain.RainIntensity);
        Run(1);
        Assert.InRange(RenderSettings.fogDensity, 0.005f, 0.025f);
        bool flash = false;
        // Steps up to 250 frames while the storm lasts and records whether the lightning light was
        // ever on. The loop's end is where the weather has turned back to sunny.
        for (int i = 0; i < 250 && w.weatherState == WeatherStates.Storm; i++)
        {
            Engine.Step(Frame);
            flash |= w.lighting.ShineLight.gameObject.activeSelf;
        }
        Assert.True(flash);
        Assert.Equal(WeatherStates.Sunny, w.weatherState);
        Assert.Equal(0, w.Rain.RainIntensity);
        // Fog returns to the sunny density 0.002 within 2.5 s.
        Run(2.5f);
        Assert.Equal(0.002f, RenderSettings.fogDensity, 4);
    }

    [Fact]
    public void TutorialSteps()
    {
        Game();
        TutorialMessage t = g.main.tutorial.messager;
        Run(1);
        Assert.Equal("Pick up 2 wood", t.label.text);
        Assert.Equal("Wood", t.icon.sprite.name);
        // Both pieces of wood on the ground carry a highlight during the first tutorial step.
        Assert.Equal(2, Object.FindObjectsOfType<HighlightScript>().Length);
        Tap("Wood");
        // Each pickup lowers the count shown in the message, from 2 to 1.
        Run(6);
        Assert.Equal("Pick up 1 wood", t.label.text);
        Tap("Wood");
        // The collected label values include Completed!, followed by the craft step with its axe
        // icon.
        Assert.Contains("Completed!", Watch(() => t.label.text, 10));
        Assert.Equal("Craft 1 stone axe", t.label.text);
        Assert.Equal("Stoneaxe", t.icon.sprite.name);

        // From the Kill state on: the small tutorial wolf, then the bed and the closing messages.
        Game(s => s.main.tutorial.current_state = 5);
        t = g.main.tutorial.messager;
        // The tutorial spawns a small wolf with 5 HP, 10 m from the player.
        Enemy wolf = Object.FindObjectsOfType<Enemy>().Single(e => e.Name == "Small wolf");
        Assert.Equal(5, wolf.max_hp);
        Assert.Equal(10, Vector3.Distance(wolf.transform.position, g.player.transform.position), 3);
        g.main.ObjectClick(wolf.gameObject);
        Run(4);
        Assert.Equal(0, wolf.current_hp);
        // Killing it moves the tutorial from state 5 to 6, the bed step.
        Assert.Equal(6, g.main.tutorial.current_state);
        Tap("Bed");
        // From the sleep step on, the messages run in this order, then the tutorial fades out and
        // deactivates.
        var seen = Watch(() => t.label.text, 30).SkipWhile(s => s != "Sleep 1 time in the bed");
        Assert.Equal(new[] { "Sleep 1 time in the bed", "Completed!", "Tutorial completed!", "Survive at island! Good luck!" }, seen);
        Assert.Equal(0, t.group.alpha, 3);
        Assert.False(g.main.tutorial.gameObject.activeSelf);
    }

    [Fact]
    public void Messages()
    {
        Game();
        MessageQueue q = Msg;
        // Two messages are queued. The first carries an icon and 10 XP, the second only text.
        MessageQueue.Add(new Message("Crafted", IOCollection.GetInfo(5).icon, 10));
        MessageQueue.Add(new Message("Inventory full"));
        Run(1);
        Assert.Equal(1, q.group.alpha);
        Assert.Equal("Crafted", q.label.text);
        Assert.Equal("Stoneaxe", q.icon.sprite.name);
        Assert.Equal("+ 10 XP", q.xp_label.text);
        // The first message has given way to the second after about 3.8 s. That one has no icon
        // and no XP line.
        Run(2.8f);
        Assert.Equal("Inventory full", q.label.text);
        Assert.False(q.icon.enabled);
        Assert.Equal("", q.xp_label.text);
        // With the queue empty, the panel fades out completely.
        Run(4);
        Assert.Equal(0, q.group.alpha);
    }

    [Fact]
    public void MapButtonAndMap()
    {
        Game();
        GameObject button = g.map.map_button.gameObject;
        // The map button stays hidden until the map item (10) is in the backpack.
        Assert.False(button.activeSelf);
        Tap("Map");
        Run(2);
        Assert.Contains(10, Backpack);
        Assert.True(button.activeSelf);
        Press(button.transform);
        Assert.True(g.map_panel.activeSelf);
        Image[] icons = g.map.map_image.GetComponentsInChildren<Image>();
        // Map icons in child order: the chest, the bed, then the player.
        Assert.Equal(new[] { "Chest", "Bed", "PlayerIcon" }, icons.Select(i => i.sprite.name));
        // The bed at (0, -12) on a 2000 m terrain, drawn on the 800 px map.
        Vector2 bed = icons[1].rectTransform.anchoredPosition;
        // 1346.7 / 2000 × 800 − 400 ≈ 138.68 and 843.79 / 2000 × 800 − 400 ≈ −62.48, so the map is
        // centred on zero.
        Assert.Equal(1346.7f / 2000 * 800 - 400, bed.x, 2);
        Assert.Equal(843.79f / 2000 * 800 - 400, bed.y, 2);
        Press(g.map_panel.transform.Find("Close"));
        Assert.False(g.map_panel.activeSelf);
        Press(Program.Ui("BackpackButton"));
        // Dropping the map from its slot hides the button again.
        Press(g.backpack.slots[Backpack.IndexOf(10)].icon);
        Press(g.backpack.action_button1);
        Run(1);
        Assert.DoesNotContain(10, Backpack);
        Assert.False(button.activeSelf);
        // Dropped and picked up again at once: the button stays.
        Press(Program.Ui("BackpackButton"));
        Tap("Map");
        Run(1);
        // Dropping the map and tapping it at once: the backpack ends with the map and the button
        // shown.
        Press(Program.Ui("BackpackButton"));
        Press(g.backpack.slots[Backpack.IndexOf(10)].icon);
        Press(g.backpack.action_button1);
        Press(Program.Ui("BackpackButton"));
        Tap("Map");
        Run(1);
        Assert.Contains(10, Backpack);
        Assert.True(button.activeSelf);
    }

    [Fact]
    public void Radiation()
    {
        Game();
        RadiationSource source = g.radiation;
        Assert.False(source.gameObject.activeSelf);
        // Walking to (30, 21) for 10.5 s reaches the radiation area, which activates with the
        // geiger at volume 0.1.
        TapGround(30, 21);
        Run(10.5f);
        Assert.True(source.gameObject.activeSelf);
        Assert.Equal(0.1f, source.audioGeiger.volume, 2);
        // Five metres further, at (30, 26), the geiger rises to 0.6.
        TapGround(30, 26);
        Run(2);
        Assert.Equal(0.6f, source.audioGeiger.volume, 2);
    }

    [Fact]
    public void CameraPinchZoom()
    {
        Game();
        CameraZoom zoom = g.zoom;
        TapGround(6, 0);
        Run(3);
        Vector3 p = g.player.transform.position;
        Assert.Equal(p.x, zoom.transform.position.x, 3);
        // The camera follows the player on x and stands offset on z by the curve at zoom 0.5, at
        // height 20.
        Assert.Equal(p.z + zoom.offsetZ.Evaluate(0.5f), zoom.transform.position.z, 3);
        Assert.Equal(20, zoom.transform.position.y, 3);
        // The two touches start 200 px apart and spread 50 px each way per frame, ending 700 px
        // apart. Spreading them takes zoom_value from 0.5 to 0.3.
        for (int i = 0; i <= 5; i++)
        {
            Input.touches = new[] { new Touch { position = new Vector2(860 - 50 * i, 540) }, new Touch { position = new Vector2(1060 + 50 * i, 540) } };
            Engine.Step(Frame);
        }
        // Clearing the touches keeps later frames from reading the pinch.
        Input.touches = null;
        Assert.Equal(0.3f, zoom.zoom_value, 3);
        Assert.Equal(zoom.distance.Evaluate(0.3f), zoom.transform.position.y, 3);
    }

    [Fact]
    public void Joystick()
    {
        Game();
        var centre = new Vector2(300, 300);
        g.joystick.OnPointerDown(new PointerEventData(g.events) { position = centre });
        // A drag of (50, −30) px reads as axes 0.5 and −0.3. A 400 px drag clamps to 1, and
        // release resets both axes to 0.
        g.joystick.OnDrag(new PointerEventData(g.events) { position = centre + new Vector2(50, -30) });
        Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        Assert.Equal(-0.3f, CrossPlatformInputManager.GetAxis("Vertical"), 3);
        g.joystick.OnDrag(new PointerEventData(g.events) { position = centre + new Vector2(400, 0) });
        Assert.Equal(1, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        g.joystick.OnPointerUp(new PointerEventData(g.events) { position = centre });
        Assert.Equal(0, CrossPlatformInputManager.GetAxis("Horizontal"));
        Assert.Equal(0, CrossPlatformInputManager.GetAxis("Vertical"));
    }

    [Fact]
    public void Explosives()
    {
        Game();
        InteractableObject tnt = IOCollection.Build(14, new Vector3(5, 0, -5));
        InteractableObject rock = Find("Rock");
        // One frame lets the built TNT settle before it is clicked.
        Engine.Step(Frame);
        g.main.ObjectClick(tnt.gameObject);
        Run(1.5f);
        // The clicked TNT is replaced by a blast effect at its position. The damage lands about
        // 1.5 s later, after the rock still reads 30.
        Assert.True(tnt == null);
        TNT_Effect bomb = Object.FindObjectOfType<TNT_Effect>();
        Assert.Equal(new Vector3(5, 0, -5), bomb.transform.position);
        Run(1.5f);
        Assert.Equal(30, rock.HP);
        Run(1.6f);
        Assert.True(bomb == null);
        // 4 m from the blast: (100 - 10) x (1 - 4 / 5) + 10 = 28.
        Assert.Equal(2, rock.HP, 3);
        // The player, 2 m away, takes (100 - 10) x (1 - 2 / 5) + 10 = 64.
        Assert.Equal(136, g.player.hp.CurrentValue, 1);
        Assert.Equal("Explosion", g.sounder.source.lastPlayedClip.name);

        // Past the radius: a wolf whose body reaches in from 5.7 m is not healed, one at 7 m is untouched.
        var spawn = Object.FindObjectOfType<EnemyController>();
        Enemy near = spawn.CreateEnemy(1, new Vector3(35.7f, 0, 0)), far = spawn.CreateEnemy(1, new Vector3(37, 0, 0));
        // A second blast 30 m along x: the near wolf at 5.7 m and the far one at 7 m, both of type
        // 1 with 40 HP.
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/Explosive")).transform.position = new Vector3(30, 0, 0);
        Run(3.2f);
        Assert.InRange(near.current_hp, 0, 40);
        Assert.Equal(40, far.current_hp);
    }

    [Fact]
    public void TreesKeptFelled()
    {
        Game();
        InteractableObject tree = Find("Tree");
        // Felled by hand clicks over 15 s, the tree's ID 0 is recorded among the destroyed trees.
        g.main.ObjectClick(tree.gameObject);
        Run(15);
        Assert.True(tree == null);
        Assert.Equal(new[] { 0 }, TreeLoader.DestroyedTreesIDs);
        // A lethal hit and continue reload the game. The saved level_data keeps the tree gone, so
        // only two trees (ID 11) remain and none at (8, 0, −2).
        g.player.TakeDamage(500);
        Run(2);
        Press(g.death.continue_button.transform);
        g = Program.game;
        Assert.Equal("{\"destroyed_trees\":[0]}", PlayerPrefs.GetString("level_data"));
        Assert.Equal(2, Count(11));
        Assert.DoesNotContain(Object.FindObjectsOfType<InteractableObject>(), i => i.ID == 11 && i.transform.position == new Vector3(8, 0, -2));
    }

    [Fact]
    public void GardenBedGrows()
    {
        Game();
        // After 30.2 s a berry (3) has grown on the garden bed at (4, 0, −5).
        Run(30.2f);
        Assert.Equal(new Vector3(4, 0, -5), Find("Berries").transform.position);
        Tap("Berries");
        Run(2);
        Assert.Equal(new[] { 2, 3, 3, 3 }, Backpack);
        // After picking, no berry is there for 25 s, and a new one appears within the next 6.
        Run(25);
        Assert.Equal(0, Count(3));
        Run(6);
        Assert.Equal(1, Count(3));
    }

    [Fact]
    public void EnemySpawn()
    {
        Game();
        // The scene starts with exactly one wolf at 40 HP, idle at (0, 0, 15) while the player is
        // far.
        Enemy wolf = Assert.Single(Object.FindObjectsOfType<Enemy>());
        Assert.Equal("Wolf", wolf.Name);
        Assert.Equal(40, wolf.current_hp);
        Run(2);
        Assert.Equal(new Vector3(0, 0, 15), wolf.transform.position);
        // When the player comes to (0, 1), the wolf closes in below z = 13.
        TapGround(0, 1);
        Run(3);
        Assert.True(wolf.transform.position.z < 13);
    }

    [Fact]
    public void Bullets()
    {
        Game();
        Enemy wolf = Object.FindObjectOfType<Enemy>();
        // Each shot lands at once: the simple shot takes 40 to 35, and the shotgun 35 to 20.
        var simple = (SimpleBullet)Program.Shot("simple");
        Assert.Equal(35, wolf.current_hp);
        Assert.True(simple.bulletPath.GetPosition(1).z > 14);
        Run(3);
        // A spent bullet is deactivated and parented under its type's parent object.
        Assert.False(simple.gameObject.activeSelf);
        Assert.Equal("SimpleBulletParent", simple.transform.parent.name);
        var shotgun = (ShotgunBullet)Program.Shot("shotgun");
        Assert.Equal(20, wolf.current_hp);
        Run(2.1f);
        Assert.Equal("ShotgunBulletParent", shotgun.transform.parent.name);
        BaseBullet flying = Program.Shot("simple");
        Engine.Step(Frame);
        Assert.True(flying.gameObject.activeSelf);
        // Equipping item 5 takes a bullet still in flight out of play the same way.
        g.player.EquipedItem = IOCollection.GetInfo(5);
        Assert.False(flying.gameObject.activeSelf);
        Assert.Equal("SimpleBulletParent", flying.transform.parent.name);
        // The rocket finishes the wolf within a second, and the rocket object is destroyed.
        BaseBullet rocket = Program.Shot("rocket");
        Run(1);
        Assert.Equal(0, wolf.current_hp);
        Run(2.5f);
        Assert.True(rocket == null);
        // A wolf to the side: the rocket flies along its facing to it.
        Enemy side = Object.FindObjectOfType<EnemyController>().CreateEnemy(1, g.player.transform.position + new Vector3(15, 0, 0));
        side.BehaviourActivated = false;
        Program.Shot("rocket");
        Run(1);
        Assert.Equal(0, side.current_hp);
        // With nothing left to hit, Shot returns null.
        Assert.Null(Program.Shot("simple"));
    }

    [Fact]
    public void Highlights()
    {
        Game();
        Renderer tree = Find("Tree").GetComponent<Renderer>();
        var outline = tree.gameObject.AddComponent<HighlightScript>();
        // Draw swaps the tree's first material for a Highlight copy whose _Outline width pulses
        // between 0.005 and 0.009.
        outline.Draw();
        Run(1);
        Assert.Equal("Highlight", tree.sharedMaterials[0].name);
        Assert.InRange(tree.sharedMaterials[0].GetFloat("_Outline"), 0.005f, 0.009f);
        Material copy = tree.sharedMaterials[0];
        // Removing the outline restores the tree's own material one frame later. The copy is
        // destroyed the frame after.
        Object.Destroy(outline);
        Engine.Step(Frame);
        Assert.Equal("Tree", tree.sharedMaterials[0].name);
        Engine.Step(Frame);
        Assert.True(copy == null);
        Transform craft = Program.Ui("CraftButton");
        var bubble = craft.gameObject.AddComponent<BubbleHighlight>();
        // The bubble is placed first among its siblings and tilted 50 degrees. Destroy removes it
        // a frame later.
        bubble.Draw();
        Run(1);
        Transform b = bubble.bubble;
        Assert.Equal(0, b.GetSiblingIndex());
        Assert.Equal(50, b.localEulerAngles.z, 0);
        bubble.Destroy();
        Engine.Step(Frame);
        Assert.True(b == null);
        // The craft button's Outline stays opaque, and its distance moves between 1 and 5.
        Outline ui = craft.GetComponent<Outline>();
        Assert.Equal(1, ui.effectColor.a);
        float before = ui.effectDistance.x;
        Run(0.3f);
        Assert.NotEqual(before, ui.effectDistance.x);
        Assert.InRange(ui.effectDistance.x, 1, 5);

        // The tutorial's outlines, refreshed each second, leave the trees as they were.
        Game(s => s.main.tutorial.current_state = 3);
        Run(2.5f);
        g.player.EquipedItem = IOCollection.GetInfo(5);
        Tap("Tree");
        Run(3);
        Assert.Equal(4, g.main.tutorial.current_state);
        Assert.Equal("Tree", Find("Tree").GetComponent<Renderer>().sharedMaterials[0].name);
    }

    [Fact]
    public void UiAnimations()
    {
        Game();
        MusicByAnimation music = g.music;
        float x = music.button.localPosition.x;
        // Two quick presses leave the music panel open, with the button moved 120 to the right and
        // its arrow pointing left.
        Press(music.button);
        Press(music.button);
        Run(1);
        Assert.Equal(1, music.upper.fillAmount);
        Assert.Equal(x + 120, music.button.localPosition.x, 2);
        Assert.Equal("ToLeft", music.button_image.sprite.name);
        Transform craft = Program.Ui("CraftButton");
        float scale = craft.localScale.x;
        // The craft button pulses, scaling between 1 and 1.1.
        Run(0.2f);
        Assert.NotEqual(scale, craft.localScale.x);
        Assert.InRange(craft.localScale.x, 1, 1.1f);
        NiceFillBar bar = g.main.player_frame.hp_slider;
        // 160 damage leaves 40 HP. The main fill drops at once, while the aux fill starts at 1 and
        // settles on 0.2 within 3 s.
        g.player.TakeDamage(160);
        Run(0.1f);
        Assert.True(bar.main_fill.fillAmount < 1);
        Assert.Equal(1, bar.aux_fill.fillAmount);
        Run(3);
        Assert.Equal(0.2f, bar.aux_fill.fillAmount, 3);
        // At low HP the add_hp button pulses and the HP fill changes colour.
        Assert.NotEqual(Vector3.one, g.add_hp.transform.localScale);
        Assert.NotEqual(Color.white, bar.main_fill.color);

        Menu();
        // Selecting island 1 opens the blocker: its shadow fades in to alpha 0.5 and the window
        // scales to 1.
        m.menu.SelectIsland(1);
        Run(0.25f);
        Assert.InRange(m.blocker.shadow.color.a, 0.1f, 0.4f);
        Run(0.5f);
        Assert.Equal(0.5f, m.blocker.shadow.color.a, 3);
        Assert.Equal(Vector3.one, m.blocker.window.localScale);
        // Closing fades the blocker away within 0.6 s. The padlock on island 1 then floats between
        // y 10 and 25, scaled below 1.
        Press(m.blocker.window.Find("Close"));
        Run(0.6f);
        Assert.False(m.blocker.gameObject.activeSelf);
        Transform padlock = m.menu.islands[1].transform.Find("Lock");
        Assert.InRange(padlock.localPosition.y, 10, 25);
        Assert.True(padlock.localScale.x < 1);
    }

    [Fact]
    public void ContentBrushSeeds()
    {
        Game();
        ContentBrush brush = g.brush;
        Assert.Equal(0, brush.transform.position.y, 3);
        // Each AddContent places a rock at (20, 0.1, −20) with a random scale between 0.5 and 1.
        brush.AddContent(false);
        brush.AddContent(false);
        GameObject first = brush.newcontentsContainer[0], second = brush.newcontentsContainer[1];
        Assert.Equal("Rock", first.name);
        Assert.Equal(new Vector3(20, 0.1f, -20), first.transform.position);
        Assert.InRange(first.transform.localScale.x, 0.5f, 1);
        // Cancel destroys only the last one placed. ClearList forgets the list but keeps the
        // objects.
        brush.Cancel();
        Assert.True(second == null);
        Assert.Single(brush.newcontentsContainer);
        brush.ClearList();
        Assert.Empty(brush.newcontentsContainer);
        Assert.True(first != null);
        // RemoveContent still destroys the first rock after the list was cleared, leaving one
        // object of ID 12.
        brush.RemoveContent();
        Assert.True(first == null);
        Assert.Equal(1, Count(12));
    }

    [Fact]
    public void RoadTapWalks()
    {
        Game();
        // A tap on (−4, −2) with the flag set still walks the player there.
        Program.GroundTap(-4, -2, true);
        Run(2);
        Assert.True(Vector3.Distance(new Vector3(-4, 0, -2), g.player.transform.position) < 0.1f);
    }

    [Fact]
    public void InterfaceNullCheck()
    {
        Game();
        var output = new StringWriter();
        TextWriter console = System.Console.Out;
        // Console output is captured to read what the component logs. The finally block restores
        // it, so later tests print as before.
        System.Console.SetOut(output);
        try
        {
            var test = new GameObject("testInterfaceNull").AddComponent<testInterfaceNull>();
            InteractableObject wood = Find("Wood");
            test.io = wood;
            Engine.Step(Frame);
            // Destroy takes effect at the end of the frame. Two logs read the reference as present
            // before the third sees it as null.
            Object.Destroy(wood.gameObject);
            Engine.Step(Frame);
            Engine.Step(Frame);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        string[] printed = output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l == "[log] True" || l == "[log] False").ToArray();
        Assert.Equal(new[] { "[log] False", "[log] False", "[log] True" }, printed);
    }
}
