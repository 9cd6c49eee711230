/*
 * Notification payload pairing a role object with an ERoleAction; a new or cleared instance holds
 * no role and OnInvisible.
 */
using UnityEngine;

public class RoleAction
{
    public RoleAction()
    {
        Clear();
    }

    public ERoleAction RoleAct
    {
        get;
        set;
    }

    public GameObject Role
    {
        get;
        set;
    }

    public void Clear()
    {
        this.Role = null;
        this.RoleAct = ERoleAction.OnInvisible;
    }
}
