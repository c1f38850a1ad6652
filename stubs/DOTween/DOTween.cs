// Stand-in for DOTween (namespace DG.Tweening): a small tween engine with the shortcuts the game
// calls. Tweens take their start value when created, begin moving on the next frame, advance by
// Time.deltaTime from a hidden "[DOTween]" object's Update, and are dropped silently when their
// target is destroyed or DOKill is called on it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Restart and Yoyo exist here; DOTween's LoopType also has Incremental.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Only Linear and InSine exist here; DOTween's Ease offers many more curves.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        /// <summary>
        /// Tweens here default to Linear, so one without SetEase moves at constant speed; DOTween's
        /// default ease is OutQuad.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal int createdFrame;

        private float elapsed;
        private int completedLoops;
        private bool backwards;

        // Sets the target's value for an eased progress 0..1 from start to end.
        internal abstract void Apply(float t);

        // Returns true when the tween has finished.
        internal bool Advance(float dt)
        {
            elapsed += dt;
            while (duration <= 0f || elapsed >= duration)
            {
                ApplyLoop(1f);
                completedLoops++;
                if (loops >= 0 && completedLoops >= Math.Max(loops, 1))
                {
                    return true;
                }
                if (loopType == LoopType.Yoyo)
                {
                    backwards = !backwards;
                }
                if (duration <= 0f)
                {
                    // An endless zero-length tween runs one loop a frame.
                    elapsed = 0f;
                    return false;
                }
                elapsed -= duration;
            }
            ApplyLoop(elapsed / duration);
            return false;
        }

        private void ApplyLoop(float p)
        {
            float t = backwards ? 1f - p : p;
            Apply(ease == Ease.InSine ? 1f - Mathf.Cos(t * Mathf.PI * 0.5f) : t);
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
        }

        internal override void Apply(float t)
        {
            apply(t);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>loops -1 repeats forever; Yoyo plays back and forth.</summary>
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenRunner runner;

        internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                // DOTween marks its "[DOTween]" object DontDestroyOnLoad, but this one is not
                // marked; if it is destroyed, the == null check, which holds for destroyed
                // objects, makes a new runner.
                runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
            }
            Tweener t = new Tweener(target, duration, apply);
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
            return t;
        }

        /// <summary>Drops every tween on the target without completing it; returns how many.</summary>
        internal static int Kill(UnityEngine.Object target)
        {
            return tweens.RemoveAll(t => t.target == target);
        }

        internal static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.createdFrame == Time.frameCount)
                {
                    continue;
                }
                if (t.Advance(dt))
                {
                    tweens.Remove(t);
                    if (t.onComplete != null)
                    {
                        t.onComplete();
                    }
                }
            }
        }
    }

    internal sealed class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }

    public static class DOTweenShortcuts
    {
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(target, duration, t => target.localScale = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(target, duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.x;
            return DOTween.Add(target, duration, t =>
            {
                Vector3 p = target.localPosition;
                p.x = Mathf.Lerp(start, endValue, t);
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return DOTween.Add(target, duration, t =>
            {
                Vector3 p = target.localPosition;
                p.y = Mathf.Lerp(start, endValue, t);
                target.localPosition = p;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = target.alpha;
            return DOTween.Add(target, duration, t => target.alpha = Mathf.Lerp(start, endValue, t));
        }

        /// <summary>Fades color.a of an Image, Text or any other Graphic.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.Add(target, duration, t =>
            {
                Color c = target.color;
                c.a = Mathf.Lerp(start, endValue, t);
                target.color = c;
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = target.fillAmount;
            return DOTween.Add(target, duration, t => target.fillAmount = Mathf.Lerp(start, endValue, t));
        }
    }
}
