using UnityEngine;
/// <summary>
/// 查詢道具單一價錢為其底層成功會呼叫的功能
/// </summary>
public delegate void QueryPriceCallback();
