/*
 * Holds item IDs in a list and raises OnValueChanged after each add, range add or remove. Remove
 * raises it even when the ID was not in the list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Loot
{
	public List<int>	list;
	public int			max_size;
	public bool			only_get;

	[field: NonSerialized]
	public event Action OnValueChanged;

	public Loot()
	{
		list = new List<int>();
	}

	public void Add(InteractableObject io)
	{
		Add(io.ID);
	}

	public void Add(int io)
	{
		list.Add(io);
		if(OnValueChanged != null)
			OnValueChanged();
	}

	public void AddRange(int[] io)
	{
		list.AddRange(io);
		if(OnValueChanged != null)
			OnValueChanged();
	}

	public void Remove(int io)
	{
		list.Remove(io);
		if(OnValueChanged != null)
			OnValueChanged();
	}
}
