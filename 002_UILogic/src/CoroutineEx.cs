using UnityEngine;

/// <summary>
/// What CoroutineMgr.StartCoroutineEx hands back; yield its coroutine to wait for the end.
/// </summary>
public class CoroutineEx
{
    public Coroutine coroutine;
}
