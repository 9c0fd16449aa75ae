// Stand-in for DG.Tweening.Sequence (DOTween is not on this machine): tweens placed on one timeline;
// each loop of the sequence rewinds them.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private readonly List<float> starts = new List<float>();
        private float duration;
        private float lastStart;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        internal override float Duration => duration;

        internal void Insert(float at, Tween tween)
        {
            tween.isNested = true;
            tweens.Add(tween);
            starts.Add(at);
            lastStart = at;
            duration = Math.Max(duration, at + tween.FullDuration);
        }

        internal void AppendTime(float interval)
        {
            duration += interval;
        }

        internal float End => duration;

        internal float LastStart => lastStart;

        internal override void Startup()
        {
        }

        internal override void Apply(float time)
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                if (time >= starts[i] - Epsilon)
                {
                    tweens[i].Goto(time - starts[i]);
                }
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            RestartLoop();
        }

        internal override void RestartLoop()
        {
            foreach (Tween tween in tweens)
            {
                tween.Rewind();
            }
        }

        internal override bool IsTargetDestroyed()
        {
            return tweens.Exists(t => t.IsTargetDestroyed());
        }
    }
}
