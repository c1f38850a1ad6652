/*
 * Shows a rotating image behind a UI element as a highlight. Draw creates the image as this
 * object's first child so it renders before its siblings, and Update turns it about Z by
 * animation_speed degrees per second once it exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleHighlight : MonoBehaviour
{
    public Transform bubble;
    public float animation_speed = 50f;

    [ContextMenu("Draw")]
    public void Draw()
    {
        GameObject g = new GameObject();
        g.name = "Bubble";
        Image pic = g.AddComponent<Image>();
        pic.raycastTarget = false;
        bubble = g.transform;
        bubble.SetParent(transform);
        bubble.localPosition = Vector3.zero;
        bubble.localEulerAngles = Vector3.zero;
        bubble.localScale = Vector3.one * 1.25f;
        bubble.SetAsFirstSibling();
        pic.sprite = DefaultValues.Sprites["BubbleLight"];
    }

    private void Update()
    {
        if (bubble == null)
            return;

        bubble.Rotate(0f, 0f, animation_speed * Time.deltaTime);
    }

    /// <summary>
    /// Public counterpart to Object.Destroy that removes the rotating image and then this
    /// component; a bubble moved to another parent is still removed.
    /// </summary>
    public void Destroy()
    {
        if (bubble != null)
            Destroy(bubble.gameObject);
        Destroy(this);
    }

    public void OnDestroy()
    {
        if (bubble != null)
            Destroy(bubble.gameObject);
    }
}
