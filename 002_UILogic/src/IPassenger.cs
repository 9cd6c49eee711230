/*
 * Contract for an object that ITrain.Take and GetOff accept. It exposes its index, position, size,
 * type and own role controller, along with settable target and main controllers, and handles
 * clearing, moving and resetting on getting off.
 */
using UnityEngine;

/// <summary>
/// 上車介面
/// </summary>
public interface IPassenger
{
    int Index { get; }
    bool Hide { get; set; }
    Vector3 Position { get; }
    bool Active { get; set; }   
    float Size { get; }
    RoleController RoleController { get; }

    RoleController TargetRoleCtrl { get; set; }
    RoleController MainRoleCtrl { get; set; }

    EPassengerType PassengerType { get; }

    void Clear();
    void PassengerMove();
    void GetOffTrainToReset();
}
