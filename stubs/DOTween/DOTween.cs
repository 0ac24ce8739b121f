// Working replacement of the DOTween tween library (DG.Tweening): only the calls the game makes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening.Plugins.Options {

    internal static class PluginOptions { }
}

namespace DG.Tweening {

    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public class Tween {
        internal Object target;
        internal float duration, elapsed;
        internal int loops = 1, frame;
        internal bool eased, dead;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal Tween() { }

        // Advances by dt; a plain tween gets OutQuad-eased t, punch and shake the raw t.
        internal void Step(float dt) {
            if (target == null) {
                dead = true;
                return;
            }
            elapsed += dt;
            float t = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            apply(eased ? t * (2 - t) : t);
            if (t < 1) return;
            if (loops < 0 || --loops > 0) {
                elapsed = 0;
                return;
            }
            dead = true;
            if (onComplete != null) onComplete();
        }
    }

    public class Sequence : Tween { }

    internal class DOTweenComponent : MonoBehaviour {
        internal static DOTweenComponent driver;
        internal static readonly List<Tween> tweens = new List<Tween>();

        void Update() {
            foreach (Tween t in tweens.ToArray()) {
                if (t.dead || t.frame == Time.frameCount) continue;
                try {
                    t.Step(Time.deltaTime);
                } catch (Exception e) {
                    t.dead = true;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.dead);
        }
    }

    public static class TweenExtensions {

        // Tweens start from the next frame, driven by one kept object made again after a world reset.
        static Tween Make(Object target, float duration, bool eased, Action<float> apply) {
            if (DOTweenComponent.driver == null) {
                DOTweenComponent.tweens.Clear();
                var go = new GameObject("[DOTween]");
                DOTweenComponent.driver = go.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(go);
            }
            var t = new Tween { target = target, duration = duration, eased = eased, apply = apply, frame = Time.frameCount };
            DOTweenComponent.tweens.Add(t);
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            t.onComplete = action;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            return t;
        }

        // Jumps a running tween to its end and calls its OnComplete.
        public static void Complete(this Tween t) {
            if (!t.dead) t.Step(t.duration - t.elapsed);
        }

        // Stops the target's tweens where they are, without completing them.
        public static void DOKill(this Component target) {
            foreach (Tween t in DOTweenComponent.tweens)
                if (ReferenceEquals(t.target, target)) t.dead = true;
        }

        public static Tween DOScale(this Transform t, float end, float duration) {
            Vector3 from = t.localScale, to = new Vector3(end, end, end);
            return Make(t, duration, true, e => t.localScale = Vector3.Lerp(from, to, e));
        }

        /// <summary>
        /// The snapping argument is ignored here. In DOTween, true rounds the tweened values to
        /// whole numbers, while this stub always moves smoothly.
        /// </summary>
        public static Tween DOMoveX(this Transform t, float end, float duration, bool snapping) {
            return Move(t, 0, end, duration);
        }

        public static Tween DOMoveY(this Transform t, float end, float duration) {
            return Move(t, 1, end, duration);
        }

        static Tween Move(Transform t, int axis, float end, float duration) {
            float from = t.position[axis];
            return Make(t, duration, true, e => {
                Vector3 p = t.position;
                p[axis] = Mathf.Lerp(from, end, e);
                t.position = p;
            });
        }

        public static Tween DORotate(this Transform t, Vector3 end, float duration, RotateMode mode) {
            Quaternion from = t.rotation;
            Vector3 fromEuler = t.eulerAngles;
            Action<float> apply;
            if (mode == RotateMode.Fast) apply = e => t.rotation = Quaternion.Slerp(from, Quaternion.Euler(end), e);
            else if (mode == RotateMode.FastBeyond360) apply = e => t.rotation = Quaternion.Euler(Vector3.Lerp(fromEuler, end, e));
            else apply = e => t.rotation = from * Quaternion.Euler(end * e);
            return Make(t, duration, true, apply);
        }

        // Swings about the start, `vibrato` times, shrinking to nothing; swings back are scaled by elasticity.
        public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity = 1) {
            Vector3 from = t.localScale;
            int swings = Math.Max(1, vibrato);
            float back = Mathf.Clamp01(elasticity);
            return Make(t, duration, false, x => {
                float s = (float)Math.Sin(x * swings * Math.PI) * (1 - x);
                t.localScale = from + punch * (s < 0 ? s * back : s);
            });
        }

        /// <summary>
        /// All three shake methods ignore randomness. In DOTween it sets how far, in degrees, each
        /// new shake direction may stray, while here every axis simply draws its own value within
        /// ±strength.
        /// </summary>
        public static Tween DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness) {
            return DOShakeScale(t, duration, new Vector3(strength, strength, strength), vibrato, randomness);
        }

        public static Tween DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato, float randomness) {
            Vector3 from = t.localScale;
            return Shake(t, duration, strength, vibrato, o => t.localScale = from + o);
        }

        public static Tween DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato, float randomness) {
            Quaternion from = t.localRotation;
            return Shake(t, duration, strength, vibrato, o => t.localRotation = from * Quaternion.Euler(o));
        }

        // A new random offset within strength `vibrato` times over the duration, fading to zero.
        static Tween Shake(Transform t, float duration, Vector3 strength, int vibrato, Action<Vector3> set) {
            int shakes = Math.Max(1, vibrato), last = -1;
            Vector3 offset = Vector3.zero;
            return Make(t, duration, false, x => {
                int step = (int)(x * shakes);
                if (step != last) {
                    last = step;
                    offset = new Vector3(Random.Range(-strength.x, strength.x), Random.Range(-strength.y, strength.y),
                        Random.Range(-strength.z, strength.z));
                }
                set(offset * (1 - x));
            });
        }

        public static Tween DOAnchorPos(this RectTransform t, Vector2 end, float duration) {
            Vector2 from = t.anchoredPosition;
            return Make(t, duration, true, e => t.anchoredPosition = Vector3.Lerp(from, end, e));
        }

        public static Tween DOAnchorPosX(this RectTransform t, float end, float duration) {
            return Anchor(t, 0, end, duration);
        }

        public static Tween DOAnchorPosY(this RectTransform t, float end, float duration) {
            return Anchor(t, 1, end, duration);
        }

        static Tween Anchor(RectTransform t, int axis, float end, float duration) {
            float from = ((Vector3)t.anchoredPosition)[axis];
            return Make(t, duration, true, e => {
                Vector3 p = t.anchoredPosition;
                p[axis] = Mathf.Lerp(from, end, e);
                t.anchoredPosition = p;
            });
        }

        public static Tween DOFade(this Text g, float end, float duration) { return Fade(g, end, duration); }

        public static Tween DOFade(this Image g, float end, float duration) { return Fade(g, end, duration); }

        static Tween Fade(Graphic g, float end, float duration) {
            float from = g.color.a;
            return Make(g, duration, true, e => g.color.a = Mathf.Lerp(from, end, e));
        }
    }
}
