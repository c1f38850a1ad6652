using System;
using System.Collections;
using Tutorial;
using UnityEngine;

/// <summary>
/// Starts the game scene: initialises every part in order, then turns the player's taps into
/// walking and interactions, and keeps the XP and the hours of this try.
/// </summary>
public class MainController : MonoBehaviour
{
    public static MainController Instance;

    [Header("Parts")]
    public PlayerScript player;
    public PlayerFrame player_frame;
    public Overlay overlay;
    public InteractionController inter_controller;
    public IOCollection io_collection;
    public CraftMenu craft_menu;
    public LootableContainer loot_window;
    public TimeController time_controller;
    public WeatherController weather_controller;
    public TutorialController tutorial;
    public BulletController bullet_controller;
    public Camera ui_camera;
    public Camera main_camera;

    [Header("Settings")]
    public int[] xp_to_lvl;
    public LayerMask ground_mask;
    public float interaction_distance = 2f;
    public float sleep_hours = 8;

    [Header("This try")]
    public int total_xp;
    public int total_xp_this_try;
    public int total_hours_this_try;

    public event Action<int> OnGather;
    public event Action OnSleep;

    InteractableObject gathered;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // A new try runs at normal speed, whatever the lose screen of the last one paused.
        Time.timeScale = 1;
        StaticData.Load();
        io_collection.Init();
        player.Init();
        loot_window.Init(player.backpack);
        craft_menu.Init(player.backpack);
        craft_menu.OnCraft += recipe => AddXP(recipe.reward);
        total_xp = StaticData.XPOnStart;
        player_frame.Init(xp_to_lvl, total_xp);
        time_controller.Init();
        time_controller.OnHourPlayed += HourPlayed;
        weather_controller.Init();
        tutorial.Init();
        bullet_controller.Init();
        inter_controller.Init(ui_camera, main_camera);
    }

    public void AddXP(int xp)
    {
        player_frame.AddXP(xp);
        total_xp += xp;
        total_xp_this_try += xp;
    }

    void HourPlayed()
    {
        total_hours_this_try++;
        AddXP(time_controller.xp_per_hour);
    }

    /// <summary>
    /// Walks to the ground point under the pointer, unless a window is open or under it.
    /// </summary>
    public void GroundClick()
    {
        if (WindowController.Serch || WindowController.mouse_over_it != null || UIInfo.UIClick)
            return;

        RaycastHit hit;
        if (!Physics.Raycast(main_camera.ScreenPointToRay(Input.mousePosition), out hit, 1000f, ground_mask))
            return;

        BreackProcess();
        inter_controller.Hide();
        player.destiny.Set(hit.point);
        player.UpdateDestination();
    }

    /// <summary>
    /// A tap on something in the world: an enemy is fought; an object is walked to and then
    /// looted, slept in, gathered or picked up.
    /// </summary>
    public void ObjectClick(GameObject target)
    {
        if (WindowController.Serch || WindowController.mouse_over_it != null)
            return;

        BreackProcess();
        Enemy enemy = target.GetComponentInParent<Enemy>();
        if (enemy != null)
        {
            player.destiny.Set(enemy.transform, player.CurrentRange);
            player.UpdateDestination();
            player.StartFight(enemy);
            inter_controller.ShowCard(enemy, enemy.Icon, enemy.Name);
            return;
        }

        InteractableObject io = target.GetComponentInParent<InteractableObject>();
        if (io == null || !io.is_selectable)
            return;

        inter_controller.ShowCard(io, io.icon, io.io_name);
        player.destiny.Set(io.transform, interaction_distance, () => Interact(io));
        player.UpdateDestination();
    }

    void Interact(InteractableObject io)
    {
        if (io == null)
            return;

        player.LookAt(io.transform);
        if (io.IsContainer)
            OpenLoot(io);
        else if (io.is_building)
            Sleep();
        else if (io.MaxHP > 0)
            StartGather(io);
        else
            PickUp(io);
    }

    void PickUp(InteractableObject io)
    {
        if (!player.backpack.Add(io.ID))
        {
            MessageQueue.Add(new Message("Inventory full"));
            return;
        }
        player.sounds.PlayAction("PickUp");
        inter_controller.Hide();
        Destroy(io.gameObject);
    }

    void OpenLoot(InteractableObject io)
    {
        loot_window.ovner = io.LootInfo;
        loot_window.max_size = io.LootInfo.max_size;
        loot_window.ovner_name.text = Translator.Translate(io.io_name);
        loot_window.Open();
        loot_window.Drop();
        loot_window.Fill(io.LootInfo.list.ToArray());
    }

    void Sleep()
    {
        time_controller.AddTime((int)sleep_hours, 0);
        OnSleep?.Invoke();
    }

    void StartGather(InteractableObject io)
    {
        gathered = io;
        io.OnDeath += Gathered;
        StartCoroutine("crt_Gather", io);
    }

    /// <summary>
    /// Hits the object with the equipped item every attack_cd seconds; a tool of the object's
    /// gather type hits harder.
    /// </summary>
    IEnumerator crt_Gather(InteractableObject io)
    {
        while (io != null)
        {
            EqipableItemInfo info = player.EquipedItem.eqipable_info;
            player.anim.SetTrigger("Attack");
            io.TakeDamage(info.base_value * io.gather_info.GetDmgMul(info.type));
            if (io != null)
                inter_controller.card.SetValue(io);
            yield return new WaitForSeconds(info.attack_cd);
        }
    }

    void Gathered(InteractableObject io)
    {
        OnGather?.Invoke(io.ID);
        BreackProcess();
    }

    /// <summary>
    /// Ends the gathering under way.
    /// </summary>
    public void BreackProcess()
    {
        StopCoroutine("crt_Gather");
        if (gathered != null)
            gathered.OnDeath -= Gathered;
        gathered = null;
    }
}
