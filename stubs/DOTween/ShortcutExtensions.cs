// Stand-in for DOTween (DG.Tweening): shortcut extensions (Transform, CanvasGroup, UI Graphic) and tween settings.
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut builds a TweenerCore from a getter, a setter, an end value and a blend of
    /// start toward end by progress p, then hands it with its target and duration to DOTween.Add;
    /// the settings extensions set fields on the tween and return it for chaining.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.position, v => target.position = v, endValue,
                (s, e, p) => s + (e - s) * p);
            return DOTween.Add(t, target, duration);
        }

        /// <summary>Turns the transform to look at <paramref name="towards"/> (target rotation fixed when the tween begins).</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Quaternion? look = null;
            var t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(() => target.rotation, q => target.rotation = q, towards,
                (s, e, p) =>
                {
                    if (look == null)
                    {
                        Vector3 dir = e - target.position;
                        look = dir == Vector3.zero ? s : Quaternion.LookRotation(dir, Vector3.up);
                    }
                    return LerpRotation(s, look.Value, p);
                });
            return DOTween.Add(t, target, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            var t = new TweenerCore<float, float, FloatOptions>(() => target.alpha, a => target.alpha = a, endValue,
                (s, e, p) => s + (e - s) * p);
            return DOTween.Add(t, target, duration);
        }

        /// <summary>Fades the alpha of a UI Graphic's color (Text, Image); r, g and b are left as they are.</summary>
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            var t = new TweenerCore<Color, Color, ColorOptions>(() => target.color,
                c => { Color cur = target.color; cur.a = c.a; target.color = cur; },
                new Color(0f, 0f, 0f, endValue), LerpColor);
            return DOTween.Add(t, target, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            var t = new TweenerCore<Color, Color, ColorOptions>(() => target.color, c => target.color = c, endValue, LerpColor);
            return DOTween.Add(t, target, duration);
        }

        // Normalized lerp along the shorter arc; t = 1 gives exactly the end rotation.
        static Quaternion LerpRotation(Quaternion a, Quaternion b, float t)
        {
            if (t >= 1f) return b;
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
            float x = a.x + (sign * b.x - a.x) * t, y = a.y + (sign * b.y - a.y) * t;
            float z = a.z + (sign * b.z - a.z) * t, w = a.w + (sign * b.w - a.w) * t;
            float len = (float)System.Math.Sqrt(x * x + y * y + z * z + w * w);
            return len < 1e-6f ? b : new Quaternion(x / len, y / len, z / len, w / len);
        }

        static Color LerpColor(Color s, Color e, float p) =>
            new Color(s.r + (e.r - s.r) * p, s.g + (e.g - s.g) * p, s.b + (e.b - s.b) * p, s.a + (e.a - s.a) * p);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>true: the tween runs on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started) t.delayLeft = delay;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
