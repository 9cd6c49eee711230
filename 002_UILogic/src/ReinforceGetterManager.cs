/*
 * Creates reinforcement roles by packing an index into a ReinforceGetter and routing it through
 * the base manager, so completion arrives at GetRoleBack and then at the manager's callback.
 */
using UnityEngine;

public class ReinforceGetterManager : RoleGetterManager<ReinforceGetter>
{
    public ReinforceGetterManager(System.Action<ReinforceGetter> mRoleCallBack)
        : base(mRoleCallBack)
    {

    }

    public void CreateRole(eCreateType type,
                                   Appearance appr,
                                   Vector3 pos,
                                   Quaternion rot,
                                   bool defaultVisible,
                                   GameObject root,
                                   ushort Index)
    {
        var getter = CreateRoleGetter(appr, pos, rot, defaultVisible, Index);
        // If root is null, RoleFactory parents the role under its own role root.
        CreateRole(type, getter, root);
    }

    protected ReinforceGetter CreateRoleGetter(Appearance appr,
                                         Vector3 pos,
                                         Quaternion rot,
                                         bool defaultVisible,
                                         ushort Index)
    {
        return new ReinforceGetter(appr, pos, rot, defaultVisible, GetRoleBack, Index);
    }
}
