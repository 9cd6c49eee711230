/*
 * Tracks role requests that are still loading. CreateRole adds the getter to a set, marks it
 * Loading and asks RoleFactory to build it. RoleFactory then calls GetRoleBack, which either hands
 * the finished getter to the manager's callback or returns its role to the pool. Clear only marks
 * pending getters Empty, so their roles are pooled when they arrive.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>角色获取器管理</summary>
public class RoleGetterManager<T> where T : RoleGetter
{
    #region member
    /// <summary>
    /// Holds getters whose roles are still loading; a getter leaves the set when its completion
    /// arrives.
    /// </summary>
    protected HashSet<RoleGetter> mGetterSet;
    protected System.Action<T> mGetRoleCallback;
    #endregion

    #region constructor
    public RoleGetterManager(System.Action<T> mRoleCallBack)
    {
        mGetterSet = new HashSet<RoleGetter>();
        mGetRoleCallback = mRoleCallBack;
    }
    #endregion

    #region method
    /// <summary>
    /// Delivery needs all three of these: the getter is still in the set, it is a T, and it was not
    /// cleared. In every other case, including a second callback after removal, the role is pooled
    /// if there is one.
    /// </summary>
    protected virtual void GetRoleBack(RoleGetter getter)
    {
        if (getter == null)
        {
            return;
        }

        if (mGetterSet.Contains(getter))
        {
            mGetterSet.Remove(getter);
            
            var typegetter = getter as T;
            if (typegetter != null && typegetter.GetterState != ERoleGetState.Empty)
            {
                typegetter.GetterState = ERoleGetState.Complete;
                mGetRoleCallback(typegetter);
                return;
            }
        }

        if (getter.Role == null)
        {
            return;
        }

        RoleFactory.Inst.Return(getter.Role);

    }

    public virtual void CreateRole(eCreateType type,
                                   Appearance appearance,
                                   Vector3 position,
                                   Quaternion rotation,
                                   bool defaultVisible,
                                   GameObject root)
    {
        RoleGetter getter = CreateRoleGetter(appearance, position, rotation, defaultVisible);
        CreateRole(type, getter, root);
    }

    public virtual void CreateRole(eCreateType type, RoleGetter getter, GameObject root)
    {
        // Adding a getter that is already in the set does nothing, so requesting the same getter
        // twice leaves one entry, and the first completion removes it.
        mGetterSet.Add(getter);
        getter.GetterState = ERoleGetState.Loading;
        RoleFactory.Inst.CreateRole(type, getter, root);
    }

    public virtual RoleGetter CreateRoleGetter(Appearance appearance,
                                               Vector3 position,
                                               Quaternion rotation,
                                               bool defaultVisible)
    {
        // The plain RoleGetter built here is a T only when T is RoleGetter itself. For subclasses,
        // GetRoleBack therefore pools the role instead of delivering it.
        return new RoleGetter(appearance, position, rotation, defaultVisible, GetRoleBack);
    }

    /// <summary>清理</summary>
    public virtual void Clear()
    {
        // Getters stay in the set here; they leave it only in GetRoleBack.
        foreach (RoleGetter getter in mGetterSet)
        {
            getter.Clear();
        }
    }
    #endregion
}
