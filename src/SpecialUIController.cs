using System;
using UnityEngine;

/// <summary>
/// Full-screen panels shown by name: "lose" is the death screen, whose XP count-up starts with it.
/// </summary>
public class SpecialUIController : MonoBehaviour
{
    [Serializable]
    public class Panel
    {
        public string name;
        public GameObject panel;
    }

    public static SpecialUIController Instance;

    public Panel[] panels;
    public DeathScreen death_screen;

    void Awake()
    {
        Instance = this;
    }

    public void Show(string name)
    {
        foreach (Panel p in panels)
        {
            if (p.name == name)
                p.panel.SetActive(true);
        }

        // The lose screen pauses the game; its count-up runs on unscaled time.
        if (name == "lose")
        {
            Time.timeScale = 0;
            death_screen.StartCoroutine(death_screen.crt_CountScore());
        }
    }
}
