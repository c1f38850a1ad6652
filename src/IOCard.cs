/*
 * Displays an object's icon, translated name and a fill bar of its health, with the background
 * gray once current health is zero and green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class IOCard : MonoBehaviour {
	public Image icon;
	public Text name;
	public NiceFillBar fill;
	public Image back;

	public void Set(Sprite icon, string name) {
		this.icon.sprite = icon;
		this.name.text = Translator.Translate(name);
		SetValue(0, true);
	}

	public void Set(IDamagable damagable, Sprite icon, string name) {
		this.icon.sprite = icon;
		this.name.text = Translator.Translate(name);
		SetValue(damagable, true);
	}

	public void SetValue(IDamagable io, bool instant = false) {
		back.color = io.GetCurrentHP() == 0 ? Color.gray : Color.green;
		// A max of zero empties the bar instead of dividing by zero.
		if(io.GetMaxHP() == 0) {
			fill.SetValue(0);
			return;
		}
		float val = io.GetCurrentHP() / io.GetMaxHP();
		if(instant)
			fill.SetValue(val);else
			fill.Value = val;
	}

	public void SetValue(float val, bool instant = false) {
		if(instant)
			fill.SetValue(val);else
			fill.Value = val;
	}

	public void Show() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The transform is cached on first read, so GetComponent runs only once.
	/// </summary>
	private RectTransform _trans;
	public RectTransform trans {
		get {
			if(_trans == null) _trans = GetComponent<RectTransform>();
			return _trans;
		}
	}
}
