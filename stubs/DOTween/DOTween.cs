// Stand-in for DG.Tweening.DOTween (DOTween is not on this machine): creates sequences and steps every
// live tween by Time.deltaTime once a frame, after every Update; a tween whose target was destroyed is
// dropped, a finished one too.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            Engine.UpdateSubscribers -= Update;
            Engine.UpdateSubscribers += Update;
            tweens.Add(tween);
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.isNested || tween.IsTargetDestroyed())
                {
                    tweens.Remove(tween);
                    continue;
                }

                tween.elapsed += deltaTime;
                tween.Goto(tween.elapsed);
                if (tween.IsCompleted)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
