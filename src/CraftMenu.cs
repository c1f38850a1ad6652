/*
 * Lists craft recipes as cards, keeps each card's craftable state in step with the player's
 * backpack, and crafts when an enabled card is clicked. Init must run first: it hooks Validate to
 * the backpack's OnValueChanged and OnCardClick to every card. A craft swaps components for the
 * result, queues a message, plays a sound, flies the card icon to fly_target and restarts a
 * cooldown that Update counts up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraftMenu : OwerlayWindow {
	public List<CraftCard> craft_cards;
	public int[] default_craft_recipes;
	public event Action<CraftRecipe> OnCraft;

	public float fly_speed = 1;
	public float cell_height;
	public RectTransform parent;
	public RectTransform fly_icon;
	public RectTransform fly_target;
	public float craft_cd = 0.5f;

	private Container player_backpack;
	private List<CraftCard> active_cards;
	private float current_craft_cd;
	private object object_lock = new object();


	public void Init(Container player_backpack) {
		this.player_backpack = player_backpack;
		active_cards = new List<CraftCard>();

		this.player_backpack.OnValueChanged += (sender) => {
			Validate();
		};

		for(int i = 0; i < craft_cards.Count; i++) {
			craft_cards[i].OnClick += OnCardClick;
		}
	}

	public void Show(CraftRecipe[] craft_recipes) {
		// Card i takes recipe i, and the cards past the recipe count are hidden further down.
		active_cards.Clear();
		for(int i = 0; i < craft_recipes.Length; i++) {
			craft_cards[i].Set(craft_recipes[i]);
			craft_cards[i].gameObject.SetActive(true);
			active_cards.Add(craft_cards[i]);
		}
		// The height for n cards is n*(cell_height+spacing): 4 cards of 60 with spacing 10 give
		// 280.
		parent.sizeDelta = new Vector2(parent.sizeDelta.x, cell_height * craft_recipes.Length + craft_recipes.Length * parent.gameObject.GetComponent<VerticalLayoutGroup>().spacing);
		for(int i = craft_recipes.Length; i < craft_cards.Count; i++)
			craft_cards[i].gameObject.SetActive(false);
		Validate();
		gameObject.SetActive(true);
		base.Open();
	}

	private void Validate() {
		for(int i = 0; i < active_cards.Count; i++) {
			active_cards[i].Validate(player_backpack);
			// Each craftable card is moved to the front as it is met, so the last craftable card
			// in the list ends up on top.
			if(active_cards[i].EnableToCraft)
				active_cards[i].transform.SetSiblingIndex(0);
		}
	}

	void Update() {
		// The counter climbs only up to craft_cd, and a craft is refused while it is below that
		// value.
		if(current_craft_cd < craft_cd)
			current_craft_cd += Time.deltaTime;
	}

	private bool CraftLocked {
		get {return current_craft_cd < craft_cd;}
	}

	private void StartCooldown() {
		current_craft_cd = 0;
	}

	public bool Opened {
		get {return gameObject.activeSelf;}
	}

	public override void Close() {
		gameObject.SetActive(false);
		fly_icon.gameObject.SetActive(false);
		base.Close();
	}

	public CraftCard GetCardWithRecipeID(int recipe_id) {
		for(int i = 0; i < active_cards.Count; i++) {
			if(active_cards[i].Recipe.ID == recipe_id)
				return active_cards[i];
		}
		return null;
	}

	private void OnCardClick(CraftCard card) {
		if(CraftLocked) return;
		// Components go out before the result comes in, which frees space for it; each of these
		// calls also fires the backpack's OnValueChanged, which runs Validate.
		player_backpack.Remove(card.Recipe.components_id);
		player_backpack.Add(card.Recipe.result_item_id);
		Validate();
		fly_icon.GetComponent<Image>().sprite = card.icon.sprite;
		fly_icon.position = (card.transform as RectTransform).position;
		fly_icon.gameObject.SetActive(true);
		MessageQueue.Add(new Message("Crafted", card.icon.sprite, card.Recipe.reward));
		// Stopping the running coroutines restarts the flight from this card's position.
		StopAllCoroutines();
		StartCoroutine("crt_Fly");

		Sounder.Instance.Play("Craft");

		StartCooldown();
		if(OnCraft != null)
			OnCraft(card.Recipe);
	}

	public void ShowDefaultCraftMenu() {
		Show(IOCollection.GetRecipe(default_craft_recipes));
	}

	public void ShowDefaultCraftMenuOrClose() {
		if(gameObject.activeSelf)
			Close();
		else
			Show(IOCollection.GetRecipe(default_craft_recipes));
	}

	public IEnumerator crt_Fly() {
		// Each frame the icon closes a fly_speed*deltaTime share of the remaining gap, and the
		// loop stops once the gap falls under that step.
		while(Vector2.Distance(fly_icon.position, fly_target.position) > fly_speed * Time.deltaTime) {
			fly_icon.position = Vector3.Lerp(fly_icon.position, fly_target.position, fly_speed * Time.deltaTime);
			yield return null;
		}

		fly_icon.gameObject.SetActive(false);
	}
}
