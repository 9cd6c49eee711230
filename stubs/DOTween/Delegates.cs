// Stand-in for DOTween's delegates (namespace DG.Tweening): TweenCallback, DOGetter<T>, DOSetter<T>.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
