
/// <summary>
/// Watches a role's visibility and, when this object leaves every camera's view, fills one reused
/// RoleAction with the role and OnInvisible and sends it through NotifyManager if that singleton
/// exists. Reset binds a role and clears the action.
/// </summary>
public class RoleVisibleNotify : MonoBehaviourEx
{
    RoleController role = null;
    RoleAction mRoleAct;
    void Start()
    {
        mRoleAct = new RoleAction();
    }
    //见于出了摄像机
    public void OnBecameInvisible()
    {
        // Nothing is sent before Start creates the action or before Reset assigns a role.
        if (role == null || this.mRoleAct == null)
            return;
        mRoleAct.Role = role.gameObject;
        mRoleAct.RoleAct = ERoleAction.OnInvisible;
        if (Singleton<NotifyManager>.IsExist)
            Singleton<NotifyManager>.Inst.Notify(mRoleAct);
    }
    //被看到
    public void OnBecameVisible()
    {
        if (this.role == null || this.mRoleAct == null)
            return;
    }
    public void Reset(RoleController rc)
    {
        this.role = rc;
        if (mRoleAct == null)
            return;
        mRoleAct.Role = null;
        mRoleAct.RoleAct = ERoleAction.None;
    }
}
