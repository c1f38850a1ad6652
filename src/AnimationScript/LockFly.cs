/*
 * On Start, loops two endless yoyo tweens: local Y to 35 and scale to 0.85, two seconds each way.
 */
using UnityEngine;
using DG.Tweening;

namespace AnimationScript
{
    public class LockFly: MonoBehaviour 
    {
        void Start()
        {
            transform.DOLocalMoveY(35, 2).SetLoops(-1, LoopType.Yoyo);
            transform.DOScale(0.85f, 2).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
