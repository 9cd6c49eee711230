using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The NPCs of the scene by scene index: lookups, their markers on the local map, starting an
/// NPC's event when the player reaches it, and the NPCs that follow the player. The scene's NPCs
/// are dropped when it is left.
/// </summary>
public class NpcManager : SceneObjectManager<NpcManager, NpcDataEx>
{
    public void AddNpc(NpcDataEx npc)
    {
        Add(npc.GrowData.SceneIndex, npc);
    }

    /// <summary>
    /// The scene's NPCs from its rows (GrowDat_{scene}_C), at their start points (thousandths).
    /// </summary>
    public void LoadSceneNpc(ushort sceneID)
    {
        foreach (sClientGrow grow in Singleton<GData>.Inst.GetSceneNpcGrowList())
        {
            NpcDataEx npc = new NpcDataEx();
            npc.GrowData = grow;
            npc.Visible = true;
            npc.Position = new Vector3(grow.InitPos.X / 1000f, 0f, grow.InitPos.Y / 1000f);
            AddNpc(npc);
        }
    }

    public void RemoveNpc(ushort sceneIndex)
    {
        mDataAy.Remove(sceneIndex);
    }

    public NpcDataEx GetNpc(ushort sceneIndex)
    {
        return Get(sceneIndex);
    }

    /// <summary>
    /// NPCs following the player (the followers of a boss).
    /// </summary>
    public int FollowNpcCount
    {
        get
        {
            int count = 0;
            foreach (NpcDataEx npc in mDataAy.Values)
            {
                if (npc.GrowData.NpcMode == ENpcMode.FollowBoss_Npc && npc.Visible)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// The player has reached the NPC: its store (a store keeper) or its collection (UI059, the
    /// collector) opens and its event starts.
    /// </summary>
    public void NpcTrigInputEvent(ushort sceneIndex)
    {
        NpcDataEx npc = GetNpc(sceneIndex);
        if (npc == null || !npc.Visible)
        {
            return;
        }
        Singleton<StoreSys>.Inst.OpenNpcStore(npc.GrowData.NpcMode);
        if (npc.GrowData.NpcMode == ENpcMode.Collection_Npc)
        {
            MonoSingleton<UGUIManager>.Inst.NextPage((int)UINameConst.UI059_Collection);
        }
        Singleton<TSM_EventManager>.Inst.EventIDTrigEvent(null, npc.GrowData.EventID, 0, (byte)TSMTriggerType.tr_InPut, 0);
    }

    /// <summary>
    /// The NPCs of a mode tell their mission marks again.
    /// </summary>
    public void NpcChangeDirectionForMode(ENpcMode mode)
    {
        foreach (NpcDataEx npc in mDataAy.Values)
        {
            if (npc.GrowData.NpcMode != mode)
            {
                continue;
            }
            sNpcNotify notify = new sNpcNotify();
            notify.npckind = npc.GrowData.NpcGrowKind;
            notify.sceneIndex = npc.GrowData.SceneIndex;
            notify.isActive = npc.Visible;
            Singleton<NotifyManager>.Inst.Notify(notify);
        }
    }

    /// <summary>
    /// The map marker of an NPC: its head icon, white; none for a hidden one.
    /// </summary>
    public string GetNpcShowSprite(NpcDataEx npc, out Color32 color)
    {
        color = GColor.Game_Color_0;
        if (npc == null || !npc.Visible || npc.GrowData.MapShowMode == 0)
        {
            return string.Empty;
        }
        sNpcBasic basic = Singleton<GData>.Inst.GetNpcBasicData(npc.GrowData.NpcID);
        return string.Format("H_{0:0000}", Singleton<GData>.Inst.GetSimpleAppearanceData(basic.ModelAppear).HeadIcon);
    }

    public sMapNpc GetLocalMapNpc(ushort sceneIndex)
    {
        sMapNpc map = new sMapNpc();
        map.Clear();
        NpcDataEx npc = GetNpc(sceneIndex);
        if (npc == null)
        {
            return map;
        }
        Color32 color;
        map.index = sceneIndex;
        map.pos = new Vector2(npc.Position.x, npc.Position.z);
        map.spriteName = GetNpcShowSprite(npc, out color);
        map.spriteColor = color;
        map.Name = GText.Get(npc.GrowData.NpcNameID);
        map.npckind = npc.GrowData.NpcGrowKind;
        map.NpcMode = (ENpcMode)npc.GrowData.NpcMode;
        return map;
    }

    public List<sMapNpc> GetAllLocalMapNpc()
    {
        List<sMapNpc> list = new List<sMapNpc>();
        foreach (ushort idx in mDataAy.Keys)
        {
            list.Add(GetLocalMapNpc(idx));
        }
        return list;
    }
}
