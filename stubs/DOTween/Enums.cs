// Stand-in for DOTween's small enums (namespace DG.Tweening): LoopType, RotateMode, PathType, PathMode.
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    public enum PathType
    {
        Linear,
    }

    public enum PathMode
    {
        Full3D = 1,
    }
}
