/*
 * Holds a battle pet creation request: the base appearance, pose and completion callback, plus the
 * battle unit data and a scale that RoleFactory applies to the pet's transform.
 */
using UnityEngine;

public class BattlePetGetter : RoleGetter
{
    #region member
    private BattleManData mBattleMan;
    /// <summary>
    /// Starts at unit scale, but the constructor always overwrites it with the caller's value.
    /// </summary>
    private Vector3 mScale = Vector3.one;
    #endregion

    #region constructor
    public BattlePetGetter(Appearance appr,
                           Vector3 pos,
                           Quaternion rot,
                           Vector3 scale,
                           bool defaultVisible,
                           AfterCreateRole callback,
                           BattleManData battleman)
        : base(appr, pos, rot, defaultVisible, callback)
    {
        mBattleMan = battleman;
        mScale = scale;
    }
    #endregion

    #region property
    public BattleManData BattleMan { get { return mBattleMan; } }
    public Vector3 Scale { get { return mScale; } }
    #endregion
}
