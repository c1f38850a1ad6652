using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data of a specific interactable object
/// Describes how to use it
/// </summary>
[Serializable]
public class GatherInfo
{
	public class AttackTypeValue
	{
		public GatherType type;
		public float value;
	}

	public GatherType   type;
	public List<int>    drop;
	/// <summary>
	/// Default 3; can be overridden per object in the inspector.
	/// </summary>
	public float        multipler = 3;

	public GatherInfo()
	{
		drop = new List<int>();
	}

	/// <summary>
	/// Деффолтный множитель на всякие случаи жизни. Это когда предмет экипировали и бьем объекты.
	/// Если нужно то можно переопределить в конкретных объектах.
	/// Правило: если молоток и экипирован молоток, то дмг умножаеться на 3.
	/// </summary>
	/// <param name="gt">Gather type<see cref="GatherType"/></param>
	/// <returns>Cooeficent</returns>
	public float GetDmgMul(GatherType gt)
	{
		// Returns multipler only when the equipped gather type matches this object's type; none
		// never matches, so bare hands always deal the base damage, e.g. 10 * 3 = 30 for a
		// matching tool.
		if(gt == type && gt != GatherType.NONE)
			return multipler;

		return 1;
	}
}
