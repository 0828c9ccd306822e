// Stand-in for DOTween (DG.Tweening): move, jump and path tweens that really move a transform,
// frame by frame, over their duration, run by a "[DOTween]" object in the scene as the real one is.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D }

    public class Tween
    {
        internal Transform target;
        internal float duration, elapsed, lookAhead = -1;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal Func<float, Vector3> at;
        internal Action<bool> close;

        /// <summary>Advances one frame; false once the tween is over.</summary>
        internal bool Step(float dt)
        {
            if (target == null) return false;
            elapsed += dt;
            bool loopEnds = elapsed >= duration;
            if (loopEnds && (loops < 0 || ++loopsDone < loops))
            {
                elapsed -= duration;
                loopEnds = false;
            }
            float t = loopEnds ? 1 : elapsed / duration;
            target.position = at(Eased(t));
            if (lookAhead > 0) target.rotation = Quaternion.LookRotation(at(Math.Min(1, Eased(t) + lookAhead)) - target.position);
            return !loopEnds;
        }

        float Eased(float t) => ease == Ease.Linear ? t : t * (2 - t);
    }

    public class Tweener : Tween { }

    public class DOTweenComponent : MonoBehaviour
    {
        internal static DOTweenComponent instance;
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Transform target, float duration, Func<Vector3, Func<float, Vector3>> path)
        {
            if (instance == null)
            {
                tweens.Clear();
                instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                Engine.Load(instance.gameObject);
            }
            // The start point is read here, when the tween is created, and DOPath reads its start
            // the same way; DOTween reads it when the tween starts playing, so a target moved
            // before its first update starts elsewhere in the real library.
            var tween = new Tweener { target = target, duration = duration, at = path(target.position) };
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (var tween in tweens.ToList())
                if (!tween.Step(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTweenComponent.Add(target, duration, start => t => Vector3.Lerp(start, endValue, t));

        /// <summary>Reaches endValue in numJumps arcs, each jumpPower high.</summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            DOTweenComponent.Add(target, duration, start => t =>
            {
                float f = t * numJumps % 1;
                return Vector3.Lerp(start, endValue, t) + Vector3.up * (jumpPower * 4 * f * (1 - f));
            });

        /// <summary>From where the target stands through the waypoints at an even speed; SetOptions(true) closes the path.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            var start = target.position;
            var tween = DOTweenComponent.Add(target, duration, _ => null);
            tween.close = closed =>
            {
                var line = Polyline(new[] { start }.Concat(path).Concat(closed ? new[] { start } : new Vector3[0]).ToList(), pathType == PathType.CatmullRom ? resolution : 1);
                tween.at = t => Along(line, t);
            };
            tween.close(false);
            return tween;
        }

        static List<Vector3> Polyline(List<Vector3> p, int resolution)
        {
            var line = new List<Vector3>();
            for (int i = 0; i < p.Count - 1; i++)
            {
                Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
                for (int s = 0; s < resolution; s++)
                {
                    float u = (float)s / resolution, u2 = u * u, u3 = u2 * u;
                    line.Add((p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * u2 + (p1 * 3 - p0 - p2 * 3 + p3) * u3) * 0.5f);
                }
            }
            line.Add(p[p.Count - 1]);
            return line;
        }

        static Vector3 Along(List<Vector3> line, float t)
        {
            float length = 0;
            for (int i = 1; i < line.Count; i++) length += Vector3.Distance(line[i - 1], line[i]);
            float left = t * length;
            for (int i = 1; i < line.Count; i++)
            {
                float d = Vector3.Distance(line[i - 1], line[i]);
                if (left <= d && d > 0) return Vector3.Lerp(line[i - 1], line[i], left / d);
                left -= d;
            }
            return line[line.Count - 1];
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

        public static Tweener SetOptions(this Tweener t, bool closePath) { t.close?.Invoke(closePath); return t; }

        /// <summary>Turns the target to face the point lookAhead further along the path.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead) { t.lookAhead = lookAhead; return t; }
    }
}
