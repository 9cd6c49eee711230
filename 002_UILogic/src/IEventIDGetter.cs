using UnityEngine;

/// <summary>
/// 遊戲系統事件資訊系統介面(讓物件可以宣告事件編號)
/// </summary>
public interface IEventIDGetter
{
    /// <summary>
    /// Lets an object declare its event number.
    /// </summary>
    int EventID { get; }
}
