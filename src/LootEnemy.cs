/*
 * Loot plus a ChanceDrop list of floats, created empty by the constructor.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LootEnemy : Loot
{
	public List<float>	ChanceDrop;

	public LootEnemy() : base()
	{
		ChanceDrop = new List<float>();
	}
}
