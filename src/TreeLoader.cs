using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Компонент, который должен висеть на всех деревьях, .для работы с ними.
/// <para> Что сделано: </para>
/// <para> 1. Если дерево уничтожено, то при повторном засеевании дерева оно не создается.</para>
/// </summary>
public class TreeLoader : MonoBehaviour
{
	/// <summary>
	/// Дерева, которые находятся на сцене, с делающим ключем как ИД, так как на сцене всегда только один ИД.
	/// </summary>
	public static Dictionary<int, GameObject>	all_trees;
	/// <summary>
	/// Дерева, которые были уничтожены. Нужно для того, чтобы понимать, что дерево уже удалено и не спавнить его.
	/// </summary>
	public static Dictionary<int, GameObject>	destroyed_trees;

	private void Start()
	{
		#region Reg all trees

		// Keys are child indices, so saved IDs stay valid only while the child order never
		// changes.
		all_trees = new Dictionary<int, GameObject>();
		for (int i = 0; i < transform.childCount; i++)
		{
			var obj = transform.GetChild(i).gameObject;
			all_trees.Add(i, obj);
		}
		#endregion

		#region Destroy destroyed trees

		destroyed_trees = new Dictionary<int, GameObject>();
		List<GameObject>	to_remove_on_delegate = new List<GameObject>();
		// Saved IDs index children directly; an ID outside the child range throws.
		foreach(int id in StaticData.level_data.destroyed_trees)
		{
			var obj = transform.GetChild(id).gameObject;
			destroyed_trees.Add(id, obj);
			to_remove_on_delegate.Add(obj);
		}

		// Так как обработчик может снова запустить список
		for (int i = 0; i < to_remove_on_delegate.Count; i++)
		{
			// Destroy is deferred until the end of the frame, so these objects still exist while
			// the events are set up below.
			Destroy(to_remove_on_delegate[i]);
		}
		#endregion

		#region Setup events

		foreach (var one in all_trees)
		{
			// Trees already felled get no handler.
			if (destroyed_trees.ContainsKey(one.Key))
				continue;

			int id = one.Key;
			one.Value.GetComponent<InteractableObject>().OnDestroyed += (obj) =>
			{
				// Guards against a second destroy event for the same tree.
				if(!destroyed_trees.ContainsKey(id))
				{
					destroyed_trees.Add(id, one.Value);
				}
			};
		}
		#endregion
	}

	/// <summary>
	/// IDs of destroyed trees.
	/// </summary>
	public static List<int>		DestroyedTreesIDs
	{
		// Throws before Start has run, because destroyed_trees is still null.
		get
		{
			var list = new List<int>();
			foreach(var one in destroyed_trees)
			{
				list.Add(one.Key);
			}
			return list;
		}
	}
}
