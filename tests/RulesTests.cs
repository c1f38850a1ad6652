// The rules, branches and error paths the game rests on, through the scene as the player meets them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class RulesTests : SceneTest
{
    [Fact]
    public void Container_FullBackpackAndBatchRejection()
    {
        Game();
        PlayerContainer bp = g.backpack;
        var added = new List<int>();
        var removed = new List<int>();
        bp.OnAdd += added.Add;
        bp.OnRemove += removed.Add;
        // The backpack has 12 slots and holds 3 items. Ten more would not fit, so the whole batch
        // is refused and no item is added or reported.
        Assert.False(bp.Add(Enumerable.Repeat(4, 10).ToArray()));
        Assert.Equal(new[] { 2, 3, 3 }, Backpack);
        Assert.Empty(added);
        // Nine fill it exactly, and the slots show the same items as Backpack.
        Assert.True(bp.Add(Enumerable.Repeat(4, 9).ToArray()));
        Assert.Equal(Backpack, bp.slots.Select(s => s.io));
        // Each removed item is reported in request order. One more 4 then leaves 8 items, so slot
        // 8 is empty.
        bp.Remove(new[] { 4, 4, 3 });
        Assert.Equal(new[] { 2, 3, 4, 4, 4, 4, 4, 4, 4 }, Backpack);
        bp.Remove(4);
        Assert.Equal(new[] { 4, 4, 3, 4 }, removed);
        Assert.True(bp.slots[8].Empty);
        // Four wood fill the 12 slots, so a single 4 is refused.
        Assert.True(bp.Add(new[] { 1, 1, 1, 1 }));
        added.Clear();
        Assert.False(bp.Add(4));
        // A wood tap with a full backpack gives the Inventory full message and leaves both wood on
        // the ground.
        Tap("Wood");
        Run(1.5f);
        Assert.Equal("Inventory full", Msg.label.text);
        Assert.Equal(12, Backpack.Count);
        Assert.Equal(2, Count(1));
        // A refused item was not added: nobody may hear that it was.
        Assert.Empty(added);
    }

    [Fact]
    public void Slots_EmptySlotTapOffersNothing()
    {
        Game();
        Press(Program.Ui("BackpackButton"));
        // Slot 5 is empty with three items held, so neither panel offers an action and no ID 0
        // appears.
        Press(g.backpack.slots[5].icon);
        Assert.False(g.backpack.action_button1.gameObject.activeSelf || g.backpack.action_button2.gameObject.activeSelf);
        Assert.False(g.loot.action_button1.gameObject.activeSelf);
        Assert.DoesNotContain(0, Backpack);
    }

    [Fact]
    public void Craft_CardsNeedEveryComponentCopy()
    {
        Game();
        g.backpack.Add(1);
        CraftMenu c = g.craft;
        Press(Program.Ui("CraftButton"));
        Run(0.6f);
        CraftCard axe = c.craft_cards[0], pick = c.craft_cards[1], bow = c.craft_cards[3];
        Assert.True(axe.EnableToCraft);
        // With one wood, one stone and two 3s, the pick's third component and the bow's last two
        // are dimmed to 0.3, as is the whole pick card.
        Assert.Equal(new[] { 1f, 1f, 0.3f }, Alphas(pick));
        Assert.Equal(new[] { 1f, 0.3f, 0.3f }, Alphas(bow));
        Assert.Equal(0.3f, pick.GetComponent<CanvasGroup>().alpha);
        // Press returns false on the uncraftable pick and nothing is spent.
        Assert.False(Press(pick));
        Assert.Equal(new[] { 1, 2, 3, 3 }, Backpack);
        // Craftable cards are sorted ahead of the rest.
        Assert.True(c.craft_cards.Where(k => k.EnableToCraft).All(k => k.transform.GetSiblingIndex() < 2));
        // A second 2 lights the pick's third icon, so each listed copy needs its own item.
        g.backpack.Add(2);
        Assert.True(pick.EnableToCraft);
        Assert.Equal(new[] { 1f, 1f, 1f }, Alphas(pick));
        // Dropping the only wood from the open backpack leaves nothing to craft an axe from.
        Press(Program.Ui("BackpackButton"));
        Press(g.backpack.slots[0].icon);
        Press(g.backpack.action_button1);
        Assert.DoesNotContain(1, Backpack);
        Assert.False(axe.EnableToCraft);
    }

    /// <summary>
    /// Reads the alpha of the first N component icons, N being the recipe's component count.
    /// </summary>
    static float[] Alphas(CraftCard card) => card.component_icons.Take(card.Recipe.components_id.Length)
        .Select(i => i.GetComponent<CanvasGroup>().alpha).ToArray();

    [Fact]
    public void Hunger_StarvingAndLowHpOverlay()
    {
        Game();
        PlayerScript p = g.player;
        Image overlay = g.main.overlay.low_hp_overlay;
        // 180 damage leaves 20 HP. After Initialize, add_hp restores 200, hides the overlay and
        // stops the button's pulse.
        p.TakeDamage(180);
        // Ads.Awake has run: only now may the test put the ad stand-in in test mode.
        Advertisement.Initialize("0", true);
        Press(g.add_hp);
        Assert.Equal(200, p.hp.CurrentValue);
        Assert.False(overlay.gameObject.activeSelf);
        Assert.Equal(Vector3.one, g.add_hp.transform.localScale);
        // Hunger 29 is below the 30 threshold.
        p.hunger.CurrentValue = 29;
        // One message on turning hungry, none on each tick after.
        Assert.Equal(new[] { "", "I'm so hungry!", "" }, Watch(() => Msg.group.alpha > 0 ? Msg.label.text : "", 10));
        // At 4 HP with hunger about to empty, the first starving hit of 4 brings HP to 0 and the
        // death screen.
        p.hunger.CurrentValue = 1;
        p.TakeDamage(196);
        Run(4.2f);
        Assert.Equal(0, p.hp.CurrentValue);
        Assert.True(g.death.gameObject.activeSelf);
    }

    [Fact]
    public void Tutorial_ProgressCountsOnlyTheStatesItem()
    {
        Game();
        Tutorial.TutorialController t = g.main.tutorial;
        // The map is not the wood this state asks for, so the remaining count stays 2 and the
        // state stays 0.
        Tap("Map");
        Run(2);
        Assert.Equal(2, t.states[0].count);
        Assert.Equal(0, t.current_state);

        // The craft state counts its own recipe only.
        Game(s => s.main.tutorial.current_state = 1);
        t = g.main.tutorial;
        g.backpack.Add(new[] { 1, 1, 2 });
        Press(Program.Ui("CraftButton"));
        Run(0.6f);
        // Card 4 is not the axe, so the craft state stays. The axe card advances it to 2.
        Press(g.craft.craft_cards[4]);
        Assert.Equal(1, t.current_state);
        Run(0.6f);
        Press(g.craft.craft_cards[0]);
        Assert.Equal(2, t.current_state);
    }

    void OpenChest()
    {
        // Waits 2 s for the player to walk to the chest and open its panel.
        Tap("Chest");
        Run(2);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Loot_CollectFirearmCountsAmmo(bool owned)
    {
        Game();
        if (owned)
            g.backpack.Add(62);
        OpenChest();
        // Slot 3 holds the 62. Collecting it leaves one 62 in the backpack with 12 rounds, whether
        // or not one was owned before.
        Press(g.loot.slots[3].icon);
        Press(g.loot.action_button1);
        Assert.Equal(new[] { 4, 9, 9, 67, 68 }, g.loot.GetContainer());
        Assert.Single(Backpack, 62);
        Assert.Equal(12, g.backpack.Ammo[62]);
    }

    [Fact]
    public void Loot_OnlyGetShrinksAndFullBackpackKeepsTheRest()
    {
        Game();
        LootableContainer l = g.loot;
        // Seven wood make 10 items. Into the chest nothing can be added.
        g.backpack.Add(Enumerable.Repeat(1, 7).ToArray());
        OpenChest();
        Assert.False(l.Add(1));
        Press(l.slots[0].icon);
        // Taking slot 0 shrinks the chest to 5 slots and hides the sixth slot's border.
        Press(l.action_button1);
        Assert.Equal(5, l.max_size);
        Assert.False(l.slots[5].border.gameObject.activeSelf);
        // CollectAll takes only what fits, two slots' worth, then reports Inventory full.
        Press(l.transform.Find("CollectAll"));
        Assert.Equal("Inventory full", Msg.label.text);
        Assert.Equal(12, Backpack.Count);
        Press(l.transform.Find("Close"));
        // Reopened, the chest keeps the items left and 4 slots.
        OpenChest();
        Assert.Equal(new[] { 9, 62, 67, 68 }, l.GetContainer());
        Assert.Equal(4, l.max_size);
    }

    [Theory]
    [InlineData(8, 16)]
    [InlineData(62, 20)]
    public void Fight_RangedWeaponsSpendAmmo(int weapon, float wolfHp)
    {
        Game();
        // The bow gets two arrows (9), and item 62 gets one round. Bow: two arrows of 12 take 40
        // to 16. Pistol: one round of 20 takes 40 to 20.
        if (weapon == 8)
            g.backpack.Add(new[] { 9, 9 });
        else
            g.backpack.Ammo[weapon] = 1;
        g.player.EquipedItem = IOCollection.GetInfo(weapon);
        Enemy wolf = Object.FindObjectOfType<Enemy>();
        wolf.BehaviourActivated = false;
        g.main.ObjectClick(wolf.gameObject);
        Run(6);
        Assert.Equal(wolfHp, wolf.current_hp);
        Assert.DoesNotContain(9, Backpack);
        Assert.Equal(0, g.backpack.Ammo[62]);
        // Once the ammo is spent, the fight ends with the Out of ammunition message.
        Assert.Equal("Out of ammunition", Msg.label.text);
        Assert.False(g.player.Fighting);
    }

    [Theory]
    [InlineData(67, 6, 1)]
    [InlineData(68, 2, 2)]
    public void Fight_SplashAndPelletsCountEachKillOnce(int weapon, float x, int kills)
    {
        Game();
        // Seeding Unity's random keeps the pellet spread the same between runs.
        UnityEngine.Random.InitState(1);
        Enemy wolf = Object.FindObjectOfType<Enemy>();
        // A second type 1 wolf stands x metres from the first. The rocket (67) kills only the
        // first, while the shotgun (68) kills both at 2 m.
        Enemy other = Object.FindObjectOfType<EnemyController>().CreateEnemy(1, new Vector3(x, 0, 16));
        wolf.BehaviourActivated = other.BehaviourActivated = false;
        var killed = new List<int>();
        g.player.OnKill += killed.Add;
        g.backpack.Ammo[weapon] = 8;
        g.player.EquipedItem = IOCollection.GetInfo(weapon);
        g.main.ObjectClick(wolf.gameObject);
        Run(6);
        Assert.Equal(0, wolf.current_hp);
        Assert.Equal(kills, killed.Count);
        // Each kill is reported once and worth 20 XP, however many hits land.
        Assert.Equal(20 * kills, g.main.total_xp);
    }

    [Theory]
    [InlineData(20, 10, 8, 0, 4, 10)]
    [InlineData(8, 40, 0, 30, 9, 10)]
    public void Clock_AddTimeWraps(int h, int m, int addH, int addM, int H, int M)
    {
        // 20:10 plus 8 h wraps to 4:10, and 8:40 plus 30 min carries into 9:10. 60.1 s then adds
        // one hour.
        Game(s => s.main.time_controller.StartTime = new HourMin { h = h, m = m });
        TimeController t = g.main.time_controller;
        t.AddTime(addH, addM);
        Assert.Equal((H, M), (t.GameTime.H, t.GameTime.M));
        Run(60.1f);
        Assert.Equal((H + 1, M), (t.GameTime.H, t.GameTime.M));
    }

    [Fact]
    public void Clock_DayWrapsAtMidnight()
    {
        Game(s => s.main.time_controller.StartTime = new HourMin { h = 23, m = 30 });
        TimeController t = g.main.time_controller;
        // 23:30 plus 30.1 s reaches 0:00, and the light matches the curve at hour 0.
        Run(30.1f);
        Assert.Equal((0, 0), (t.GameTime.H, t.GameTime.M));
        Assert.Equal(t.lighting_curve_by_24h.Evaluate(0), t.light.intensity, 3);
    }
}
