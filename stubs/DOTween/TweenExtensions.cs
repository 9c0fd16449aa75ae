// Stand-in for DG.Tweening.TweenExtensions (DOTween is not on this machine).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Tweens play from their creation (DOTween's autoplay) and none is paused, so this only returns it.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }
}
