using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the managers that keep one kind of the scene's objects (NPCs, devices, floors, things
/// to pick up) by scene index: lookups, and firing one's trigger when the player reaches it. They
/// are dropped when the scene is left.
/// </summary>
public class SceneObjectManager<T, TData> : MonoSingleton<T>, IWatcher<ESceneStatus>
    where T : MonoBehaviour
    where TData : class
{
    protected Dictionary<ushort, TData> mDataAy = new Dictionary<ushort, TData>();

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

    protected void Add(ushort sceneIndex, TData data)
    {
        mDataAy[sceneIndex] = data;
    }

    protected TData Get(ushort sceneIndex)
    {
        TData data;
        return mDataAy.TryGetValue(sceneIndex, out data) ? data : null;
    }

    protected void Trig(ushort sceneIndex, TSMTriggerType type)
    {
        Component data = Get(sceneIndex) as Component;
        if (data == null)
        {
            return;
        }
        TSMTrigger trigger = data.GetComponent<TSMTrigger>();
        if (trigger != null)
        {
            trigger.OnEvent(MonoSingleton<PlayerManager>.Inst.Self.gameObject, (int)type);
        }
    }
}
