using UnityEngine;

/// <summary>
/// Set on a collider tagged TR_COLLIDER: the role a tap on it selects.
/// </summary>
public class RefOfRolecontroller : MonoBehaviour
{
    public RoleController Ref;
}
