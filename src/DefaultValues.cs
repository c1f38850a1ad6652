/*
 * Shared static defaults: the equipped-item stats used for bare hands, and a named sprite lookup
 * filled once when the class is first used.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DefaultValues
{
    /// <summary>
    /// Bare hands: weak, short ranged, no gather type.
    /// </summary>
    public static EqipableItemInfo default_equiped_item_info = new EqipableItemInfo
    {
        type = GatherType.NONE,
        base_value = 5,
        effective_range = 2.5f,
        attack_cd = 1
    };

    /// <summary>
    /// Each sprite is loaded from Resources/Sprites during static initialisation; a missing asset
    /// leaves a null value under its key.
    /// </summary>
    public static Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>
    {
        { "BubbleLight", Resources.Load<Sprite>("Sprites/BubbleLight") }
    };
}
