/*
 * Adds a pulsing Outline to a UI element: Draw creates the Outline at min_delta, and Update then
 * swings its distance between min_delta and max_delta while animate is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHighlight : MonoBehaviour {
	private Color color;
	private Outline outline;
	public float animation_speed = 5;
	public bool animate = true;
	public float min_delta = 1;
	public float max_delta = 5;
	private Vector2 tmp_vect;

	[ContextMenu("Draw")]
	public void Draw() {
		outline = gameObject.AddComponent<Outline>();
		outline.effectColor = color;
		outline.effectDistance = Vector2.one * min_delta;
	}

	public Color EffectColor {
		get {return color;}
		set {
			color = value;
			if(outline != null)
				outline.effectColor = color;
		}
	}

	void Update() {
		if(!animate || outline == null)
			return;

		// With speed 5, min 1 and max 5, the distance runs from 1 to 5 and back every 1.6 seconds.
		tmp_vect.x = Mathf.PingPong(Time.time * animation_speed, max_delta - min_delta) + min_delta;
		tmp_vect.y = tmp_vect.x;
		outline.effectDistance = tmp_vect;
	}

	void OnDestroy() {
		if(outline != null)
			Destroy(outline);
	}
}
