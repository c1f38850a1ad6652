using UnityEngine;
using DG.Tweening;

public class SimpleHideShowAnimation : MonoBehaviour
{
    public float show_time = .5f;
    public void Show()
    {
        gameObject.SetActive(true);
        // Always starts from zero or one, so a call made mid-tween restarts the animation instead
        // of continuing it; a hide under way is dropped, so its end cannot deactivate the shown
        // object.
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(1, show_time);
    }

    public void Hide()
    {
        transform.localScale = Vector3.one;
        // Deactivated only when the tween completes, so the shrink stays visible.
        transform.DOScale(0, show_time).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
