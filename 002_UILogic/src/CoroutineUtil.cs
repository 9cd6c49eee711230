/*
 * Coroutines that poll a condition every half second until it returns true or a time limit passes.
 * The caller yields on them and cannot tell which of the two ended the wait.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 协程类
/// </summary>
public static class CoroutineUtil
{
    const float WAIT_TIME = 0.5f;

    /// <summary>
    /// 等待
    /// </summary>
    /// <param name="boolFunc">条件</param>
    /// <param name="timeout">超时时间</param>
    /// <returns>携程</returns>
    public static IEnumerator WaitBool(System.Func<bool> boolFunc, float timeout)
    {
        if (boolFunc == null)
        {
            D.warn("boolFunc is null, no wait.");
            yield break;
        }

        float t_countTime = 0;

        // Elapsed time is counted as 0.5 s per wait, not read from a clock. With timeout 1.2 the
        // condition is checked at 0, 0.5 and 1.0; after the third wait the count reaches 1.5 and
        // the loop ends without a last check.
        while (!boolFunc())
        {
            yield return new WaitForSeconds(WAIT_TIME);
            t_countTime += WAIT_TIME;
            if (t_countTime >= timeout)
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// 等待
    /// </summary>
    /// <param name="boolFunc">条件</param>
    /// <returns>携程</returns>
    public static IEnumerator WaitBool(System.Func<bool> boolFunc)
    {
        if (boolFunc == null)
        {
            D.warn("boolFunc is null, no wait.");
            yield break;
        }

        float t_countTime = 0;

        while (!boolFunc())
        {
            yield return new WaitForSeconds(WAIT_TIME);
            t_countTime += WAIT_TIME;
            // Same polling with a fixed 10 s limit, which is 20 waits.
            if (t_countTime >= 10f)
            {
                yield break;
            }
        }
    }
}
