using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's floor triggers (zones the player walks into) by scene index: lookups and firing one's trigger when the player
/// reaches it. They are dropped when the scene is left.
/// </summary>
public class FloorManager : SceneObjectManager<FloorManager, FloorData>
{
    public void AddFloor(ushort sceneIndex, FloorData data)
    {
        Add(sceneIndex, data);
    }

    public FloorData GetFloor(ushort sceneIndex)
    {
        return Get(sceneIndex);
    }

    public void TrigColliderEvent(ushort sceneIndex)
    {
        Trig(sceneIndex, TSMTriggerType.tr_Collider);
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
