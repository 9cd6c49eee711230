/*
 * Creates NPC roles of a type chosen by the caller. It packs the NPC data into an NpcGetter whose
 * completion returns to the base manager's GetRoleBack.
 */
using UnityEngine;

public class NpcGetterManager : RoleGetterManager<NpcGetter>
{
    public NpcGetterManager(System.Action<NpcGetter> mRoleCallBack)
        : base(mRoleCallBack)
    {

    }

    public void CreateRole(eCreateType type,
                                   Appearance appr,
                                   Vector3 pos,
                                   Quaternion rot,
                                   bool defaultVisible,
                                   GameObject root,
                                   NpcDataEx npc)
    {
        var getter = CreateRoleGetter(appr, pos, rot, defaultVisible, npc);
        // The base call registers the getter as Loading before the factory coroutine starts, so a
        // Clear issued meanwhile sends the finished role back to the pool instead of to the
        // callback.
        CreateRole(type, getter, root);
    }

    protected NpcGetter CreateRoleGetter(Appearance appr,
                                         Vector3 pos,
                                         Quaternion rot,
                                         bool defaultVisible,
                                         NpcDataEx npc)
    {
        return new NpcGetter(appr, pos, rot, defaultVisible, GetRoleBack, npc);
    }
}
