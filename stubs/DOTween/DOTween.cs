// Stand-in for DOTween (not available here): the static entry point, the fluent settings and the shortcuts src
// calls. A hidden object kept with DontDestroyOnLoad advances every tween by Time.deltaTime in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenDriver driver;

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.parent != null || !t.active) continue;
                if (t.TargetGone) { t.Kill(); continue; }
                try { t.Advance(dt); }
                catch (Exception e) { Debug.LogWarning("DOTween: a tween or its callback failed and was killed: " + e); t.Kill(); }
            }
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(duration, null, () => { float s = getter(); return p => setter(s + (endValue - s) * p); });
        }

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return new Tweener(duration, null, () => { int s = getter(); return p => setter((int)Math.Round(s + (endValue - s) * p)); });
        }

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(duration, null, () => p => setter(startValue + (endValue - startValue) * p));
        }
    }

    internal class DOTweenDriver : MonoBehaviour
    {
        private void Update() { DOTween.Update(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        /// <summary>
        /// This stub ignores loopType, unlike DOTween, which plays Yoyo and Incremental loops as
        /// asked.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnStart<T>(this T t, Action action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, target, () => { var s = target.localScale; return p => target.localScale = s + (endValue - s) * p; });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(duration, target, () =>
            {
                float s = target.position.y;
                return p => { var v = target.position; v.y = s + (endValue - s) * p; target.position = v; };
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(duration, target, () =>
            {
                float s = target.localPosition.x;
                return p => { var v = target.localPosition; v.x = s + (endValue - s) * p; target.localPosition = v; };
            });
        }

        // Each angle takes the short way round, as DOTween's default rotate mode does.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, target, () =>
            {
                var s = target.eulerAngles;
                var d = new Vector3(Delta(s.x, endValue.x), Delta(s.y, endValue.y), Delta(s.z, endValue.z));
                return p => target.eulerAngles = s + d * p;
            });
        }

        private static float Delta(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return new Tweener(duration, target, () =>
            {
                var s = target.position;
                return p => target.position = s + (endValue - s) * p + Vector3.up * (jumpPower * Math.Abs((float)Math.Sin(Math.PI * numJumps * p)));
            });
        }

        // Straight segments from the current position through the points, at an even speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            return new Tweener(duration, target, () =>
            {
                var points = new List<Vector3> { target.position };
                points.AddRange(path);
                float total = 0;
                for (int i = 1; i < points.Count; i++) total += (points[i] - points[i - 1]).magnitude;
                return p =>
                {
                    float left = total * p;
                    for (int i = 1; i < points.Count; i++)
                    {
                        float len = (points[i] - points[i - 1]).magnitude;
                        if (left <= len || i == points.Count - 1)
                        {
                            target.position = points[i - 1] + (points[i] - points[i - 1]) * (len > 0 ? Math.Min(left / len, 1) : 1);
                            return;
                        }
                        left -= len;
                    }
                };
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(duration, target, () =>
            {
                float s = target.color.a;
                return p => { var c = target.color; c.a = s + (endValue - s) * p; target.color = c; };
            });
        }
    }
}
