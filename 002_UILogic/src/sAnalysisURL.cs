using System;
using UnityEngine;

/// <summary>
/// 分析資料的代理網址
/// </summary>
[Serializable]
public struct sAnalysisURL
{
    /// <summary>
    /// Serializable so Unity can store the address in assets.
    /// </summary>
    public string ProxyURL;
}
