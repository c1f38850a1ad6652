// Stand-in for UnityEngine's UI (UnityEngine.UI): plain data holders, no drawing, no layout.
// Also RectTransformUtility (namespace UnityEngine).
using System.Collections;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public bool raycastTarget = true;

        [System.NonSerialized]
        private Coroutine fade;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>Fades color.a to alpha over duration seconds; a new call replaces a running fade.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (fade != null)
            {
                StopCoroutine(fade);
                fade = null;
            }
            if (duration <= 0f)
            {
                SetAlpha(alpha);
                return;
            }
            // This fade writes color.a directly. Unity's CrossFadeAlpha tweens the
            // CanvasRenderer's alpha and leaves color unchanged.
            fade = StartCoroutine(Fade(alpha, duration, ignoreTimeScale));
        }

        private IEnumerator Fade(float alpha, float duration, bool ignoreTimeScale)
        {
            float start = color.a;
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                SetAlpha(Mathf.Lerp(start, alpha, elapsed / duration));
            }
            fade = null;
        }

        private void SetAlpha(float a)
        {
            Color c = color;
            c.a = a;
            color = c;
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        private float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// Only alpha is kept here, and it does not change child graphics. Unity's CanvasGroup is a
    /// Behaviour, also has interactable and blocksRaycasts, and its alpha multiplies into its
    /// children.
    /// </summary>
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Outline : Shadow
    {
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>With no camera (a screen-space overlay canvas) the world point is already in pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            Vector3 s = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(s.x, s.y);
        }
    }
}
