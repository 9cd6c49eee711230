/*
 * Holds an NPC creation request: the base appearance, pose, visibility and callback, plus the NPC
 * data, which is set once and exposed read-only through Npc.
 */
using UnityEngine;

public class NpcGetter : RoleGetter
{
    #region member
    private NpcDataEx mNpcData;
    #endregion

    #region constructor
    public NpcGetter(Appearance appr,
                     Vector3 pos,
                     Quaternion rot,
                     bool defaultVisible,
                     AfterCreateRole callback,
                     NpcDataEx npc)
        : base(appr, pos, rot, defaultVisible, callback)
    {
        mNpcData = npc;
    }
    #endregion

    #region property
    public NpcDataEx Npc
    {
        get { return mNpcData; }
    }
    #endregion
}
