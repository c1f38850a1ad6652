using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupWindow : MonoBehaviour
{
    public Image shadow;
    public Transform window;

    public void Show()
    {
        // Starts transparent and scaled to zero so the fade and scale-in run from nothing; a hide
        // under way is dropped, so its end cannot deactivate the shown window.
        shadow.DOKill();
        window.DOKill();
        shadow.color = new Color(0, 0, 0, 0);
        window.localScale = Vector2.zero;
        gameObject.SetActive(true);
        shadow.DOFade(0.5f, 0.5f);
        window.DOScale(Vector3.one, 0.5f);
    }

    public void Hide()
    {
        shadow.DOFade(0.0f, 0.5f);
        // The window shrinks to nothing with the fade, and the object is deactivated from the
        // tween's completion callback.
        window.DOScale(Vector3.zero, 0.5f).OnComplete(() => { gameObject.SetActive(false); });
    }
}
