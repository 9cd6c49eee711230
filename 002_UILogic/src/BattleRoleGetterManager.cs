/*
 * Builds BattleRoleGetter requests for a creation type and root chosen by the caller, and routes
 * them through the base manager, which tracks each request until RoleFactory calls back.
 */
using UnityEngine;

public class BattleRoleGetterManager : RoleGetterManager<BattleRoleGetter>
{
    public BattleRoleGetterManager(System.Action<BattleRoleGetter> mRoleCallBack) : base(mRoleCallBack)
    {

    }

    public void CreateRole(eCreateType type,
                           Appearance appr,
                           Vector3 pos,
                           Quaternion rot,
                           bool defaultVisible,
                           GameObject root,
                           float height,
                           float radius,
                           BattleManData battleman)
    {
        // This manager does not fix the type, so the caller chooses which RoleFactory creator
        // runs. A null root falls back to the factory's role root.
        var getter = CreateRoleGetter(appr, pos, rot, defaultVisible, height, radius, battleman);
        CreateRole(type, getter, root);
    }

    protected BattleRoleGetter CreateRoleGetter(Appearance appr,
                                                Vector3 pos,
                                                Quaternion rot,
                                                bool defaultVisible,
                                                float height,
                                                float radius,
                                                BattleManData battleman)
    {
        // GetRoleBack is the completion hook: it passes the getter to this manager's callback as a
        // BattleRoleGetter unless the request was cleared first.
        return new BattleRoleGetter(appr, pos, rot, defaultVisible, GetRoleBack, height, radius, battleman);
    }
}
