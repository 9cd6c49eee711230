/// <summary>
/// The scene's devices (switches the player uses) by scene index: lookups and firing one's trigger when the player
/// reaches it. They are dropped when the scene is left.
/// </summary>
public class DeviceManager : SceneObjectManager<DeviceManager, DeviceData>
{
    public void AddDevice(ushort sceneIndex, DeviceData data)
    {
        Add(sceneIndex, data);
    }

    public DeviceData GetDevice(ushort sceneIndex)
    {
        return Get(sceneIndex);
    }

    public void DeviceTrigInputEvent(ushort sceneIndex)
    {
        Trig(sceneIndex, TSMTriggerType.tr_InPut);
    }
}
