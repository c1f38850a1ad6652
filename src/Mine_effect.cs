/*
 * Plays a pick sound on each hit. On death it refills HP so the object can be used again, then
 * adds each drop to the backpack and shows a message for each one added.
 */
using UnityEngine;

public class Mine_effect : MonoBehaviour
{
	public InteractableObject io;

	void Start()
	{
		io = GetComponent<InteractableObject>();

		io.OnDamageTaken += (obj) =>
		{
			Sounder.Instance.Play("PickStone");
		};

		io.OnDeath += (obj) => 
		{
			MainController.Instance.inter_controller.Hide();
			io.HP = io.MaxHP;
			MainController.Instance.BreackProcess();
			foreach(var one in io.gather_info.drop)
			{
				if(MainController.Instance.player.backpack.Add(one))
					MessageQueue.Add(new Message("added", IOCollection.GetInfo(one).icon));
			}
		};
	}
}
