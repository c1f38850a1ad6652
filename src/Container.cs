/*
 * Holds a capacity-limited list of item ids and mirrors it onto a row of slot widgets. Every
 * successful Add or Remove sorts the ids ascending and redraws through Sort, which clears the
 * first max_size slots and calls SetButton for each id in order, so slot i shows the i-th smallest
 * id. Listeners hear OnValueChanged once per change, then OnAdd or OnRemove per id. Init must run
 * first, since it creates the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Container : OwerlayWindow {
	public event Action<int> OnAdd;
	public event Action<int> OnRemove;
	public Action<Container> OnValueChanged;
	public int max_size;
	public Sprite default_sprite;
	public ContainerSlot[] slots;

	protected List<int> container; //contais ID's

	protected ContainerSlot selected_slot;

	public void Init() {
		container = new List<int>();
		for(int i = 0; i < max_size; i++) {
			slots[i].Visible = true;
		}
	}

	public virtual bool Add(int id) {
		bool result = AddNoSort(id);
		// A refused item changes nothing, so nobody hears of it.
		if(!result)
			return false;
		Sort();
		if(OnValueChanged != null)
			OnValueChanged(this);
		if(OnAdd != null)
			OnAdd(id);

		return result;
	}

	public bool Contains(int id) {
		return container.Contains(id);
	}

	private bool AddNoSort(int id) {
		// The container is full at exactly max_size, and the calling Add then returns false
		// without raising any event.
		if(container.Count == max_size)
			return false;
		container.Add(id);
		return true;
	}

	public virtual bool Add(int[] id_s) {
		// The batch is all or nothing: with 3 of 5 slots used, a batch of 3 is refused whole
		// rather than partly added.
		if((container.Count + id_s.Length) > max_size)
			return false;

		container.AddRange(id_s);
		Sort();
		if(OnValueChanged != null)
			OnValueChanged(this);
		for(int i = 0; i < id_s.Length; i++) {
			if(OnAdd != null)
				OnAdd(id_s[i]);
		}
		return true;
	}
	public virtual void Remove(int ior) {
		// Only the first matching id is taken out; when none matches, the list stays as it was but
		// Sort and both events still run.
		for(int i = 0; i < container.Count; i++) {
			if(container[i] == ior) {
				container.RemoveAt(i);
				break;
			}
		}
		Sort();
		if(OnValueChanged != null)
			OnValueChanged(this);
		if(OnRemove != null)
			OnRemove(ior);
	}
	public virtual void Remove(int[] id_s) {
		List<int> rem_ids = new List<int>(id_s);
		// Each entry of id_s removes one occurrence, so [4,4] takes out two 4s; i-- re-checks the
		// index that the next element has shifted into.
		for(int i = 0; i < container.Count; i++) {
			for(int j = 0; j < rem_ids.Count; j++) {
				if(container[i] == rem_ids[j]) {
					container.RemoveAt(i);
					rem_ids.RemoveAt(j);
					i--;
					break;
				}
			}
		}
		Sort();
		if(OnValueChanged != null)
			OnValueChanged(this);
		if(OnRemove != null)
			foreach(int id in id_s)
				OnRemove(id);
	}

	public void Sort() {
		container.Sort();
		Clear();
		for(int i = 0; i < container.Count; i++)
			SetButton(i, container[i]);
	}

	public virtual void Clear() {
		for(int i = 0; i < max_size; i++)
			slots[i].Clear();
	}

	protected virtual void SetButton(int index, int ior) {
	}

	public virtual void OnSlotClick(ContainerSlot slot) {
	}

	public override void Close() {
		gameObject.SetActive(false);
		opened = false;
		base.Close();
	}

	public override void Open() {
		gameObject.SetActive(true);
		for(int i = 0; i < slots.Length; i++)
			slots[i].Visible = false;
		for(int i = 0; i < max_size; i++)
			slots[i].Visible = true;
		opened = true;
		base.Open();
	}

	public List<int> GetContainer() {
		return container;
	}

	public ContainerSlot[] GetContainerSlots() {
		return slots;
	}
}
