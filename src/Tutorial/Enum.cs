/*
 * Shared game-wide enums, event delegate types, window interfaces and achievement identifier
 * constants.
 */
using System;
using UnityEngine;

/// <summary>
/// None is 0, so a default or unassigned value means no weapon.
/// </summary>
public enum TypeWeapon{
    None, 
	Knife, 
	Pistol,
	Granade,
	Skorpion,
	Rocket,
	Ak47,
	M16,
	UMP45,
	Shotgun
}

public enum Weapon{
	/// <summary>
	/// UNARMED is 0 and RELAX is set to 8, so the values in between have no names.
	/// </summary>
	UNARMED, RELAX = 8
}

public enum GatherType
{
	NONE,
	PICK,
	AXE,
	SHOWEL,
	WEAPON,
	FISHING
}

public enum Languages
{
	Cn, // Chinese
	En, // Engish
	Fr, // French
	Ge, // German
	It, // Italian
	Jp, // Japanesse
	Ko, // Korean
	Ru, // Russian
	Sp, // Spanish
	MULTI // Multi-lingual
}

/// <summary>
/// Values 0 to 3 in this order; SlideEvent carries one of them.
/// </summary>
public enum Dir4
{
	Top,
	Bottm,
	Left,
	Right
}

public enum Layers
{
	Default,
	Back, 
	Main, 
	InGamePopop, 
	UI, 
	Popup
}

namespace Tutorial {
    public enum TutorType
    {
        Inspect, Craft, Eqip, Gather, Build, Consume, Kill, Sleep
    }
}

public delegate void GameObjectEvent(GameObject sender);
public delegate void EmptyEvent();
public delegate void FloatEvent(float value);
public delegate void SlideEvent(Dir4 direction);
public delegate void BonusEvent(DateTime value);

/// <summary>
/// Both events pass the window itself, so one handler can serve several windows.
/// </summary>
public interface IWindow {
    event Action<IWindow> OnOpen;
    event Action<IWindow> OnClose;

    bool Opened { get; }
}

public interface IMenuWithOptionalButtons {
    void HideButtons();
}

/// <summary>
/// Achievement identifiers kept as compile-time string constants.
/// </summary>
public static class GooglePlayAchivements
{
    public const string achievement_five_day_at_island = "ACHIEVEMENT_ID_FIVE_DAY_AT_ISLAND";
    public const string achievement_fisherman = "ACHIEVEMENT_ID_FISHERMAN";
    public const string achievement_super_crafter = "ACHIEVEMENT_ID_SUPER_CRAFTER";
    public const string achievement_hunter = "ACHIEVEMENT_ID_HUNTER";
    public const string achievement_tutorial_completed = "ACHIEVEMENT_ID_TUTORIAL_COMPLETED";
    public const string achievement_fire_tamer = "ACHIEVEMENT_ID_FIRE_TAMER";
    public const string achievement_week_at_lost_island = "ACHIEVEMENT_ID_WEEK_AT_LOST_ISLAND";
    public const string achievement_block_crafter = "ACHIEVEMENT_ID_BLOCK_CRAFTER";
    public const string achievement_woodworker = "ACHIEVEMENT_ID_WOODWORKER";
    public const string achievement_farmer = "ACHIEVEMENT_ID_FARMER";
}
