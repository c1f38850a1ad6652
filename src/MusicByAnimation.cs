/*
 * Slides a panel open or shut by tweening two fill images and moving a toggle button sideways. It
 * also swaps the button's arrow sprite. in_process drops further calls until the bottom fill
 * finishes 0.75 seconds later. opened records the target state so OpenOrClose can toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MusicByAnimation : MonoBehaviour {

    public Image upper;
    public Image bottom;
    public Image button_image;
    public Transform button;
    public float translation_distance;
    public Sprite to_right;
    public Sprite to_left;

    bool opened;
    bool in_process;

    #region Public Methods
    public void Open()
    {
        if (in_process)
            return;

        opened = true;
        in_process = true;
        upper.DOFillAmount(1, 0.75f);
        bottom.DOFillAmount(1, 0.75f).OnComplete(() => { in_process = false; });
        button_image.sprite = to_left;
        // A relative shift from the current position, which Close undoes by moving back the same
        // distance.
        button.DOLocalMoveX(button.localPosition.x + translation_distance, 0.55f);
    }

    public void Close()
    {
        if (in_process)
            return;

        opened = false;
        in_process = true;
        upper.DOFillAmount(0, 0.75f);
        bottom.DOFillAmount(0, 0.75f).OnComplete(() => { in_process = false; });
        button_image.sprite = to_right;
        button.DOLocalMoveX(button.localPosition.x - translation_distance, 0.55f);
    }

    public void OpenOrClose()
    {
        if(opened)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    #endregion
}
