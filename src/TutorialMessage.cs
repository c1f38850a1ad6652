/*
 * Plays tutorial popups as chains of DOTween animations, running queued actions one after another.
 * Show, Wait, Hide and SwapText each set in_action, and when their last tween completes they clear
 * it and invoke the next action in action_queue. AddAction runs an action at once when nothing is
 * playing and otherwise leaves it queued. CastSequence replaces the queue and starts its first
 * action. Instance is set only by Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class TutorialMessage : MonoBehaviour {
	public static TutorialMessage Instance;
	public Image icon;
	public Text label;
	public CanvasGroup group;
	public Transform show_position;
	
	private Queue<System.Action> action_queue;
	private bool in_action = false;
	public float animation_time = 0.6f;
	public float show_time = 2f;

	public void Init() {
		Instance = this;
	}

	public void Show(Sprite image, string message) {
		in_action = true;

		icon.enabled = image != null;
		icon.sprite = image;
		label.text = Translator.Translate(message);
		transform.position = show_position.position;

		// Pops the card up to 1.25 scale and back, then slides it to its local origin over
		// show_time while it fades to 0.75.
		group.DOFade(0.75f, animation_time * 2);
		transform.DOScale(Vector3.one * 1.25f, animation_time).OnComplete(() => {
			transform.DOScale(Vector3.one, animation_time).OnComplete(() => {
				transform.DOLocalMove(Vector3.zero, show_time).SetEase(Ease.InSine).OnComplete(() => {
					in_action = false;
					if(action_queue != null && action_queue.Count > 0)
						action_queue.Dequeue().Invoke();
				});
			});
		});
	}

	public void Wait(float time) {
		in_action = true;
		// Fading to the current alpha changes nothing visible; the tween serves only as a timer
		// that calls the next action.
		group.DOFade(group.alpha, time).OnComplete(() => {
			in_action = false;
			if(action_queue != null && action_queue.Count > 0)
				action_queue.Dequeue().Invoke();
		});
	}

	public void Hide() {
		in_action = true;
		transform.DOLocalMoveY(50, animation_time);
		group.DOFade(0, animation_time).OnComplete(() => {
			in_action = false;
			if(action_queue != null && action_queue.Count > 0)
				action_queue.Dequeue().Invoke();
		});
	}

	public void SwapText(string new_text, Sprite image) {
		in_action = true;
		// Only the label's tween continues the queue, so the icon fade runs alongside it without
		// holding the queue up.
		icon.DOFade(0, animation_time).OnComplete(() => {
			icon.sprite = image;
			icon.DOFade(1, animation_time);
			icon.enabled = image != null;
		});
		label.DOFade(0, animation_time).OnComplete(() => {
			label.text = Translator.Translate(new_text);
			label.DOFade(1, animation_time).OnComplete(() => {
				in_action = false;
				if(action_queue != null && action_queue.Count > 0)
					action_queue.Dequeue().Invoke();
			});
		});
	}

	public void SwapText(string new_text) {
		in_action = true;
		label.DOFade(0, animation_time).OnComplete(() => {
			label.text = Translator.Translate(new_text);
			label.DOFade(1, animation_time).OnComplete(() => {
				in_action = false;
				if(action_queue != null && action_queue.Count > 0)
					action_queue.Dequeue().Invoke();
			});
		});
	}

	public void CastSequence(Queue<System.Action> action_stack) {
		action_queue = action_stack;
		// The given queue must hold at least one action, since Dequeue on an empty Queue throws.
		action_stack.Dequeue().Invoke();
	}

	public bool InQueue {
		get {
			return action_queue != null && action_queue.Count > 0;
		}
	}

	public void AddAction(System.Action action) {
		if(action_queue == null)
			action_queue = new Queue<System.Action>();
		action_queue.Enqueue(action);
		if(!in_action)
			action_queue.Dequeue().Invoke();
	}
}
