// Stand-in for DOTween's DOTween class and its hidden driver (DG.Tweening), which steps all tweens each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static DOTweenDriver driver;

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 from = default(Vector2);
            return new Tweener(null, duration, () => from = getter(), k => setter(from + (endValue - from) * k));
        }

        // The driver is made on first use and again after it was destroyed (its tweens go with it).
        internal static void Add(Tweener tween)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
            driver.tweens.Add(tween);
        }
    }

    internal class DOTweenDriver : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tweener tween in tweens.ToArray())
            {
                bool keep;
                try
                {
                    keep = tween.Step(dt);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    keep = false;
                }
                if (!keep) tweens.Remove(tween);
            }
        }
    }
}
