// Stand-in for DG.Tweening.Tween (DOTween is not on this machine): a timeline of delay, then
// `loops` runs of `duration` (-1: endless), moved to a time by Goto; the end calls OnComplete once.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        /// <summary>Slack for float sums of frame times (50 frames of 0.02 s make a bit less than 1 s).</summary>
        internal const float Epsilon = 1e-4f;

        internal float delay;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool isNested;
        internal float elapsed;

        private bool isStarted;
        private bool isCompleted;
        private int loop;

        internal abstract float Duration { get; }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + Duration * loops;

        internal bool IsCompleted => isCompleted;

        /// <summary>Captures the start values; runs once, when the delay has passed.</summary>
        internal abstract void Startup();

        /// <summary>Shows the state at `time` (0..Duration) of one loop.</summary>
        internal abstract void Apply(float time);

        internal abstract bool IsTargetDestroyed();

        /// <summary>Back to the state before its first step, start values kept (its sequence loops).</summary>
        internal virtual void Rewind()
        {
            isCompleted = false;
            loop = 0;
        }

        /// <summary>Called when one of its own loops ends and the next begins.</summary>
        internal virtual void RestartLoop()
        {
        }

        internal void Goto(float time)
        {
            if (isCompleted || time < delay - Epsilon)
            {
                return;
            }

            if (!isStarted)
            {
                isStarted = true;
                Startup();
            }

            float t = Math.Max(0, time - delay);
            if (loops >= 0 && t >= Duration * loops - Epsilon)
            {
                Apply(Duration);
                isCompleted = true;
                if (onComplete != null)
                {
                    onComplete();
                }

                return;
            }

            int newLoop = Duration > 0 ? (int) ((t + Epsilon) / Duration) : 0;
            while (loop < newLoop)
            {
                Apply(Duration);
                RestartLoop();
                loop++;
            }

            Apply(Math.Max(0, t - loop * Duration));
        }
    }
}
