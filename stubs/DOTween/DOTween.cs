// Part of the working replacement of the DOTween tween library: the tween list, its frame driver and the static controls.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject driver;

        public static Sequence Sequence() { return new Sequence(); }

        public static void Play(object id)
        {
            foreach (Tween t in tweens) if (Equals(t.id, id)) t.paused = false;
        }

        public static void Pause(object id)
        {
            foreach (Tween t in tweens) if (Equals(t.id, id)) t.paused = true;
        }

        public static void Kill(object id, bool complete = false)
        {
            foreach (Tween t in tweens.ToArray()) if (Equals(t.id, id)) t.Kill(complete);
        }

        /// <summary>Kills the tweens on a target, and the sequences holding one.</summary>
        internal static void KillTarget(object target, bool complete)
        {
            foreach (Tween t in tweens.ToArray()) if (t.Has(target)) t.Kill(complete);
        }

        /// <summary>Takes a new tween; the "[DOTween]" object that drives the tweens is made on first use and
        /// again after it was destroyed, dropping the tweens of before.</summary>
        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                tweens.Clear();
                driver = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(driver);
                driver.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        // Tweens made during this step wait for the next one; a tween whose target was destroyed
        // is dropped without its callbacks; one whose callback or setter throws is logged and dropped.
        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.Gone())
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    t.Update(dt);
                }
                catch (System.Exception e)
                {
                    t.killed = true;
                    Debug.Log("DOTween: a tween stopped on an error: " + e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    /// <summary>Advances every tween each frame.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime); }
    }
}
