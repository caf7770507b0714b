// Stand-in of DOTween: the static DOTween class and the hidden updater that drives the tweens each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent updater;

        static DOTween()
        {
            Host.SceneReset += Reset;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            t.Begin();
            return t;
        }

        internal static void Remove(Tween t)
        {
            t.active = false;
            tweens.Remove(t);
        }

        // Tweens made during this update (in an OnComplete, say) start advancing next frame.
        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Update(dt);
            }
        }

        static void Reset()
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
            }
            tweens.Clear();
            updater = null;
        }

        public static List<Tween> TweensById(object id, bool playingOnly = false)
        {
            List<Tween> found = tweens.FindAll(t => Equals(t.id, id) && (!playingOnly || t.playing));
            return found.Count > 0 ? found : null;
        }

        public static int Kill(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && ((object)t.target == targetOrId || Equals(t.id, targetOrId)))
                {
                    t.Kill();
                    n++;
                }
            }
            return n;
        }

        public static int KillAll()
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active)
                {
                    t.Kill();
                    n++;
                }
            }
            return n;
        }

        public static int PlayAll()
        {
            int n = 0;
            foreach (Tween t in tweens)
            {
                if (!t.playing)
                {
                    t.playing = true;
                    n++;
                }
            }
            return n;
        }
    }

    sealed class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Tweens advance only here, once per frame by Time.deltaTime. DOTween can also update
        /// tweens in LateUpdate or FixedUpdate, on unscaled time, or scaled by DOTween.timeScale,
        /// and this stub offers none of these.
        /// </summary>
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
