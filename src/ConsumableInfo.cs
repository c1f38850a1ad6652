/*
 * A serializable list of Stat entries, created empty by the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConsumableInfo
{
	public List<Stat>	consume_stats;
	public ConsumableInfo()
	{
		consume_stats = new List<Stat>();
	}
}
