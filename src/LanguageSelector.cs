/*
 * Lets the player step through a fixed list of languages, showing each entry's flag and caption.
 * Start pulses the two arrow buttons and shows the entry for the translator's current language.
 * SwitchLanguage moves by an offset with wraparound. Confirm switches the translator to the shown
 * entry and reloads the scene.
 */
using UnityEngine;
using DG.Tweening;

public class LanguageSelector : MonoBehaviour
{
    [System.Serializable]
    public class LangInfo
    {
        public Sprite flag;
        public string text;
        public Languages lang;
    }

    public UnityEngine.UI.Image flag;
    public UnityEngine.UI.Text lang_label;

    public LangInfo[] lagn_info_array;

    public Transform next_button;
    public Transform prev_button;

    int selected_lang;
	// Use this for initialization
	void Start ()
	{
        // The target has negative x, so the next arrow stays mirrored while both arrows pulse to
        // 1.25 size each second.
        next_button.DOScale(new Vector3(-1, 1, 1) * 1.25f, 1).SetLoops(-1, LoopType.Yoyo);
        prev_button.DOScale(Vector3.one * 1.25f, 1).SetLoops(-1, LoopType.Yoyo);
        SetLanguage(Translator.Langeage);
	}

    public void SetLanguage(Languages lang)
    {
        // If no entry matches, selected_lang keeps its earlier value (0 on first use), and the
        // call after the loop shows that entry.
        for (int i = 0; i < lagn_info_array.Length; i++)
        {
            if (lagn_info_array[i].lang == lang)
            {
                SetLanguage(i);
                break;
            }
        }

        SetLanguage(selected_lang);
    }
    public void SetLanguage(int id)
    {
        selected_lang = id;
        // Any negative index becomes the last entry and any index past the end becomes 0; with 3
        // entries, -1 gives 2 and 3 gives 0.
        if (selected_lang < 0)
            selected_lang = lagn_info_array.Length - 1;

        if (selected_lang > lagn_info_array.Length - 1)
            selected_lang = 0;

        flag.sprite = lagn_info_array[selected_lang].flag;
        lang_label.text = lagn_info_array[selected_lang].text;
    }

    public void SwitchLanguage(int offset)
    {
        SetLanguage(selected_lang + offset);
    }

    public void Confirm()
    {
        Translator.SwitchLanguage(lagn_info_array[selected_lang].lang);
        // The scene is loaded again so its texts come out in the new language.
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
