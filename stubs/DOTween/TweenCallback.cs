// Stand-in for DG.Tweening.TweenCallback (DOTween is not on this machine).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);
}
