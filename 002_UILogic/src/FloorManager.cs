using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's floor triggers (zones the player walks into) by scene index: lookups and firing one's trigger when the player
/// reaches it. They are dropped when the scene is left.
/// </summary>
public class FloorManager : MonoSingleton<FloorManager>, IWatcher<ESceneStatus>
{
    private Dictionary<ushort, FloorData> mDataAy = new Dictionary<ushort, FloorData>();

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

    public void AddFloor(ushort sceneIndex, FloorData data)
    {
        mDataAy[sceneIndex] = data;
    }

    public FloorData GetFloor(ushort sceneIndex)
    {
        FloorData data;
        return mDataAy.TryGetValue(sceneIndex, out data) ? data : null;
    }

    public void TrigColliderEvent(ushort sceneIndex)
    {
        FloorData data = GetFloor(sceneIndex);
        if (data == null)
        {
            return;
        }
        TSMTrigger trigger = data.GetComponent<TSMTrigger>();
        if (trigger != null)
        {
            trigger.OnEvent(MonoSingleton<PlayerManager>.Inst.Self.gameObject, (int)TSMTriggerType.tr_Collider);
        }
    }

    /// <summary>
    /// The floors on the local map, by their place (floors have no marker picture of their own).
    /// </summary>
    public List<sMapNpc> GetAllLocalMapNpc()
    {
        List<sMapNpc> list = new List<sMapNpc>();
        foreach (KeyValuePair<ushort, FloorData> pair in mDataAy)
        {
            sMapNpc map = new sMapNpc();
            map.Clear();
            map.index = pair.Key;
            map.pos = new Vector2(pair.Value.transform.position.x, pair.Value.transform.position.z);
            list.Add(map);
        }
        return list;
    }
}
