using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts in the chosen language, read from Resources/Languages/[language], one "text TAB
/// translation" a line; a text with no entry stays as it is.
/// </summary>
public static class Translator
{
    static Dictionary<string, string> texts;

    public static Languages Langeage
    {
        get { return (Languages)PlayerPrefs.GetInt("Language", (int)Languages.En); }
    }

    public static void SwitchLanguage(Languages lang)
    {
        PlayerPrefs.SetInt("Language", (int)lang);
        texts = null;
    }

    public static string Translate(string text)
    {
        if (texts == null)
            Load();

        string translated;
        return text != null && texts.TryGetValue(text, out translated) ? translated : text;
    }

    static void Load()
    {
        texts = new Dictionary<string, string>();
        TextAsset file = Resources.Load<TextAsset>("Languages/" + Langeage);
        if (file == null)
            return;

        foreach (string line in file.text.Split('\n'))
        {
            string[] pair = line.TrimEnd('\r').Split('\t');
            if (pair.Length == 2)
                texts[pair[0]] = pair[1];
        }
    }
}
