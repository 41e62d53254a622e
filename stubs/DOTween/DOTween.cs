// Stand-in for the DOTween animation library (DG.Tweening) and its DOTweenAnimation component:
// tweens that really move, scale, rotate and fade over game time, with delays, loops and kills.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, OutBack }

    public class Tween
    {
        internal object target;
        internal string id;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, playing = true, started, killed;
        internal Action begin;
        internal Action<float> apply;
        internal Action onComplete;

        public bool IsActive() => !killed;

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.OutBack: { float s = 1.70158f, u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>Moves the tween on; false once it has ended.</summary>
        internal bool Step(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && o == null) { killed = true; return false; }
            if (!playing) return true;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
            if (!started) { started = true; begin?.Invoke(); }
            elapsed += dt;
            while (true)
            {
                float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
                bool back = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
                apply(Eased(back ? 1 - t : t));
                if (t < 1) return true;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    killed = true;
                    onComplete?.Invoke();
                    return false;
                }
                elapsed -= duration;
                if (duration <= 0) return true;
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static Tweener Add(object target, float duration, Action begin, Action<float> apply)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.OnUpdate += Update;
            }
            var t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                bool alive;
                try { alive = t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { t.killed = true; alive = false; Engine.LogException(e); }
                if (!alive) tweens.Remove(t);
            }
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (Equals(t.target, targetOrId) || (t.id != null && Equals(t.id, targetOrId))) { t.Kill(complete); n++; }
            return n;
        }

        internal static IEnumerable<Tween> All => tweens;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, string id) where T : Tween { t.id = id; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed) return;
            if (complete)
            {
                if (!t.started) t.begin?.Invoke();
                bool back = t.loopType == LoopType.Yoyo && t.loops > 0 && t.loops % 2 == 0;
                t.apply(back ? 0 : 1);
                t.killed = true;
                t.onComplete?.Invoke();
            }
            t.killed = true;
        }

        public static void Play(this Tween t) => t.playing = true;
        public static void Pause(this Tween t) => t.playing = false;
        public static void Complete(this Tween t) => t.Kill(true);

        /// <summary>
        /// Here the delay, already counted down to zero, is not replayed, and begin reads the start
        /// value from where the target is now; DOTween's Restart rewinds to the first start value
        /// and includes the delay by default.
        /// </summary>
        public static void Restart(this Tween t)
        {
            t.elapsed = 0;
            t.loopsDone = 0;
            t.playing = true;
            if (t.started) t.begin?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform tr, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            Vector3 from = default, to = default;
            return DOTween.Add(tr, duration, () => { from = get(); to = end(from); }, k => set(Vector3.LerpUnclamped(from, to, k)));
        }

        public static Tweener DOMove(this Transform t, Vector3 to, float duration) => Vector(t, () => t.position, v => t.position = v, _ => to, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration) => Vector(t, () => t.localPosition, v => t.localPosition = v, _ => to, duration);

        public static Tweener DOLocalMoveY(this Transform t, float to, float duration) =>
            Vector(t, () => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, to, f.z), duration);

        public static Tweener DOScale(this Transform t, Vector3 to, float duration) => Vector(t, () => t.localScale, v => t.localScale = v, _ => to, duration);
        public static Tweener DOScale(this Transform t, float to, float duration) => t.DOScale(new Vector3(to, to, to), duration);

        public static Tweener DOScaleY(this Transform t, float to, float duration) =>
            Vector(t, () => t.localScale, v => t.localScale = v, f => new Vector3(f.x, to, f.z), duration);

        /// <summary>FastBeyond360 turns through the whole difference of the angles.</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(t, () => t.localEulerAngles, v => t.localEulerAngles = v, f =>
            {
                // WorldAxisAdd has no case here and turns the shortest way to the given angles, as
                // Fast does; in DOTween it adds the rotation around the world axes.
                if (mode == RotateMode.FastBeyond360 || mode == RotateMode.LocalAxisAdd) return mode == RotateMode.LocalAxisAdd ? f + to : to;
                return f + new Vector3(Mathf.DeltaAngle(f.x, to.x), Mathf.DeltaAngle(f.y, to.y), Mathf.DeltaAngle(f.z, to.z));
            }, duration);
        }

        static Tweener Punch(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato)
        {
            Vector3 from = default;
            var tw = DOTween.Add(tr, duration, () => from = get(),
                k => set(from + punch * ((1 - k) * (float)Math.Sin(k * Math.PI * Math.Max(vibrato, 1)))));
            tw.ease = Ease.Linear;
            return tw;
        }

        /// <summary>
        /// Elasticity and snapping are ignored here; in DOTween, elasticity sets how far the
        /// backward bounce passes the start, and snapping rounds the values to integers.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) =>
            Punch(t, () => t.localPosition, v => t.localPosition = v, punch, duration, vibrato);

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Punch(t, () => t.localScale, v => t.localScale = v, punch, duration, vibrato);

        /// <summary>
        /// Here the tweens whose target is the component's transform are killed too; DOTween's
        /// DOKill kills only the tweens whose target is the component itself.
        /// </summary>
        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c.transform, complete) + DOTween.Kill(c, complete);
    }

    /// <summary>The UI shortcuts of the library's UI module.</summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic g, Color to, float duration)
        {
            Color from = default;
            return DOTween.Add(g, duration, () => from = g.color, k => g.color = Color.Lerp(from, to, k));
        }

        public static Tweener DOFade(this Graphic g, float to, float duration)
        {
            Color from = default;
            return DOTween.Add(g, duration, () => from = g.color, k =>
            {
                Color c = from;
                c.a = from.a + (to - from.a) * k;
                g.color = c;
            });
        }
    }

    public enum DOTweenAnimationType { Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade, PunchPosition, PunchScale }

    /// <summary>A tween set up on an object of a prefab, as the library's animation component is.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.Scale;
        public float duration = 1;
        public float delay;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public Ease easeType = Ease.OutQuad;
        public Vector3 endValueV3 = Vector3.one;
        public float endValueFloat;
        public Color endValueColor = Color.white;
        public string id = "";
        public bool isRelative;
        public bool autoPlay = true;

        [NonSerialized] Tweener tween;

        void Start()
        {
            if (tween != null) return;
            Create();
            if (!autoPlay) tween.Pause();
        }

        void Create()
        {
            Vector3 end = endValueV3;
            var t = transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tween = t.DOMove(isRelative ? t.position + end : end, duration); break;
                case DOTweenAnimationType.LocalMove: tween = t.DOLocalMove(isRelative ? t.localPosition + end : end, duration); break;
                // Rotate is tweened here as a local rotation, as LocalRotate is; DOTween's
                // component tweens the world rotation for Rotate.
                case DOTweenAnimationType.Rotate:
                case DOTweenAnimationType.LocalRotate: tween = t.DOLocalRotate(end, duration, isRelative ? RotateMode.LocalAxisAdd : RotateMode.FastBeyond360); break;
                // isRelative is ignored for scale here; DOTween's component makes the end value
                // relative to the start when it is set.
                case DOTweenAnimationType.Scale: tween = t.DOScale(end, duration); break;
                case DOTweenAnimationType.Color: tween = GetComponent<Graphic>().DOColor(endValueColor, duration); break;
                case DOTweenAnimationType.Fade: tween = GetComponent<Graphic>().DOFade(endValueFloat, duration); break;
                case DOTweenAnimationType.PunchPosition: tween = t.DOPunchPosition(end, duration); break;
                case DOTweenAnimationType.PunchScale: tween = t.DOPunchScale(end, duration); break;
            }
            tween.SetLoops(loops, loopType).SetEase(easeType).SetDelay(delay).SetId(id);
            tween.target = this;
        }

        public void DOPlay()
        {
            if (tween == null || tween.killed) Create();
            tween.Play();
        }

        public void DOPause() => tween?.Pause();

        public void DOKill()
        {
            tween?.Kill();
            tween = null;
        }

        public void DORestart()
        {
            if (tween == null || tween.killed) Create();
            else tween.Restart();
        }

        /// <summary>
        /// Only animation components with this id are played here; DOTween plays every tween with
        /// that id.
        /// </summary>
        public void DOPlayAllById(string id)
        {
            foreach (var a in FindObjectsOfType<DOTweenAnimation>())
                if (a.id == id) a.DOPlay();
        }
    }
}
