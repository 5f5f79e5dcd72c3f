// DOTween (working replacement): tweens advance with the stand-in clock (UnityStandIn.Engine.Frame), set their target's value on each frame and call their callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Action<float> apply;
        internal float duration;
        internal float elapsed;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            Engine.Frame += Advance;
            Engine.Resetting += () => running.Clear();
        }

        internal static Tweener To(float duration, Action<float> apply)
        {
            var tween = new Tweener { duration = duration, apply = apply };
            running.Add(tween);
            return tween;
        }

        static void Advance()
        {
            foreach (var tween in running.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                var t = tween.duration <= 0f ? 1f : Mathf.Clamp01(tween.elapsed / tween.duration);
                tween.apply(t);
                if (tween.onUpdate != null) tween.onUpdate();
                if (t < 1f) continue;
                running.Remove(tween);
                if (tween.onComplete != null) tween.onComplete();
            }
        }

    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localScale;
            return DOTween.To(duration, t => target.localScale = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            var start = target.anchoredPosition.x;
            return DOTween.To(duration, t => target.anchoredPosition = new Vector2(Mathf.Lerp(start, endValue, t), target.anchoredPosition.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            var start = target.anchoredPosition.y;
            return DOTween.To(duration, t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Mathf.Lerp(start, endValue, t)));
        }

        /// <summary>Jumps numJumps times up to jumpPower above the straight path from the start to endValue.</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var start = target.localPosition;
            return DOTween.To(duration, t =>
            {
                var p = Vector3.Lerp(start, endValue, t);
                var phase = (t * numJumps) % 1f;
                p.y += jumpPower * 4f * phase * (1f - phase);
                target.localPosition = p;
            });
        }
    }
}
