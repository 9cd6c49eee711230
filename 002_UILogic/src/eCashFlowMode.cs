using System;
using UnityEngine;

//Enum Start
public enum eCashFlowMode
{
    /// <summary> 發行版 </summary>
    CashFlowRelease,
    /// <summary> 測試版 </summary>
    CashFlowTest,
    /// <summary> 可切換測試(只有開發版才有此功能!) </summary>
    CashFlowReleaseTest
}
//Enum End
