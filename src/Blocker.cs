/*
 * Popup that names the level needed to open an island, with the text pieces translated.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blocker : PopupWindow
{
    public Text level_label;

    public void SetLevel(int level)
    {
        level_label.text = Translator.Translate("Reach level ") + level.ToString() + Translator.Translate(" to open island");
    }
}
