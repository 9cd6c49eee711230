using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's things to pick up by scene index: lookups and firing one's trigger when the player
/// reaches it. They are dropped when the scene is left.
/// </summary>
public class PickingManager : MonoSingleton<PickingManager>, IWatcher<ESceneStatus>
{
    private Dictionary<ushort, PickingData> mDataAy = new Dictionary<ushort, PickingData>();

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

    public void AddPicking(ushort sceneIndex, PickingData data)
    {
        mDataAy[sceneIndex] = data;
    }

    public PickingData GetPicking(ushort sceneIndex)
    {
        PickingData data;
        return mDataAy.TryGetValue(sceneIndex, out data) ? data : null;
    }

    public void PickingTrigInputEvent(ushort sceneIndex)
    {
        PickingData data = GetPicking(sceneIndex);
        if (data == null)
        {
            return;
        }
        TSMTrigger trigger = data.GetComponent<TSMTrigger>();
        if (trigger != null)
        {
            trigger.OnEvent(MonoSingleton<PlayerManager>.Inst.Self.gameObject, (int)TSMTriggerType.tr_Picking);
        }
    }
}
