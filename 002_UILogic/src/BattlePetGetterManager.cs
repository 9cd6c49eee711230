/*
 * Creates battle pets with a fixed creation type and wires each BattlePetGetter's completion back
 * through the base manager, so this manager's callback receives the finished getter.
 */
using UnityEngine;

public class BattlePetGetterManager : RoleGetterManager<BattlePetGetter>
{
    public BattlePetGetterManager(System.Action<BattlePetGetter> mRoleCallBack)
        : base(mRoleCallBack)
    {

    }

    public void CreateRole(Appearance appr,
                           Vector3 pos,
                           Quaternion rot,
                           Vector3 scale,
                           BattleManData battleMan)
    {
        var getter = CreateRoleGetter(appr, pos, rot, scale, battleMan);
        // The type is always eCreateType.BattlePet and the root is always null, so RoleFactory
        // parents the pet under its own role root.
        CreateRole(eCreateType.BattlePet, getter, null);
    }

    protected BattlePetGetter CreateRoleGetter(Appearance appr,
                                               Vector3 pos,
                                               Quaternion rot,
                                               Vector3 scale,
                                               BattleManData battleMan)
    {
        // Pets are always visible by default; GetRoleBack is the callback that RoleFactory invokes
        // when the pet has finished starting.
        return new BattlePetGetter(appr, pos, rot, scale, true, GetRoleBack, battleMan);
    }
}
