// Part of the working replacement of the DOTween tween library: the tween shortcuts on transforms, renderers, images and canvas groups.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum RotateMode { Fast, LocalAxisAdd }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Sidescroller2D }

    public static class ShortcutExtensions
    {
        static Tweener F(object target, System.Func<float> get, System.Action<float> set, float end, float d)
        {
            return new Tweener(target, d, rel =>
            {
                float s = get(), e = rel ? s + end : end;
                return p => set(s + (e - s) * p);
            });
        }

        static Tweener V3(object target, System.Func<Vector3> get, System.Action<Vector3> set, Vector3 end, float d)
        {
            return new Tweener(target, d, rel =>
            {
                Vector3 s = get(), e = rel ? s + end : end;
                return p => set(Vector3.LerpUnclamped(s, e, p));
            });
        }

        // One axis (0 x, 1 y, 2 z) of a vector value; the others stay as they are at each step.
        static Tweener Axis(object target, System.Func<Vector3> get, System.Action<Vector3> set, int axis, float end, float d)
        {
            return F(target, () => get()[axis], a =>
            {
                Vector3 v = get();
                v[axis] = a;
                set(v);
            }, end, d);
        }

        // Position

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored by every shortcut here that takes it, while in DOTween true
            // rounds the tweened values to whole numbers.
            return V3(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.position, v => t.position = v, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.position, v => t.position = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.localPosition, v => t.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.localPosition, v => t.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.localPosition, v => t.localPosition = v, 2, endValue, duration);
        }

        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // A jump here is a single linear-eased Tweener, while DOTween builds a jump as a
            // Sequence.
            return Jump(t, false, endValue, jumpPower, numJumps, duration);
        }

        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(t, true, endValue, jumpPower, numJumps, duration);
        }

        // Straight to the end value, with numJumps arcs of jumpPower height on y.
        static Tweener Jump(Transform t, bool local, Vector3 end, float power, int jumps, float d)
        {
            return new Tweener(t, d, rel =>
            {
                Vector3 s = local ? t.localPosition : t.position;
                return p =>
                {
                    float f = p * jumps;
                    f -= (float)System.Math.Floor(f);
                    Vector3 v = Vector3.LerpUnclamped(s, end, p);
                    v.y += 4f * power * f * (1f - f);
                    if (local) t.localPosition = v;
                    else t.position = v;
                };
            }).SetEase(Ease.Linear);
        }

        /// <summary>Random local offsets up to strength, shrinking to none at the end.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            // vibrato and randomness are ignored here, and a new random offset is drawn on every
            // frame; in DOTween, vibrato sets how much the shake vibrates and randomness varies
            // its directions.
            return new Tweener(t, duration, rel =>
            {
                Vector3 s = t.localPosition;
                return p =>
                {
                    float k = 1f - p;
                    t.localPosition = s + new Vector3(strength.x * R() * k, strength.y * R() * k, strength.z * R() * k);
                };
            }).SetEase(Ease.Linear);
        }

        static float R() { return Random.Range(-1f, 1f); }

        /// <summary>World path from the current position through the waypoints, at an even speed.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color gizmoColor)
        {
            // pathMode, resolution and gizmoColor are ignored here; in DOTween, resolution sets
            // how finely a CatmullRom path is divided and gizmoColor colours its editor gizmo.
            return new Tweener(t, duration, rel =>
            {
                Vector3[] pts = new Vector3[path.Length + 1];
                pts[0] = t.position;
                path.CopyTo(pts, 1);
                float[] len = new float[pts.Length];
                for (int i = 1; i < pts.Length; i++) len[i] = len[i - 1] + (pts[i] - pts[i - 1]).magnitude;
                return p => t.position = PathPoint(pts, len, pathType == PathType.CatmullRom, p);
            });
        }

        static Vector3 PathPoint(Vector3[] pts, float[] len, bool curve, float p)
        {
            int n = pts.Length - 1, i = 1;
            if (n == 0 || p >= 1f) return pts[n];
            float d = p * len[n];
            while (i < n && len[i] < d) i++;
            float seg = len[i] - len[i - 1], u = seg > 0 ? (d - len[i - 1]) / seg : 1f;
            Vector3 a = pts[i - 1], b = pts[i];
            if (!curve) return Vector3.LerpUnclamped(a, b, u);
            Vector3 a0 = i > 1 ? pts[i - 2] : a, b1 = i < n ? pts[i + 1] : b;
            return (a * 2f + (b - a0) * u + (a0 * 2f - a * 5f + b * 4f - b1) * (u * u) + (a * 3f - a0 - b * 3f + b1) * (u * u * u)) * 0.5f;
        }

        // Rotation and scale

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, true, endValue, duration, mode);
        }

        // Fast turns each euler angle the short way to the end value; LocalAxisAdd turns by the
        // given angles around the object's own axes.
        static Tweener Rotate(Transform t, bool local, Vector3 end, float d, RotateMode mode)
        {
            return new Tweener(t, d, rel =>
            {
                Quaternion q = local ? t.localRotation : t.rotation;
                Vector3 s = q.eulerAngles, by = end;
                if (mode == RotateMode.Fast && !rel) by = new Vector3(Wrap(end.x - s.x), Wrap(end.y - s.y), Wrap(end.z - s.z));
                return p =>
                {
                    Quaternion r = mode == RotateMode.LocalAxisAdd ? q * Quaternion.Euler(by * p) : Quaternion.Euler(s + by * p);
                    if (local) t.localRotation = r;
                    else t.rotation = r;
                };
            });
        }

        static float Wrap(float a)
        {
            a %= 360f;
            return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return Axis(t, () => t.localScale, v => t.localScale = v, 0, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return Axis(t, () => t.localScale, v => t.localScale = v, 1, endValue, duration);
        }

        // UI positions

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, rel =>
            {
                Vector2 s = t.anchoredPosition, e = rel ? s + endValue : endValue;
                return p => t.anchoredPosition = Vector2.LerpUnclamped(s, e, p);
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.anchoredPosition, v => t.anchoredPosition = v, 0, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.anchoredPosition, v => t.anchoredPosition = v, 1, endValue, duration);
        }

        // Colour and alpha

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            return F(r, () => r.color.a, a => { Color c = r.color; c.a = a; r.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return F(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return F(g, () => g.alpha, a => g.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        {
            return new Tweener(r, duration, rel =>
            {
                Color s = r.color;
                return p => r.color = Color.LerpUnclamped(s, endValue, p);
            });
        }

        /// <summary>Kills the tweens on this target (and the sequences holding one), completing them first when asked.</summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            // Returns nothing here, while DOTween's DOKill returns the number of tweens it killed.
            DOTween.KillTarget(target, complete);
        }
    }
}
