// Stand-in for DG.Tweening.DOVirtual (DOTween is not on this machine): a tweened float handed to a callback.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(null, duration, null, p => onVirtualUpdate(from + (to - from) * p));
        }
    }
}
