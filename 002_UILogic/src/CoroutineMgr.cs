using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that has no component of its own, on one object that lives across
/// scene loads.
/// </summary>
public class CoroutineMgr : MonoSingleton<CoroutineMgr>
{
    /// <summary>
    /// What StartCoroutineEx hands back; yield its coroutine to wait for the end, or Stop it.
    /// </summary>
    public class CoroutineEx
    {
        public Coroutine coroutine;

        public void Stop()
        {
            if (coroutine != null)
            {
                Inst.StopCoroutine(coroutine);
            }
        }
    }

    protected override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// A delay, in seconds, holds the routine back that long before it starts.
    /// </summary>
    public static CoroutineEx StartCoroutineEx(IEnumerator routine, float? delay = null)
    {
        CoroutineEx ex = new CoroutineEx();
        ex.coroutine = Inst.StartCoroutine(delay.HasValue ? Delayed(routine, delay.Value) : routine);
        return ex;
    }

    public static void StopAllCoroutineEx()
    {
        Inst.StopAllCoroutines();
    }

    private static IEnumerator Delayed(IEnumerator routine, float delay)
    {
        yield return new WaitForSeconds(delay);
        yield return routine;
    }
}
