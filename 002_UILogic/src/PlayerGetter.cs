/*
 * Holds a player creation request: the base appearance, pose, visibility and callback, plus a flag
 * and an unsigned index. Both are fixed at construction and exposed through read-only properties.
 */
using UnityEngine;

public class PlayerGetter : RoleGetter
{
    #region member
    private bool mIsNewHand;
    private uint mIndex;
    #endregion

    #region constructor
    public PlayerGetter(Appearance appr,
                        Vector3 pos,
                        Quaternion rot,
                        bool defaultVisible,
                        AfterCreateRole callback,
                        bool isNewHand,
                        uint index)
        : base(appr, pos, rot, defaultVisible, callback)
    {
        mIsNewHand = isNewHand;
        mIndex = index;
    }
    #endregion

    #region property
    public bool IsNewHand
    {
        get { return mIsNewHand; }
    }
    public uint Index
    {
        get { return mIndex; }
    }
    #endregion
}
