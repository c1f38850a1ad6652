using UnityEngine;

/// <summary>
/// Every constructor chains to Message(string), so a message starts with xp 0 and a 2.5 second
/// display time unless an overload sets them.
/// </summary>
public class Message
{
    public string text;
    public Sprite icon;
    public int xp;
    public float time;

    public Message(string text)
    {
        this.text = text;
        this.xp = 0;
        this.time = 2.5f;
    }

    public Message(string text, Sprite icon)
        : this(text)
    {
        this.icon = icon;
    }

    public Message(string text, int xp)
        : this(text)
    {
        this.xp = xp;
    }

    public Message(string text, Sprite icon, int xp)
        : this(text, icon)
    {
        this.xp = xp;
    }

    public Message(string text, Sprite icon, float time)
        : this(text, icon)
    {
        this.time = time;
    }

    public Message(string text, Sprite icon, int xp, float time)
        : this(text, icon, xp)
    {
        this.time = time;
    }

    public Message(string text, float time)
        : this(text)
    {
        this.time = time;
    }
}
