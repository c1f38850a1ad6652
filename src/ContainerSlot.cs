using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One visual cell of a container, holding an interactable-object ID, or 0 when cleared.
/// </summary>
public class ContainerSlot : MonoBehaviour {
	public Image border;
	public Image icon;
	public Text info; //each slot may show some addition info
	[HideInInspector]
	public int io;
	private bool visible = false;
	private bool highlighted = false;
	private bool empty = true;
	public Color highlighted_color = new Color(1f, 0.5f, 0f);

	public bool Empty {
		get {return empty;}
	}

	public bool Visible {
		get {return visible;}
		set {
			visible = value;
			// Hiding the slot disables the border object and whatever is under it.
			border.gameObject.SetActive(visible);
		}
	}

	public bool Highlighted {
		get {return highlighted;}
		set {
			highlighted = value;
			border.color = value ? highlighted_color : Color.white;
		}
	}

	//ID of the interactable object
	public void Set(int ior) {
		io = ior;
		InteractableObject ioo = IOCollection.GetInfo(ior);
		empty = false;
		icon.sprite = ioo.icon;
		icon.enabled = true;
	}

	public void RefreshInfo(string value) {
		info.text = value;
	}

	public void Clear() {
		io = 0;
		empty = true;
		icon.enabled = false;
		info.text = string.Empty; //Now it may show health of the slot ( if it's armor )
	}
}
