// Stand-in for DG.Tweening.Ease (DOTween is not on this machine): the eases used here, computed in Tweener.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        OutCubic
    }
}
