// DOTween (working replacement): the transform tweens of the arena, advanced with the stand-in clock.
using System;
using UnityEngine;
using UnityStandIn;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static void DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localScale;
            Run(target, duration, t => target.localScale = Vector3.Lerp(start, endValue, t));
        }

        public static void DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var start = target.localPosition;
            Run(target, duration, t =>
            {
                var p = Vector3.Lerp(start, endValue, t);
                float k = Mathf.Repeat(t * numJumps, 1f);
                p.y += jumpPower * 4f * k * (1f - k);
                target.localPosition = t >= 1f ? endValue : p;
            });
        }

        static void Run(Transform target, float duration, Action<float> apply)
        {
            float start = Time.time;
            Action step = null;
            step = () =>
            {
                if (target == null) { Engine.Frame -= step; return; }
                float t = duration <= 0f ? 1f : Mathf.Clamp01((Time.time - start) / duration);
                apply(t);
                if (t >= 1f) Engine.Frame -= step;
            };
            Engine.Frame += step;
        }
    }
}
