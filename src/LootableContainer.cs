/*
 * Shows a Loot object's contents as a container, from which the player takes the selected item or
 * all items into their own container. Base Add and Remove calls are mirrored into the owner. With
 * only_get set, adds are refused, and each removal shrinks max_size and hides the last slot. Init
 * with the player's container must run before any take. Ids 62 to 68 already held are not added
 * again, and with only_get they add their IncludeAmmo count to the backpack's Ammo.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootableContainer : Container, IMenuWithOptionalButtons {

	Container player_container;

	public ContainerActionButton action_button1;
	public Loot ovner;
	public UnityEngine.UI.Text ovner_name;

	/// <summary>
	/// Determinates which container will be filled
	/// 	  3 - predefined loot for enemy
	///  	  2 - player death container ( will be saved )
	///      1 - default empty container
	/// </summary>
	public int ovner_id;

	public void Init(Container player_container) {
		Init();
		this.player_container = player_container;
	}

	public void HideButtons() {
		action_button1.Hide();

		if(selected_slot != null)
			selected_slot.Highlighted = false;
		selected_slot = null;
	}

	public void ActionGet() {
		//if we want to get drone, dog, bot, robot or dog backpack, it will update player data
		if (selected_slot.io >= 62 && selected_slot.io <= 68 )
		{
			// An id the player already holds or has equipped is not added again; only the ammo,
			// when only_get is set, and the displays change.
			if(player_container.Contains(selected_slot.io) || MainController.Instance.player.EquipedItem.ID == selected_slot.io)
			{
				if(ovner.only_get)
				{
					// Collection is indexed by id - 1, so id 62 reads entry 61.
					int count = IOCollection.Instance.Collection[selected_slot.io - 1].GetComponent<IncludeAmmo>().Count;
					MainController.Instance.player.backpack.Ammo[selected_slot.io] += count;
				}
				MainController.Instance.player.backpack.Sort();

				MainController.Instance.player.sounds.PlayAction("PickUp");
				MainController.Instance.player.RefreshEquipedInfo(selected_slot.io);
				Remove(selected_slot.io);
				Sort();
				HideButtons();
				return;
			}

		}
		// When the player container is full, the item stays here and only a message is shown.
		if(!player_container.Add(selected_slot.io)) {
			MessageQueue.Add(new Message("Inventory full"));
			return;
		}
		// A firearm taken for the first time brings its IncludeAmmo count, as in ActionGetAll.
		if(selected_slot.io >= 62 && selected_slot.io <= 68 && ovner.only_get)
			MainController.Instance.player.backpack.Ammo[selected_slot.io] += IOCollection.Instance.Collection[selected_slot.io - 1].GetComponent<IncludeAmmo>().Count;

		Remove(selected_slot.io);
		Sort();
		HideButtons();
	}

	public void ActionGetAll() {

		List<int> ids = new List<int>();

		// Taken ids are collected here and removed after the loop, because changing a List while a
		// foreach walks it throws.
		foreach(int id in container)
		{
			if(id >= 62 && id <= 68)
			{
				if(player_container.Contains(id) || MainController.Instance.player.EquipedItem.ID == id)
				{
					if(ovner.only_get)
					{
						int count = IOCollection.Instance.Collection[id - 1].GetComponent<IncludeAmmo>().Count;
						MainController.Instance.player.backpack.Ammo[id] += count;
					}

					MainController.Instance.player.RefreshEquipedInfo(id);
					ids.Add(id);
				}else
				{
					if(player_container.Add(id))
					{
						if(ovner.only_get)
						{
							int count = IOCollection.Instance.Collection[id - 1].GetComponent<IncludeAmmo>().Count;
							MainController.Instance.player.backpack.Ammo[id] += count;
						}
						ids.Add(id);
					} else
					{
						MessageQueue.Add(new Message("Inventory full"));
					}
				}
			} else
			{
				if(!player_container.Add(id))
				{
					MessageQueue.Add(new Message("Inventory full"));
				}else{
					ids.Add(id);
				}
			}
		}

		//Back pack won't update itself automaticaly
		MainController.Instance.player.backpack.Sort();
		
		Remove(ids.ToArray());
		container.Clear();
		Sort();
		HideButtons();
	}

	public override bool Add(int id) {
		if(ovner.only_get)
			return false;
		bool result = base.Add(id);
		if(result)
			ovner.Add(id);
		return result;
	}
	public override bool Add(int[] id) {
		if(ovner.only_get)
			return false;
		bool result = base.Add(id);
		if(result)
			ovner.AddRange(id);
		return result;
	}

	public override void Remove(int id) {
		ovner.Remove(id);
		base.Remove(id);

		// With only_get, 4 visible slots become 3 after one removal, and slot index 3 is hidden.
		if(ovner.only_get)
		{
			max_size--;
			ovner.max_size--;
			slots[max_size].Visible = false;
		}
	}
	public override void Remove(int[] id) {
		// Going one id at a time gives every removal the owner update and the only_get shrink.
		foreach(int ior in id)
			Remove(ior);
	}

	public void Drop() {
		base.Clear();
		container.Clear();
	}

	public void Fill(int[] ids) {
		// Calls the base Add directly, which skips the only_get refusal and the mirroring into the
		// owner.
		base.Add(ids);
	}

	protected override void SetButton(int index, int io_id) {
		slots[index].Set(io_id);
		// Loot slots show no extra info text.
		slots[index].RefreshInfo(string.Empty);
	}

	public override void OnSlotClick(ContainerSlot slot) {
		if(selected_slot != null)
			selected_slot.Highlighted = false;
		selected_slot = slot;
		selected_slot.Highlighted = true;
		action_button1.Show("Collect");
	}

	public override void Open() {
		base.Open();
		HideButtons();
	}
}
