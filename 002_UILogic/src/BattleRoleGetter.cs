/*
 * Holds a battle unit creation request: the base appearance, pose and callback, plus a height, a
 * radius and the battle unit data, all set once at construction.
 */
using UnityEngine;

public class BattleRoleGetter : RoleGetter
{
    #region member
    private float mHeight;
    private float mRadius;
    private BattleManData mBattleMan;
    #endregion

    #region constructor
    public BattleRoleGetter(Appearance appr, 
                               Vector3 pos, 
                               Quaternion rot,
                               bool defaultVisible,
                               AfterCreateRole callback,
                               float height,
                               float radius,
                               BattleManData battleman)
        : base(appr, pos, rot, defaultVisible, callback)
    {
        mHeight = height;
        mRadius = radius;
        mBattleMan = battleman;
    }
    #endregion

    #region property
    /// <summary>
    /// These are read-only accessors with no setters, so changing a value means building a new
    /// getter.
    /// </summary>
    public float Height { get { return mHeight; } }
    public float Radius { get { return mRadius; } }
    public BattleManData BattleMan { get { return mBattleMan; } }
    #endregion
}
