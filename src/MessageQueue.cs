/*
 * Shows short notices one at a time on a single banner; each Message carries text, an optional
 * icon, an XP figure and a display time that defaults to 2 seconds. Add queues a message and
 * starts Show only when the queue was empty. Show keeps its message at the head until it finishes,
 * then starts itself again for the next one. Awake must run before any Add, since it creates the
 * queue and stores the instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public struct Message {
	
	public string text;
	public Sprite icon;
	public float time;
	public int xp;

	public Message(string text, Sprite icon, int xp, float time) {
		this.text = text;
		this.icon = icon;
		this.xp = xp;
		this.time = time;
	}

	public Message(string text, Sprite icon, int xp) {
		this.text = text;
		this.icon = icon;
		this.xp = xp;
		this.time = 2;
	}

	public Message(string text, string icon_path, int xp) {
		this.text = text;
		this.icon = Resources.Load<Sprite>(icon_path);
		this.xp = xp;
		this.time = 2;
	}

	public Message(string text, Sprite icon) {
		this.text = text;
		this.icon = icon;
		this.xp = 0;
		this.time = 2;
	}

	public Message(string text, Sprite icon, float time) {
		this.text = text;
		this.icon = icon;
		this.xp = 0;
		this.time = time;
	}

	public Message(string text) {
		this.text = text;
		this.xp = 0;
		this.icon = null;
		this.time = 2;
	}

	public Message(string text, float time) {
		this.text = text;
		this.xp = 0;
		this.icon = null;
		this.time = time;
	}
}

public class MessageQueue : MonoBehaviour {
	public Image icon;
	public Text label;
	public Text xp_label;
	public CanvasGroup group;

	private static Queue<Message> queue;
	private static MessageQueue instance;

	public static void Add(Message message) {
		queue.Enqueue(message);
		// A count of one means nothing was showing; a larger count means the running Show will
		// reach this message in turn.
		if(queue.Count == 1)
			instance.StartCoroutine(instance.Show());
	}

	void Awake() {
		queue = new Queue<Message>();
		instance = this;
	}

	IEnumerator Show() {
		Message message = queue.Peek();

		group.alpha = 0;
		label.text = Translator.Translate(message.text);
		icon.sprite = message.icon;
		icon.enabled = message.icon != null;
		xp_label.text = message.xp == 0 ? string.Empty : string.Format("+ {0} XP", message.xp.ToString());

		float timer = 0;
		float time_to_show = 0.75f;
		while(timer < time_to_show) {
			timer += Time.deltaTime;
			group.alpha = timer / time_to_show;
			yield return null;
		}
		group.alpha = 1;

		yield return new WaitForSeconds(message.time);

		// The fade-out reuses the timer left at about 0.75, so fading in and fading out take the
		// same time.
		while(timer > 0) {
			timer -= Time.deltaTime;
			group.alpha = timer / time_to_show;
			yield return null;
		}
		group.alpha = 0;

		queue.Dequeue();

		if(queue.Count > 0)
			StartCoroutine(Show());
	}
}
