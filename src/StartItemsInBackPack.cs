/*
 * On Start, adds the listed item ids to the player's backpack.
 */
using UnityEngine;

public class StartItemsInBackPack : MonoBehaviour {
    public int[] start_items_ids;
    void Start()
    {
        var container = MainController.Instance.player.backpack;
        container.Add(start_items_ids);
    }
}
