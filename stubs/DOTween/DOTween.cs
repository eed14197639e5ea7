// Stand-in for DOTween, not its code: the Transform shortcuts the game calls. Each tween moves its
// value from where it is when the tween starts to the target, frame by frame in simulated time, and
// ends exactly on the target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOMove(this Transform t, Vector3 to, float duration) => Tweens.Add(t, t.position, v => t.position = v, to, duration);
        public static void DOLocalMove(this Transform t, Vector3 to, float duration) => Tweens.Add(t, t.localPosition, v => t.localPosition = v, to, duration);
        public static void DOScale(this Transform t, Vector3 to, float duration) => Tweens.Add(t, t.localScale, v => t.localScale = v, to, duration);
        public static void DORotate(this Transform t, Vector3 to, float duration) => Tweens.Add(t, t.eulerAngles, v => t.eulerAngles = v, to, duration);
        public static void DOLocalRotate(this Transform t, Vector3 to, float duration) => Tweens.Add(t, t.localEulerAngles, v => t.localEulerAngles = v, to, duration);

        public static void DOKill(this Transform t) => Tweens.Kill(t);
    }

    /// <summary>
    /// Runs the tweens each frame from an object of the scene, so a scene reload stops them all.
    /// </summary>
    class Tweens : MonoBehaviour
    {
        class Tween
        {
            public Transform target;
            public Action<Vector3> set;
            public Vector3 from, to;
            public float duration, elapsed;
        }

        static Tweens runner;
        readonly List<Tween> tweens = new List<Tween>();

        public static void Add(Transform target, Vector3 from, Action<Vector3> set, Vector3 to, float duration)
        {
            if (runner == null)
                runner = new GameObject("[DOTween]").AddComponent<Tweens>();
            runner.tweens.Add(new Tween { target = target, set = set, from = from, to = to, duration = duration });
        }

        public static void Kill(Transform target) => runner?.tweens.RemoveAll(t => t.target == target);

        void Update()
        {
            foreach (Tween tween in tweens.ToList())
            {
                tween.elapsed += Time.deltaTime;
                float k = Math.Min(1, tween.elapsed / tween.duration);
                if (tween.target != null)
                    tween.set(tween.from + (tween.to - tween.from) * k);
                if (k >= 1 || tween.target == null)
                    tweens.Remove(tween);
            }
        }
    }
}
