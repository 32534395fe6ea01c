// Stand-in for DOTween (DG.Tweening): the scripts only write `using DG.Tweening;`, so the namespace is empty.
namespace DG.Tweening
{
}
