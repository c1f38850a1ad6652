/*
 * Shows one craft recipe as a card, with the result's icon and translated name plus one icon per
 * component, and marks whether the player's backpack holds enough components. Set must run before
 * Validate, since Validate reads the stored recipe. Validate disables the button and dims the card
 * and each missing component icon to 0.3 alpha. A click reaches listeners when OnCraft raises
 * OnClick with the card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraftCard : MonoBehaviour {
	public Image icon;
	public Text name;
	public float component_width;
	public Image[] component_icons;
	public HorizontalLayoutGroup component_parent;

	private CraftRecipe recipe;
	private bool enable_to_craft;
	private CanvasGroup canvas_group;
	private Button self_button;

	public event System.Action<CraftCard> OnClick;

	public void Set(CraftRecipe recipe) {
		this.recipe = recipe;
		InteractableObject io = IOCollection.GetInfo(recipe.result_item_id);

		icon.sprite = io.icon;
		name.text = Translator.Translate(io.io_name);

		HideComponents();
		RectTransform parent_trans = component_parent.transform as RectTransform;
		float x = parent_trans.anchoredPosition.x;
		// The width fits n icons and n-1 gaps: 3 components at width 40 with spacing 5 give
		// 3*40+2*5 = 130.
		parent_trans.sizeDelta = new Vector2(recipe.components_id.Length * component_width + component_parent.spacing * (recipe.components_id.Length - 1), parent_trans.sizeDelta.y);
		parent_trans.anchoredPosition = new Vector2(x, parent_trans.anchoredPosition.y);
		for(int i = 0; i < recipe.components_id.Length; i++) {
			component_icons[i].sprite = IOCollection.GetInfo(recipe.components_id[i]).icon;
			component_icons[i].gameObject.SetActive(true);
		}
	}

	public void Validate(Container player_backpack) {
		if(canvas_group == null)
			canvas_group = GetComponent<CanvasGroup>();
		if(self_button == null)
			self_button = GetComponent<Button>();
		List<int> backpack = player_backpack.GetContainer();
		List<bool> result_check = new List<bool>();

		List<KeyValuePair<int, int>> id_cnt = new List<KeyValuePair<int, int>>();
		// Counts runs of equal neighbouring ids, so [7,7,9] becomes (7,2),(9,1); equal ids that
		// are not next to each other form separate entries.
		for(int i = 0; i < recipe.components_id.Length; i++) {
			if(i == 0 || recipe.components_id[i] != recipe.components_id[i - 1])
				id_cnt.Add(new KeyValuePair<int, int>(recipe.components_id[i], 1));
			else
				id_cnt[id_cnt.Count - 1] = new KeyValuePair<int, int>(id_cnt[id_cnt.Count - 1].Key, id_cnt[id_cnt.Count - 1].Value + 1);
		}

		for(int i = 0; i < id_cnt.Count; i++) {
			List<int> found_in_bp = backpack.FindAll((obj) => {return obj == id_cnt[i].Key;});
			// One flag is added per required copy: needing two 7s with one 7 in the backpack gives
			// true, false.
			for(int j = 0; j < id_cnt[i].Value; j++) {
				result_check.Add(j < found_in_bp.Count);
			}
		}

		enable_to_craft = !result_check.Contains(false);
		self_button.interactable = enable_to_craft;
		canvas_group.alpha = enable_to_craft ? 1 : 0.3f;

		// The flags follow the order of the grouped ids, which lines up with component_icons when
		// equal ids sit together in the recipe.
		for(int i = 0; i < result_check.Count; i++)
			component_icons[i].GetComponent<CanvasGroup>().alpha = result_check[i] ? 1 : 0.3f;
	}

	private void HideComponents() {
		for(int i = 0; i < component_icons.Length; i++)
			component_icons[i].gameObject.SetActive(false);
	}

	public bool EnableToCraft {
		get {return enable_to_craft;}
	}

	public CraftRecipe Recipe {
		get {return recipe;}
	}

	public void OnCraft() {
		if(OnClick != null)
			OnClick(this);
	}
}
