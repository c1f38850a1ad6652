// The host's scene helpers: what the Unity editor's scene files hold, made in code.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code and reads or writes component fields by reflection. Go is the base
/// for every builder: Ui adds a component to a RectTransform object, and Image, Text, Button and
/// Bar build on Ui. Sprite and Clip load assets from Resources folders, and Item and Place look up
/// item prefabs by ID and copy them.
/// </summary>
public static class Scene
{
    public static GameObject Go(string name, Transform parent, bool ui = false)
    {
        // With ui set, the RectTransform is added at construction, so the object is a UI element
        // from the start; otherwise it has only the default Transform.
        var g = new GameObject(name, ui ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        // Passing false keeps the local position, rotation and scale as made, relative to the new
        // parent; a null parent leaves the object at the scene root.
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    public static GameObject Go(string name, Transform parent, Vector3 position)
    {
        GameObject g = Go(name, parent);
        // This is set after parenting, so it is a world position whatever the parent's placement.
        g.transform.position = position;
        return g;
    }

    public static T Ui<T>(string name, Transform parent) where T : Component
    {
        return Go(name, parent, true).AddComponent<T>();
    }

    public static Image Image(string name, Transform parent, string sprite = null)
    {
        var image = Ui<Image>(name, parent);
        if (sprite != null) image.sprite = Sprite(sprite);
        return image;
    }

    public static Text Text(string name, Transform parent)
    {
        return Ui<Text>(name, parent);
    }

    public static Button Button(string name, Transform parent, Action onClick)
    {
        var button = Ui<Button>(name, parent);
        // The Image gives the button a graphic to draw; with a null onClick the button gets no
        // listener.
        button.gameObject.AddComponent<Image>();
        if (onClick != null) button.onClick.AddListener(() => onClick());
        return button;
    }

    public static CanvasGroup Group(GameObject g)
    {
        return g.AddComponent<CanvasGroup>();
    }

    public static NiceFillBar Bar(string name, Transform parent)
    {
        var bar = Ui<NiceFillBar>(name, parent);
        bar.main_fill = Image("Fill", bar.transform);
        bar.aux_fill = Image("AuxFill", bar.transform);
        bar.animation_speed = 2;
        return bar;
    }

    public static Sprite Sprite(string name) => Resources.Load<Sprite>("Sprites/" + name);
    public static AudioClip Clip(string name) => Resources.Load<AudioClip>("Sounds/" + name);
    public static AudioSource Audio(GameObject g, string clip = null)
    {
        var source = g.AddComponent<AudioSource>();
        if (clip != null) source.clip = Clip(clip);
        return source;
    }

    /// <summary>A curve through (time, value) pairs.</summary>
    public static AnimationCurve Curve(params float[] time_value)
    {
        // Integer division pairs up the values, and an odd count drops the last one: (0, 1, 2, 3,
        // 4) gives two keys, (0, 1) and (2, 3).
        var keys = new Keyframe[time_value.Length / 2];
        for (int i = 0; i < keys.Length; i++)
            keys[i] = new Keyframe(time_value[i * 2], time_value[i * 2 + 1]);
        return new AnimationCurve(keys);
    }

    /// <summary>Sets an inspector field that the script keeps private ([SerializeField]).</summary>
    public static void Set(object target, string field, object value)
    {
        // Walks from the runtime type up through its bases with DeclaredOnly, because a private
        // field of a base class is found only on the class that declares it; the most derived
        // match wins.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f == null) continue;
            f.SetValue(target, value);
            return;
        }
        // No type in the chain declares the field; the exception message is the field name.
        throw new ArgumentException(field);
    }

    public static T Get<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            // The cast must match the field's type, or it throws.
            if (f != null) return (T)f.GetValue(target);
        }
        throw new ArgumentException(field);
    }

    public static InteractableObject Item(int id)
    {
        // Loads the whole folder on each call and returns the first prefab with that ID, or null.
        foreach (var io in Resources.LoadAll<InteractableObject>("Items"))
            if (io.ID == id) return io;
        return null;
    }

    public static InteractableObject Place(int id, Transform parent, Vector3 position)
    {
        InteractableObject io = UnityEngine.Object.Instantiate(Item(id));
        // Renaming to io_name drops the "(Clone)" suffix that Instantiate adds to the copy's name.
        io.name = io.io_name;
        io.transform.SetParent(parent, false);
        io.transform.position = position;
        return io;
    }
}
