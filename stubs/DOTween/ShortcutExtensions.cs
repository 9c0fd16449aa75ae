// Stand-in for DG.Tweening.ShortcutExtensions (DOTween is not on this machine): tweens of a transform's
// local position and scale; each reads its start value when it starts.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localPosition,
                p => target.localPosition = start + (endValue - start) * p);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.localPosition.y, p =>
            {
                Vector3 position = target.localPosition;
                position.y = start + (endValue - start) * p;
                target.localPosition = position;
            });
        }

        /// <summary>Uniform scale to `endValue` (a popup growing from 0 to 1).</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, () => start = target.localScale,
                p => target.localScale = start + (end - start) * p);
        }

        /// <summary>Moves evenly to `endValue` while hopping `numJumps` parabolic arcs `jumpPower` high.</summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps,
            float duration)
        {
            Vector3 start = Vector3.zero;
            Tweener jump = new Tweener(target, duration, () => start = target.localPosition, p =>
            {
                float arc = p * numJumps % 1;
                Vector3 position = start + (endValue - start) * p;
                position.y += jumpPower * 4 * arc * (1 - arc);
                target.localPosition = position;
            });
            jump.ease = Ease.Linear;
            return DOTween.Sequence().Append(jump);
        }

        /// <summary>
        /// About `vibrato` shakes a second of up to `strength` around the start scale, each turned back
        /// within `randomness` degrees of the last, shrinking to nothing with `fadeOut`; ends at the start.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1,
            int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            Vector3[] points = null;
            Tweener shake = new Tweener(target, duration, () =>
            {
                start = target.localScale;
                int count = System.Math.Max(1, (int) (vibrato * duration));
                points = new Vector3[count + 2];
                float angle = Random.Range(0f, 360f);
                for (int i = 1; i <= count; i++)
                {
                    float size = fadeOut ? strength * (count - i + 1) / count : strength;
                    float radians = angle * System.MathF.PI / 180;
                    points[i] = new Vector3(System.MathF.Cos(radians), System.MathF.Sin(radians), 0) * size;
                    angle += 180 + Random.Range(-randomness, randomness);
                }
            }, p =>
            {
                float f = p * (points.Length - 1);
                int i = System.Math.Min((int) f, points.Length - 2);
                target.localScale = start + points[i] + (points[i + 1] - points[i]) * (f - i);
            });
            shake.ease = Ease.Linear;
            return shake;
        }
    }
}
