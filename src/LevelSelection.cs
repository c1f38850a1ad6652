/*
 * Stores a level number, labels it with the translated word "Island" plus the number, and reports
 * Active from button interactability.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public int value;

    public Image image;
    public Text text;
    public Button button;

    public bool Active { get { return button.interactable; } }

    public void SetValue(int val)
    {
        value = val;
        text.text = Translator.Translate("Island") + " " + value.ToString();
    }
}
