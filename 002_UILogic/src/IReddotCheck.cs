using System;
using UnityEngine;

/// <summary>
/// Contract for a red dot check; callers may omit the bool callback, which defaults to null.
/// </summary>
public interface IReddotCheck
{
    void CheckReddot(Action<bool> callback = null);
}
