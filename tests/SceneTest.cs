// The start every test shares: no saved data, the scene built as the program builds it, and the
// player's taps and presses as the host makes them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>Every test class joins the "game" collection: they share the engine and its statics.</summary>
public abstract class SceneTest : System.IDisposable
{
    protected const float Frame = Program.Frame;
    protected GameScene g;
    protected MenuScene m;

    static SceneTest()
    {
        SceneManager.sceneLoaded += (scene, mode) => Program.Load(scene.name);
    }

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Translator.SwitchLanguage(Languages.En);
        Time.timeScale = 1;
        Input.touches = null;
        Debug.errors.Clear();
        UnityEngine.Random.InitState(0);
    }

    /// <summary>Nothing a frame ran may have logged an error or exception.</summary>
    public void Dispose()
    {
        Assert.Empty(Debug.errors);
    }

    /// <summary>Loads the game scene; setup sees the built scene before its first frame.</summary>
    protected GameScene Game(System.Action<GameScene> setup = null)
    {
        SceneManager.LoadScene("Game");
        g = Program.game;
        setup?.Invoke(g);
        Engine.Step(Frame);
        return g;
    }

    protected MenuScene Menu()
    {
        SceneManager.LoadScene("Menu");
        m = Program.menu;
        Engine.Step(Frame);
        return m;
    }

    protected static void Run(float seconds) => Engine.Run(seconds, Frame);

    /// <summary>The host's press, then a frame.</summary>
    protected static bool Press(Component c)
    {
        bool pressed = Program.Press(c);
        Engine.Step(Frame);
        return pressed;
    }

    /// <summary>The object the host's finger lands on by that name.</summary>
    protected static InteractableObject Find(string name) => Program.Find(name).GetComponent<InteractableObject>();

    protected void Tap(string name)
    {
        g.main.ObjectClick(Find(name).gameObject);
        Engine.Step(Frame);
    }

    protected static void TapGround(float x, float z)
    {
        Program.GroundTap(x, z);
        Engine.Step(Frame);
    }

    protected List<int> Backpack => g.player.backpack.GetContainer();

    /// <summary>How many selectable objects with that ID lie in the world.</summary>
    protected static int Count(int id) => Object.FindObjectsOfType<InteractableObject>().Count(i => i.ID == id && i.is_selectable);

    protected static MessageQueue Msg => Object.FindObjectOfType<MessageQueue>();

    protected string[] Buttons() => new[] { g.backpack.action_button1, g.backpack.action_button2 }
        .Where(b => b.gameObject.activeInHierarchy).Select(b => b.label.text).ToArray();

    /// <summary>Runs frames and lists each new value the probe shows.</summary>
    protected static List<string> Watch(System.Func<string> probe, float seconds)
    {
        var seen = new List<string> { probe() };
        for (int i = 0; i < Mathf.RoundToInt(seconds / Frame); i++)
        {
            Engine.Step(Frame);
            if (probe() != seen[seen.Count - 1])
                seen.Add(probe());
        }
        return seen;
    }
}
