using UnityEngine;

/// <summary>
/// Создание НПЦ, который вырастить объект заданный через product. Занимает  frame time on spend.
/// <para> Не используется </para>
/// </summary>
public class GardenBed : MonoBehaviour
{
	public float			time_to_grow = 60 * 4;

	public InteractableObject product;

	private bool	grown;
	private float	timer;

	private void Update()
	{
		if(grown)
			return;

		timer += Time.deltaTime;
		// Four minutes by default, counted from the last harvest.
		if(timer < time_to_grow)
			return;

		var io = IOCollection.Create(product.ID);
		var prod_io = io.GetComponent<InteractableObject>();
		// Harvesting resets the timer, so the next crop grows only after the old one is gone.
		prod_io.OnDestroyed += OnHarvest;
		prod_io.transform.position = transform.position;
		grown = true;
	}

	private void OnHarvest(InteractableObject io)
	{
		timer = 0;
		grown = false;
	}
}
