/*
 * Move has the same parameters as the FormationMove delegate, so it can be bound to one.
 */
using UnityEngine;

public interface IMover
{
    void Move(Vector3 target, float speed);
    void Stop();
}
