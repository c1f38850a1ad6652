using System;
using UnityEngine;

/// <summary>
/// Recipe data edited in the inspector.
/// </summary>
[Serializable]
public class CraftRecipe {
	public int ID;
	public int result_item_id; //ID and not recipe's ID
	public int[] components_id; //ID's
	/// <summary>
	/// Amount shown in the craft message.
	/// </summary>
	public int reward; //xp reward
}
