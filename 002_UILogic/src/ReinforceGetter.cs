/*
 * Holds a reinforcement creation request: the base appearance, pose, visibility and callback, plus
 * a ushort index that is set once and read through Index.
 */
using UnityEngine;

public class ReinforceGetter : RoleGetter
{
    #region member
    private ushort mIndex;
    #endregion

    #region constructor
    public ReinforceGetter(Appearance appr,
                     Vector3 pos,
                     Quaternion rot,
                     bool defaultVisible,
                     AfterCreateRole callback,
                     ushort Index)
        : base(appr, pos, rot, defaultVisible, callback)
    {
        mIndex = Index;
    }
    #endregion

    #region property
    public ushort Index
    {
        get { return mIndex; }
    }
    #endregion
}
