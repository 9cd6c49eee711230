using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's devices (switches the player uses) by scene index: lookups and firing one's trigger when the player
/// reaches it. They are dropped when the scene is left.
/// </summary>
public class DeviceManager : MonoSingleton<DeviceManager>, IWatcher<ESceneStatus>
{
    private Dictionary<ushort, DeviceData> mDataAy = new Dictionary<ushort, DeviceData>();

    protected override void Init()
    {
        Singleton<NotifyManager>.Inst.Register(this);
    }

    protected override void OnDestroyInst()
    {
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister(this);
        }
    }

    public void OnStateChange(ESceneStatus state)
    {
        if (state == ESceneStatus.ExitScene)
        {
            mDataAy.Clear();
        }
    }

    public void AddDevice(ushort sceneIndex, DeviceData data)
    {
        mDataAy[sceneIndex] = data;
    }

    public DeviceData GetDevice(ushort sceneIndex)
    {
        DeviceData data;
        return mDataAy.TryGetValue(sceneIndex, out data) ? data : null;
    }

    public void DeviceTrigInputEvent(ushort sceneIndex)
    {
        DeviceData data = GetDevice(sceneIndex);
        if (data == null)
        {
            return;
        }
        TSMTrigger trigger = data.GetComponent<TSMTrigger>();
        if (trigger != null)
        {
            trigger.OnEvent(MonoSingleton<PlayerManager>.Inst.Self.gameObject, (int)TSMTriggerType.tr_InPut);
        }
    }
}
