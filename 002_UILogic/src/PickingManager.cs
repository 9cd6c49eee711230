/// <summary>
/// The scene's things to pick up by scene index: lookups and firing one's trigger when the player
/// reaches it. They are dropped when the scene is left.
/// </summary>
public class PickingManager : SceneObjectManager<PickingManager, PickingData>
{
    public void AddPicking(ushort sceneIndex, PickingData data)
    {
        Add(sceneIndex, data);
    }

    public PickingData GetPicking(ushort sceneIndex)
    {
        return Get(sceneIndex);
    }

    public void PickingTrigInputEvent(ushort sceneIndex)
    {
        Trig(sceneIndex, TSMTriggerType.tr_Picking);
    }
}
