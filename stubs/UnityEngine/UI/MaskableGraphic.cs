// Stand-in for the engine's UI: UnityEngine.UI.MaskableGraphic, a graphic a parent mask may clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
