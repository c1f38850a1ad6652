// One test per thing the menu scene does for the player.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("game")]
public class MenuTests : SceneTest
{
    [Fact]
    public void LanguageChoice()
    {
        Menu();
        LanguageSelector l = m.language;
        // Language cycles wrap both ways: prev from English gives Français with its flag, and next
        // twice gives Русский.
        Assert.Equal("English", l.lang_label.text);
        Press(l.prev_button);
        Assert.Equal("Français", l.lang_label.text);
        Assert.Equal("FlagFr", l.flag.sprite.name);
        Press(l.next_button);
        Assert.Equal("English", l.lang_label.text);
        Press(l.next_button);
        Assert.Equal("Русский", l.lang_label.text);
        // Browsing does not change the language until Confirm.
        Assert.Equal(Languages.En, Translator.Langeage);
        Press(l.transform.Find("Confirm"));
        // Confirm reloads the menu, so m is read again. Labels and translations are now Russian.
        m = Program.menu;
        Assert.Equal(Languages.Ru, Translator.Langeage);
        Assert.Equal("Русский", m.language.lang_label.text);
        Assert.Equal("Остров 1", m.menu.islands[0].text.text);
        Assert.Equal("Съесть", Translator.Translate("Consume"));
    }

    [Fact]
    public void Islands()
    {
        // 100 starting XP is level 2, which opens islands 1 and 2 but not island 3.
        PlayerPrefs.SetInt("XPOnStart", 100);
        Menu();
        Assert.Equal(new[] { "Island 1", "Island 2", "Island 3" }, m.menu.islands.Select(i => i.text.text));
        Assert.Equal(new[] { true, true, false }, m.menu.islands.Select(i => i.Active));
        // Island 3 shows the blocker with its level 4 requirement instead of loading.
        Program.Island(3);
        Engine.Step(Frame);
        Assert.True(m.blocker.gameObject.activeSelf);
        Assert.Equal("Reach level 4 to open island", m.blocker.level_label.text);
        Press(m.blocker.window.Find("Close"));
        // Island 2 shows the loading screen with a percentage between 30 and 60 after a second and
        // one of its tips. Within 2.5 s the Game scene is running with the XP carried over.
        Program.Island(2);
        Run(1);
        Assert.True(m.loading.gameObject.activeSelf);
        Assert.InRange(int.Parse(m.loading.percent_label.text.Replace(" %", "")), 30, 60);
        Assert.Contains(m.loading.tip_label.text, m.loading.tips);
        Run(1.5f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(100, Program.game.main.total_xp);
    }
}
