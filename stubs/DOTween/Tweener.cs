// Stand-in for DG.Tweening.Tweener (DOTween is not on this machine): one value moved from the start
// it reads when it starts to its end, through its ease (OutQuad unless set, as in DOTween).
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        internal Ease ease = Ease.OutQuad;

        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Action startup;
        private readonly Action<float> apply;

        /// <summary>`apply` gets the eased fraction 0..1 (beyond it for overshooting eases).</summary>
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTween.Add(this);
        }

        internal override float Duration => duration;

        internal override void Startup()
        {
            if (startup != null)
            {
                startup();
            }
        }

        internal override void Apply(float time)
        {
            apply(Evaluate(ease, duration > 0 ? time / duration : 1));
        }

        internal override bool IsTargetDestroyed()
        {
            return (object) target != null && target == null;
        }

        private static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return p * p;
                case Ease.OutQuad:
                    return p * (2 - p);
                case Ease.OutCubic:
                    return (p - 1) * (p - 1) * (p - 1) + 1;
                default:
                    return p;
            }
        }
    }
}
