/*
 * Creates player roles by wrapping the new-hand flag and the index in a PlayerGetter and passing
 * it to the base manager, which tracks it until RoleFactory reports completion.
 */
using UnityEngine;

public class PlayerGetterManager : RoleGetterManager<PlayerGetter>
{
    public PlayerGetterManager(System.Action<PlayerGetter> mRoleCallBack):base(mRoleCallBack)
    {
    }

    /// <summary>
    /// Because this method is virtual, a subclass can override how players are requested. The
    /// eCreateType argument picks the factory creator, so a player getter can go through any
    /// creator.
    /// </summary>
    public virtual void CreateRole(eCreateType type,
                                   Appearance appr,
                                   Vector3 pos,
                                   Quaternion rot,
                                   bool defaultVisible,
                                   GameObject root,
                                   bool isNewHand,
                                   uint index)
    {
        var getter = CreateRoleGetter(appr, pos, rot, defaultVisible, isNewHand, index);
        CreateRole(type, getter, root);
    }

    protected PlayerGetter CreateRoleGetter(Appearance appr,
                                            Vector3 pos,
                                            Quaternion rot,
                                            bool defaultVisible,
                                            bool isNewHand,
                                            uint index)
    {
        // Passing GetRoleBack means completion is checked against this manager's set before the
        // callback fires.
        return new PlayerGetter(appr, pos, rot, defaultVisible, GetRoleBack, isNewHand, index);
    }
}
