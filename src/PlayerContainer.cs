/*
 * Inventory panel for the player, built on Container. Clicking a slot highlights it and offers up
 * to two action buttons; their delegates are kept in action1 and action2, and DoAction1 and
 * DoAction2 run them. Drop passes the item to IOCollection.Build at the owner's position. Equip
 * sets the player's equipped item. Consume feeds the item to the player and plays a sound. Button
 * show and hide events are forwarded through OnButtonActivated and OnButtonHide, and
 * WindowController.Serch follows whether the panel is enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class PlayerContainer : Container, IMenuWithOptionalButtons
{
    public Action<ContainerActionButton> OnButtonActivated;
    public Action<ContainerActionButton> OnButtonHide;
    private Action action1 = null;
    private Action action2 = null;

    public ContainerActionButton action_button1;
    public ContainerActionButton action_button2;
    public Transform owner;
    public Dictionary<int, int> Ammo;

    private object object_lock = new object();

    public void Init()
    {
        // Keys 62 to 68 start at zero; SetButton treats the same id range as ammo.
        Ammo = new Dictionary<int, int> { { 62, 0 }, { 63, 0 }, { 64, 0 }, { 65, 0 }, { 66, 0 }, { 67, 0 }, { 68, 0 } };

        // Each lambda reads OnButtonActivated or OnButtonHide when it fires, so listeners added
        // after Init are still reached.
        action_button1.OnShow += (obj) => { if (OnButtonActivated != null) OnButtonActivated(obj); };
        action_button2.OnShow += (obj) => { if (OnButtonActivated != null) OnButtonActivated(obj); };
        action_button1.OnHide += (obj) => { if (OnButtonHide != null) OnButtonHide(obj); };
        action_button2.OnHide += (obj) => { if (OnButtonHide != null) OnButtonHide(obj); };
        base.Init();
    }
    protected override void SetButton(int index, int ior)
    {
        slots[index].Set(ior);
        // For ids 62 to 68 the slot text is that id's count in the player's backpack Ammo, not
        // this container's; e.g. id 63 with value 12 shows "12". Other ids get empty text.
        slots[index].RefreshInfo(string.Format("{0}",ior>=62 && ior<=68? MainController.Instance.player.backpack.Ammo[ior].ToString(): string.Empty));
        
    }

    public bool Opened { get { return gameObject.activeSelf; } }

    public override void OnSlotClick(ContainerSlot slot)
    {
        if (selected_slot != null)
            selected_slot.Highlighted = false;

        selected_slot = slot;
        selected_slot.Highlighted = true;

        // Both buttons are hidden first, so only the ones that fit the newly chosen item show
        // again.
        action_button1.Hide();
        action_button2.Hide();

        InteractableObject info = IOCollection.GetInfo(slot.io);

        // Buildings cannot be dropped, so button 1 stays hidden for them.
        if (!info.is_building)
        {
            action_button1.Show("Drop");
            action1 = delegate { ActionDrop(slot.io); };
        }

        if (info.is_eqipable)
        {
            action_button2.Show("Eqip");
            action2 = delegate { ActionEqip(slot.io); };
        }

        // This runs after the equip check, so an item that is both equipable and consumable ends
        // with button 2 reading Consume and action2 consuming it.
        if (info.is_consumable)
        {
            action_button2.Show("Consume");
            action2 = delegate { ActionConsume(slot.io); };
        }

    }

    public void DoAction1()
    {
        if (action1 != null)
            action1();
    }

    public void DoAction2()
    {
        if (action2 != null)
            action2();
    }

    private void ActionDrop(int io_id)
    {
        // Each action hides the buttons and removes the item before acting on it, so listeners
        // hear of the change, then re-sorts the slots.
        HideButtons();
        Remove(io_id);
        IOCollection.Build(io_id, owner.position);
        Sort();
    }
    private void ActionEqip(int io_id)
    {
        HideButtons();
        Remove(io_id);
        InteractableObject io = IOCollection.GetInfo(io_id);
        MainController.Instance.player.EquipedItem = io;
        Sort();
    }
    private void ActionConsume(int io_id)
    {
        HideButtons();
        Remove(io_id);
        InteractableObject item = IOCollection.GetInfo(io_id);
        MainController.Instance.player.Consume(item);
        Sounder.Instance.Play("PlayerEating");
        Sort();
    }

    void OnEnable()
    {
        // Clears any selection left from the last time the panel was open.
        HideButtons();
        WindowController.Serch = true;
    }

    void OnDisable()
    {
        WindowController.Serch = false;
    }

    public void HideButtons()
    {
        if (selected_slot != null)
            selected_slot.Highlighted = false;
        selected_slot = null;
        action_button1.Hide();
        action_button2.Hide();
    }
}
