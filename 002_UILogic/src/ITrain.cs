/*
 * Contract for a carrier that takes and drops IPassenger objects and looks one up by type; index
 * is -1 when omitted.
 */
using UnityEngine;

public interface ITrain
{
    RoleController TrainRole { get; }
    Vector3 Position { get; } 
    float TrainSize { get; }

    void Take(IPassenger passenger);
    void GetOff(IPassenger passenger);
    void Clear();

    IPassenger GetPassenger(EPassengerType type, int index = -1);
}
