/*
 * Shows the map button only while the player's backpack holds map_io's ID, and rebuilds the map
 * icons on ShowMap. Start reads the starting state and subscribes to backpack adds and removes.
 * ShowMap destroys the previous icons, then places one icon for each scene object whose ID is
 * listed, plus one for the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Интерфейс для карты
/// </summary>
public class MapScript : MonoBehaviour
{
	public SimpleHideShowAnimation	map_button;
	public Terrain					terrain;
	public RectTransform			map_image;
	public Sprite					player_icon;

	public GameObject				map_icon_pfb;

	public List<int>				objects_id_to_show;

	public InteractableObject		map_io;

	private bool					button_shown;

	private Vector2					terain_bounds;
	private Vector2					map_bounds;

	private List<Image>				shown_objects;

	private void Start () 
	{
		map_bounds		= map_image.sizeDelta;
		terain_bounds	= terrain.terrainData.size;

		shown_objects = new List<Image>();

		button_shown = MainController.Instance.player.backpack.GetContainer().Contains(map_io.ID);
		map_button.gameObject.SetActive(button_shown);
		MainController.Instance.player.backpack.OnAdd += id =>
		{
			if(id == map_io.ID && !button_shown)
			{
				button_shown = true;
				map_button.Show();
			}
		};

		MainController.Instance.player.backpack.OnRemove += id =>
		{
			if(id == map_io.ID && button_shown)
			{
				button_shown = false;
				map_button.Hide();
			}
		};
	}

	public void ShowMap()
	{
		// Read again on each show, so the icons follow the image's current size.
		map_bounds = map_image.sizeDelta;

		SpecialUIController.Instance.Show("map");

		for(int i = 0; i < shown_objects.Count; i++)
		{
			Destroy(shown_objects[i].gameObject);
		}

		shown_objects.Clear();

		foreach(var one in IOCollection.AllInteractableObjectsOnScene)
		{
			if(objects_id_to_show.Contains(one.ID))
			{
				AddObjetToMap(one.icon, one.transform.position);
			}
		}

		AddObjetToMap(player_icon, MainController.Instance.player.transform.position);
	}

	private void AddObjetToMap(Sprite icon, Vector3 position)
	{
		var obj = Object.Instantiate(map_icon_pfb);
		obj.transform.SetParent(map_image);
		obj.transform.localScale = Vector3.one;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localPosition = Vector3.zero;

		var image = obj.GetComponent<Image>();
		image.sprite = icon;
		
		// Each axis is offset by a fixed constant and divided by the terrain size, giving a
		// fraction across the terrain. The anchored position then centres it: a fraction of 0.5 on
		// a 400-wide image gives 0.5 * 400 - 200 = 0, the middle.
		float x = Mathf.Abs((position.x - -1346.7f) / terain_bounds.x);
		float z = Mathf.Abs((position.z - -855.79f) / terain_bounds.x);

		Debug.Log(x + " " + z + " " + map_bounds);

		(image.transform as RectTransform).anchoredPosition = new Vector2(x * map_bounds.x - map_bounds.x / 2, z * map_bounds.y - map_bounds.y / 2);

		shown_objects.Add(image);
	}
}
