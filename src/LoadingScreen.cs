/*
 * Shows the progress of a loading operation passed to Show. Each frame it fades the panel in over
 * fade_time and mirrors the operation's progress in a fill bar and percent text. It also swaps in
 * a random translated tip every tip_time seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public Image fill_bar;
    public Text tip_label;
    public Text percent_label;
    public string[] tips;

    AsyncOperation loading;
    CanvasGroup group;

    public float fade_time = 1;
    float cur_fade_time;

    public float tip_time = 6;
    float cur_tip_time;

    public void Show(AsyncOperation ao)
    {
        loading = ao;
        group = GetComponent<CanvasGroup>();
        group.alpha = 0;
        cur_fade_time = 0;
        cur_tip_time = 0;
        NextTip();
        fill_bar.fillAmount = ao.progress;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (loading == null)
            return;

        if (cur_fade_time < fade_time)
        {
            // Unscaled time keeps the fade and the tip timer running even when the time scale is
            // zero.
            cur_fade_time += Time.unscaledDeltaTime;
            group.alpha = cur_fade_time / fade_time;
        }

        fill_bar.fillAmount = loading.progress;
        // A progress of 0.456 shows as "46 %".
        percent_label.text = Mathf.Round(loading.progress * 100).ToString() + " %";

        cur_tip_time += Time.unscaledDeltaTime;

        if (cur_tip_time > tip_time)
        {
            cur_tip_time = 0;
            NextTip();
        }
    }

    [ContextMenu("NextTip")]
    public void NextTip()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length-1 can be drawn.
        tip_label.text = Translator.Translate(tips[Random.Range(0, tips.Length)]);
    }
}
