using System;
using UnityEngine;
/// <summary>
/// Equip item stats.
/// </summary>
[Serializable]
public class EqipableItemInfo
{
	/// <summary>
	/// GatherTime.hummer.
	/// </summary>
	public GatherType	type;
	/// <summary>
	/// Max capacity mean > how objects count we can take. -> FOR Backpack
	/// For Str 1.0 100
	/// For Int 1.0 100
	/// For Pow 1.0 100
	/// For Shooter 1.0 100
	/// For Compas 1.0 1.0
	/// For Materail 1.0 120
	/// For thigns 1.0 5 => Used previous
	/// </summary>
	public float		max_capacity;
	/// <summary>
	/// Damage mean > how much object we can collect at ones. Attenion: For amunition => it is amount. -> FOR LOOT
	/// For Str 53 AND 1.0
	/// For Int 8 AND 1.0
	/// For Pow 150 AND .10 (Force .105 =15)
	/// For Shooter 1.0 (200 MAX) AND dmg (25) 
	/// For Compas 1.0 (max distance) AND 1.0 (distance to look)
	/// For Materail 1.0 AND 1.0
	/// For thigns 1.0 AND 1.0
	/// </summary>
	public float		capacity;
	// Пока что не используется. => чтобы мобикам не обижалось ахаахаах.
	public float		base_value;
	/// <summary>
	/// max_capacity valude, how much object you can find at ones.
	/// for Comas 1.0
	/// other 0.0
	/// </summary>
	public float		effective_range;
	/// <summary>
	/// TP:
	/// If this value != 0 all system will cold get item how present system / StartCoroutine(time);
	/// IF TP == 0 fast will work! =)
	/// </summary>
	public float		attack_cd;
	/// <summary>
	/// If you need to put to out-stock some item, like bombs.
	/// </summary>
	public int			consumable_item;
	/// <summary>
	/// Any nonzero item ID counts as a consumable, so ID 0 cannot be used as one.
	/// </summary>
	public bool			UseConsumes {get {return (consumable_item != 0);}}

	/// <summary>
	/// Defaults to unit scale so an item shows at its own size unless set.
	/// </summary>
	public Vector3		in_hand_scale	= Vector3.one;
	public Vector3		in_hand_position;
	public Vector3		in_hand_rotation;

	/// <summary>
	/// Определяет нужно ли стрелять пулями или стреляем тычкой
	/// </summary>
	public bool			Ranged { get { return effective_range > 2; } }
	/// <summary>
	/// Точка выпуска пули
	/// </summary>
	public Transform	BulletStartPosition;
	/// <summary>
	/// Разброс выстрела при стрельбе.
	/// </summary>
	[Range(0, 0.5f)]
	public float		ErrorRange;
}
