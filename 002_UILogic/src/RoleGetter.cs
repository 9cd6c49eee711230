/*
 * Describes one role creation request. Appearance, position, rotation, default visibility and the
 * completion callback are fixed at construction. RoleFactory fills in Role, and the manager moves
 * GetterState between Loading, Complete and Empty.
 */
using UnityEngine;

/// <summary>角色创建器</summary>
public class RoleGetter
{
    #region member
    protected ERoleGetState mGetterState;
    protected Appearance mAppearance;
    protected Vector3 mPosition;
    protected Quaternion mRotation;
    protected AfterCreateRole mCallBack;
    protected bool mDefaultVisible;
    #endregion

    #region constructor
    public RoleGetter(Appearance appr, Vector3 pos, Quaternion rot, bool defaultVisible, AfterCreateRole callback)
    {
        mAppearance = appr;
        mPosition = pos;
        mRotation = rot;
        mDefaultVisible = defaultVisible;
        mCallBack = callback;
    }
    #endregion

    #region property
    public ERoleGetState GetterState { get { return mGetterState; } set { mGetterState = value; } }
    public Appearance Appearance { get { return mAppearance; } }
    public Vector3 Position { get { return mPosition; } }
    public Quaternion Rotation { get { return mRotation; } }
    /// <summary>
    /// RoleFactory's creator assigns this before its first yield; until then it is null.
    /// </summary>
    public RoleController Role { get; set; }
    public AfterCreateRole AfterCreateRole { get { return mCallBack; } }
    public bool DefaultVisible { get { return mDefaultVisible; } }
    #endregion

    #region method
    /// <summary>清理</summary>
    public virtual void Clear()
    {
        // Marks the request as cancelled, so the manager pools the finished role instead of
        // delivering it. Role itself is left untouched.
        mGetterState = ERoleGetState.Empty;
    }
    #endregion
}
