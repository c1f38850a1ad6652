/*
 * Fills the end-of-run screen with the hours survived, the level, and an animated count of the XP
 * earned this try. crt_CountScore uses unscaled time, so it runs even when the time scale is zero.
 * It counts the XP up over one second, shows the double-up button, waits half a second, then
 * shrinks the continue button from twice its size to normal over 0.3 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class DeathScreen : MonoBehaviour {
	public Image fill_xp;
	public Text xp_label;
	public Text hours_label;

	public GameObject double_up_button;
	public GameObject continue_button;

	public Text level_label;

	void OnEnable () {
		hours_label.text = string.Format("{0}{1}{2}", Translator.Translate("You survived "), MainController.Instance.total_hours_this_try, Translator.Translate(" hours"));
		level_label.text = MainController.Instance.player_frame.level_label.text;
	}

	public IEnumerator crt_CountScore() {
		float timer = 0;
		float max_time = 1f;
		while(timer < max_time) {
			timer += Time.unscaledDeltaTime;
			// At timer 0.5 with 300 XP, the label shows 150.
			xp_label.text = Mathf.Round(MainController.Instance.total_xp_this_try * (timer / max_time)).ToString();
			fill_xp.fillAmount = timer / max_time;
			yield return null;
		}
		xp_label.text = MainController.Instance.total_xp_this_try.ToString();
		fill_xp.fillAmount = 1;
		
		double_up_button.SetActive(true);

		timer = 0;
		max_time = 0.5f;
		while(timer < max_time) {
			timer += Time.unscaledDeltaTime;
			yield return null;
		}

		max_time = 0.3f;
		timer = max_time;
		continue_button.SetActive(true);
		continue_button.transform.localScale = Vector3.one * 2;
		while(timer > 0) {
			timer -= Time.unscaledDeltaTime;
			// The scale is 1 + timer/0.3, so it runs from 2 down to 1.
			continue_button.transform.localScale = Vector3.one + Vector3.one * Mathf.Max(timer, 0) / max_time;
			yield return null;
		}
	}

	public void SaveXP() {
		MainController.Instance.player.hp.CurrentValue = 200f;
		MainController.Instance.player.hunger.CurrentValue = 125f;
		StaticData.XPOnStart = MainController.Instance.total_xp;
		MainController.Instance.player.Uneqip();
		StaticData.Save();
		// The next try starts in a fresh scene.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void DoubleXP() {
		// Nothing is granted unless the rewarded ad call returns true.
		if(!Ads.instance.ShowRewAds())
			return;
		MainController.Instance.AddXP(MainController.Instance.total_xp_this_try);
		level_label.text = MainController.Instance.player_frame.level_label.text;
		xp_label.text = MainController.Instance.total_xp_this_try.ToString();
		double_up_button.SetActive(false);
	}
}
